// The login jobs (J1-J10): from the Login scene to the world, as the player does them through the Host.
using System.Collections.Generic;
using System.IO;
using Assets.SimpleGoogleSignIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test runs its own Play from the Login scene; only J3 shares one data folder across three
/// Plays.
/// </summary>
public class LoginJobTests
{
    /// <summary>
    /// The password the seeded accounts accept; J3 also checks that it is not written into
    /// PlayerPrefs.json.
    /// </summary>
    const string Password = "Matkhau@123";

    static bool Shown(Play play, string path) => play.Show(path) == "active";

    static void LogIn(Play play, string userName, string password = Password) =>
        play.Do($"type Login.ipfUserName {userName}", $"type Login.ipfPassword {password}", "click Login.btnLogin");

    /// <summary>
    /// The handler is added to Application.logMessageReceived and stays attached, so the list
    /// gathers every message logged after the call, including those of later actions in the test.
    /// </summary>
    static List<string> Logs()
    {
        var lines = new List<string>();
        Application.logMessageReceived += (text, _, _) => lines.Add(text);
        return lines;
    }

    [Fact]
    public void J1_a_newer_server_version_offers_the_update_and_a_tip_is_shown()
    {
        // The setup hook raises the server's version above the game's own, which makes the login
        // screen offer the update.
        using var play = new Play(setup: server => server.GameVersion = "9.9");
        var logs = Logs();
        Assert.True(play.Until(() => Shown(play, "Notice.panel")));
        Assert.Contains("9.9", play.Show("Notice.txtContent"));
        Assert.Equal("Phiên bản 1.0", play.Show("Login.txtVersion"));
        Assert.True(play.Until(() => play.Show("Login.tipAndTrick") != ""));

        play.Do("click Notice.btnConfirm");
        // The effect of confirming the update notice is seen only as an OpenURL line in the log.
        Assert.Contains(logs, line => line.StartsWith("OpenURL:"));
    }

    [Fact]
    public void J2_a_wrong_password_shows_the_servers_message_and_the_right_one_reaches_the_map_list()
    {
        using var play = new Play();
        LogIn(play, "player01", "Sai@12345");
        Assert.True(play.Until(() => Shown(play, "Notice.panel")));
        Assert.Equal("Tên đăng nhập hoặc mật khẩu không đúng", play.Show("Notice.txtContent"));
        play.Do("click Notice.btnCancel");

        LogIn(play, "player01");
        Assert.True(play.Until(() => Shown(play, "Login.mapSelection")));
        // On reaching the map list, the shop data has been received, the display name loaded and
        // four equipment items known.
        Assert.True(Singleton<ShopManager>.Instance.IsReceivedShopData);
        Assert.Equal("Minh", play.Show("Config.UserInfo.displayName"));
        Assert.Equal(4, Singleton<SkinManager>.Instance.EquipmentUsers.Count);
    }

    [Fact]
    public void J3_a_saved_account_continues_in_the_next_run_and_switching_forgets_it()
    {
        string dataDir;
        // Each using block ends its Play before the next starts on the same DataDir, so the second
        // and third runs read what the first left on disk.
        using (var first = new Play())
        {
            dataDir = first.DataDir;
            first.Do("click Login.tgSavePass");
            LogIn(first, "player01");
            Assert.True(first.Until(() => Shown(first, "Login.mapSelection")));
            // The saved login must not store the password as plain text in PlayerPrefs.json.
            Assert.DoesNotContain(Password, File.ReadAllText(Path.Combine(dataDir, "PlayerPrefs.json")));
        }

        using (var second = new Play(dataDir))
        {
            Assert.True(Shown(second, "Login.continuePanel"));
            Assert.Equal("player01", second.Show("Login.userNameSaved"));
            second.Do("click Login.btnLoginOldAcc");
            Assert.True(second.Until(() => Shown(second, "Login.mapSelection")));
        }

        // The third run, on the state the second left, chooses another account: the continue panel
        // closes and the saved password is forgotten.
        using (var third = new Play(dataDir))
        {
            third.Do("click Login.btnLoginOtherAcc");
            Assert.False(Shown(third, "Login.continuePanel"));
            Assert.False(Singleton<Config>.Instance.IsSavedPassword());
        }
    }

    [Fact]
    public void J4_a_guest_plays_by_device_and_keeps_the_session()
    {
        using var play = new Play();
        play.Do("click Login.btnQuickLogin");
        Assert.True(play.Until(() => Shown(play, "Login.loginSelectCharater")));
        // A guest login keeps a value under the device's identifier in PlayerPrefs, and its user
        // name starts with guest_.
        Assert.NotEqual("", PlayerPrefs.GetString(SystemInfo.deviceUniqueIdentifier));
        Assert.StartsWith("guest_", play.Show("Config.UserInfo.userName"));
    }

