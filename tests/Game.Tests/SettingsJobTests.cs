// The settings area's jobs (J60-J63): settings, log out, the rewards that the servers push, connection loss.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsJobTests
{

    static bool Shown(Play play, string path)
    {
        try { return play.Show(path) == "active"; }
        catch (System.InvalidOperationException) { return false; } // not loaded yet
    }

    static bool InWorld() => SceneManager.GetSceneByName("UIGlobal").isLoaded;

    // Back at Login; the sockets close half a second after the return (CloseAllSockets), before a player logs in again.
    static bool BackAtLogin(Play play)
    {
        var back = play.Until(() => SceneManager.GetSceneByName("Login").isLoaded && !InWorld());
        play.Do("wait 1");
        return back;
    }

    static bool Online(Play play, string userName)
    {
        var state = play.Server.State;
        lock (state.Gate) return state.Online.ContainsKey(state.FindByUserName(userName).Id);
    }

    // Ends a run in the world as the Host's end of input does (OnApplicationQuit closes the sockets half a second
    // later), so that its main socket does not reconnect into the next test's servers.
    static void Quit(Play play) => play.Do("call UnityMainThread.OnApplicationQuit", "wait 1");

    static void LogOut(Play play)
    {
        OpenSettings(play);
        play.Do("click Setting.btnLogout");
        Assert.True(BackAtLogin(play));
    }

    static void OpenSettings(Play play)
    {
        play.Do("click UIGlobal.btnSetting.gameObject");
        Assert.True(play.Until(() => Shown(play, "Setting")));
    }

    [Fact]
    public void J60_the_volume_is_kept_for_the_next_run_and_quitting_ends_the_connection()
    {
        string dataDir;
        using (var play = new Play())
        {
            dataDir = play.DataDir;
            Assert.True(play.EnterWorld());
            play.Do("key Escape");
            Assert.True(play.Until(() => Shown(play, "Setting")));
            play.Do("wait 0.2", "click Setting.btnBack");
            Assert.True(play.Until(() => !Shown(play, "Setting")));
            OpenSettings(play);
            play.Do("click Setting.btnSoundSetting", "call Setting.OnVolumeChange 0");
            Assert.True(Shown(play, "Setting.soundPanel"));
            Assert.True(Shown(play, "Setting.imgBgOff"));
            play.Do("call Setting.OnVolumeChange 0.25");
            Assert.False(Shown(play, "Setting.imgBgOff"));

            // The sockets close half a second after the quit (CloseAllSockets); the process would end after it.
            play.Do("click Setting.btnQuitApp", "wait 1");
            Assert.False(Online(play, "player01"));
        }
        using (new Play(dataDir)) Assert.Equal(0.25f, Singleton<Config>.Instance.BgVolume);
    }

    [Fact]
    public void J61_log_out_goes_back_to_login_and_another_account_logs_in()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld());
        LogOut(play);
        Assert.True(play.Until(() => !Online(play, "player01")));
        Assert.False(PlayerPrefs.HasKey("UserData"));
        lock (play.Server.State.Gate) Assert.Contains(play.Server.State.Logs, l => l.UserId == play.Server.State.FindByUserName("player01").Id);

        Assert.True(play.EnterWorld("player02"));
        Assert.Equal("Lan", play.Show("Config.UserInfo.displayName"));
        Quit(play);
    }

    [Fact]
    public void J62_the_first_entry_of_the_day_brings_the_login_gift_whose_exp_levels_up_once()
    {
        using var play = new Play(setup: server => server.State.FindByUserName("player02").LoginGiftDay = null);
        // Not disposed before the game: its leaving would reach the game as the test ends; the servers' end closes it.
        var other = new OtherPlayer(play.Server, "player01").Enter("map-1");
        Assert.True(play.EnterWorld("player02"));
        Assert.True(play.Until(() => Shown(play, "UIPopupReward")));
        Assert.False(Shown(play, "UIPopupLevelUP"));
        play.Do("wait 0.5", "click UIPopupReward.btnClose");
        Assert.True(play.Until(() => Shown(play, "UIPopupLevelUP")));
        Assert.Equal("2", play.Show("UIPopupLevelUP.txtLevel"));
        var me = Singleton<Config>.Instance.UserInfo.id;
        Assert.Equal(2, (int)other.WaitFor("N_COMMON_LEVEL_UP", d => (string)d["UserId"] == me)["NewLevel"]);
        play.Do("wait 0.5", "click UIPopupLevelUP.btnClose");
        // 500 gold, the gift's 100 and level 2's 100; the gift's 100 exp on top of 10 pass level 1's 100.
        Assert.True(play.Until(() => Singleton<Config>.Instance.UserInfo.totalStar == 700 && Singleton<Config>.Instance.UserInfo.totalExp == 10));
        Assert.Equal(2, Singleton<Config>.Instance.UserInfo.level);

        // Entering again the same day brings no gift.
        LogOut(play);
        Assert.True(play.EnterWorld("player02"));
        play.Do("wait 2");
        Assert.False(Shown(play, "UIPopupReward"));
        lock (play.Server.State.Gate) Assert.Equal(700, play.Server.State.FindByUserName("player02").Gold);
        Quit(play);
    }

    [Fact]
    public void J63_the_lost_internet_notice_retries_and_the_world_goes_on_once_it_is_back()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld());
        play.Server.SetOffline(true);
        Assert.True(play.Until(() => Shown(play, "Notice.panel")));
        Assert.Equal("Kết nối mạng không ổn định", play.Show("Notice.txtContent"));

        play.Server.SetOffline(false);
        play.Do("click Notice.btnConfirm", "wait 5");
        Assert.False(Shown(play, "Notice.panel"));
        Assert.True(InWorld());
        Quit(play);
    }

    [Fact]
    public void J63_a_dropped_main_socket_reconnects_and_a_session_the_servers_forgot_goes_back_to_login()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld());
        play.Server.DropMainSocket("player01");
        Assert.True(play.Until(() => !Online(play, "player01")));
        Assert.True(play.Until(() => Online(play, "player01")));
        Assert.True(InWorld());

        play.Server.DropMainSocket("player01", forget: true);
        Assert.True(play.Until(() => Shown(play, "Notice.panel")));
        Assert.False(Online(play, "player01"));
        play.Do("click Notice.btnCancel");
        Assert.True(BackAtLogin(play));
    }

    [Fact]
    public void J63_the_same_account_logging_in_elsewhere_sends_this_one_back_to_login()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld());
        new OtherPlayer(play.Server, "player01").Enter("map-1");
        Assert.True(play.Until(() => Shown(play, "Notice.panel")));
        Assert.Equal("Tài khoản bị đăng nhập ở nơi khác", play.Show("Notice.txtContent"));
        play.Do("wait 2");
        Assert.True(Online(play, "player01")); // the other one, not reconnecting this one
        play.Do("click Notice.btnCancel");
        Assert.True(BackAtLogin(play));
        Assert.False(PlayerPrefs.HasKey("UserData"));
    }
}
