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

    static bool AtLogin() => SceneManager.GetSceneByName("Login").isLoaded && !InWorld();

    static bool Online(Play play, string userName)
    {
        var state = play.Server.State;
        lock (state.Gate) return state.Online.ContainsKey(state.FindByUserName(userName).Id);
    }

    // Logs out from the world; a player takes a second at least before logging in again.
    static void LogOut(Play play)
    {
        OpenSettings(play);
        play.Do("click Setting.btnLogout");
        Assert.True(play.Until(AtLogin));
        play.Do("wait 1");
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

            play.Do("click Setting.btnQuitApp");
            Assert.True(play.Until(() => !Online(play, "player01")));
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
    }
}