    [Fact]
    public void J5_register_checks_the_form_then_the_server_and_fills_the_login_form()
    {
        using var play = new Play();
        play.Do("click Login.btnShowRegisterTab");
        // Register fills and submits the form and returns the text of whichever message appears.
        // That is the Notice when one is shown, otherwise the register panel's own notice; Until's
        // result is not checked.
        string Register(string name, string password, string confirm)
        {
            play.Do($"type RegisterPanel.inputFieldUserName {name}", $"type RegisterPanel.inputFieldPass {password}",
                $"type RegisterPanel.inputFieldConfirmPass {confirm}", "click RegisterPanel.btnRegister");
            play.Until(() => Shown(play, "RegisterPanel.notice.bg") || Shown(play, "Notice.panel"));
            return Shown(play, "Notice.panel") ? play.Show("Notice.txtContent") : play.Show("RegisterPanel.notice.txtMessage");
        }

        // The first three cases stop at the name length, special character and matching
        // confirmation checks, the fourth at the server's existing name, and the last succeeds.
        Assert.Equal("Tên đăng nhập phải có ít nhất 8 ký tự", Register("ngan", "Abc@1234", "Abc@1234"));
        Assert.Equal("Mật khẩu phải có ký tự đặc biệt", Register("hocsinh01", "abc12345", "abc12345"));
        Assert.Equal("Mật khẩu xác nhận không khớp", Register("hocsinh01", "Abc@1234", "Abc@9999"));
        Assert.Equal("Tên đăng nhập đã tồn tại", Register("player01", "Abc@1234", "Abc@1234"));
        Assert.Equal("Bạn đã đăng ký tài khoản thành công", Register("hocsinh01", "Abc@1234", "Abc@1234"));

        play.Do("click Notice.btnCancel");
        Assert.Equal("hocsinh01", play.Show("Login.ipfUserName"));
    }

    [Fact]
    public void J6_a_first_login_creates_the_character_with_a_free_display_name()
    {
        using var play = new Play();
        LogIn(play, "newbie01");
        Assert.True(play.Until(() => Shown(play, "Login.loginSelectCharater")));
        // A first login goes to character creation with four skins offered.
        Assert.Equal(4, Singleton<SkinManager>.Instance.SkinUsers.Count);

        play.Do("type LoginSelectCharacter.ipfName Bo", "call LoginSelectCharacter.OnClickGotoSelectMap");
        // A name that is too short is rejected at once, without polling, while a taken name is
        // polled for until the server's answer shows.
        Assert.Equal("Tên nhân vật phải lớn hơn 3 ký tự", play.Show("LoginSelectCharacter.txtDesInputName"));

        play.Do("type LoginSelectCharacter.ipfName Minh", "click LoginSelectCharacter.btnGotoSelectMap");
        Assert.True(play.Until(() => play.Show("LoginSelectCharacter.txtDesInputName") == "Tên nhân vật đã tồn tại"));

        play.Do("type LoginSelectCharacter.ipfName Bao", "click LoginSelectCharacter.btnGotoSelectMap");
        Assert.True(play.Until(() => Shown(play, "Login.mapSelection")));
        Assert.Equal("Bao", play.Show("Config.UserInfo.displayName"));
    }

    [Fact]
    public void J7_choosing_a_map_connects_identifies_and_loads_the_world()
    {
        using var play = new Play();
        LogIn(play, "player01");
        Assert.True(play.Until(() => Shown(play, "Login.mapSelection")));

        play.Do("call MapItem.OnClickJoinGame");
        // The world load gets the longer limit passed as Until's second argument.
        Assert.True(play.Until(() => SceneManager.GetSceneByName("UIGlobal").isLoaded, 30));
        Assert.True(SceneManager.GetSceneByName("MainGame").isLoaded);
        Assert.Equal("map-1", Singleton<Config>.Instance.MapId);
        Assert.True(Singleton<Config>.Instance.IsAPIRequestDone);
        // Once loaded, the map id and the API flag are set, and this user's id is among the
        // socket's players in game.
        Assert.Contains(Singleton<Config>.Instance.UserInfo.id, Singleton<SocketDataManager>.Instance.UserInGames.Keys);
    }

    [Fact]
    public void J8_the_system_notices_are_listed_by_category()
    {
        using var play = new Play();
        play.Do("click Login.noticeBtn");
        Assert.True(play.Until(() => Shown(play, "Login.popupNotice")));
        Assert.Equal("Bảo trì", play.Show("ButtonItem.txtNameNormal"));
        Assert.Equal("Bảo trì máy chủ", play.Show("NoticeItem.txtTitile"));
    }

    [Fact]
    public void J9_the_links_open_the_pages_and_the_password_can_be_shown()
    {
        using var play = new Play();
        var logs = Logs();
        play.Do("click Login.homeBtn", "click Login.btnShowRegisterTab", "click RegisterPanel.btnShowTermsOfService");
        // The home and terms links are checked only through the OpenURL lines they log.
        Assert.Contains("OpenURL: https://portal.example/", logs);
        Assert.Contains("OpenURL: https://policy.portal.example/policy.html", logs);

        play.Do("click Login.btnShowLoginTab", "type Login.ipfPassword abc", "click Login.tgPass");
        // Toggling tgPass turns the password field to Standard content, so the typed text is
        // shown.
        Assert.Equal(InputField.ContentType.Standard, play.Get<InputField>("Login.ipfPassword").contentType);

        play.Do("click Login.forgotPass");
        Assert.Equal("Tính năng chưa phát triển, vui lòng đợi bản cập nhật kế tiếp", play.Show("Notice.txtContent"));
    }

    [Fact]
    public void J10_google_sign_in_answers_through_the_plug_in_and_posts_a_google_login()
    {
        using var play = new Play();
        var logs = Logs();
        // With no signed-in email the plug-in reports failure in the log. With one set, the game
        // logs the account and posts a Google login, answered by a notice.
        GoogleAuth.SignedInEmail = null;
        play.Do("click LoginGoogle.btnGoogle", "wait 0.2");
        Assert.Contains(logs, line => line.StartsWith("Google sign-in failed"));

        GoogleAuth.SignedInEmail = "hocsinh@example.com";
        play.Do("click LoginGoogle.btnGoogle");
        Assert.True(play.Until(() => logs.Contains("Name: hocsinh Email: hocsinh@example.com ID: hocsinh@example.com")));
        Assert.True(play.Until(() => Shown(play, "Notice.panel")));
        // The email is cleared at the end so later tests start with no Google account signed in.
        GoogleAuth.SignedInEmail = null;
    }
}
