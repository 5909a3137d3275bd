// The typing jobs (J24-J25): from the typing-practice NPC's "Master Duong" dialog into the TypingGame scene and back.
using System;
using GameServer;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TypingJobTests
{
    /// <summary>False too while the object's scene is not loaded yet.</summary>
    static bool Shown(Play play, string path)
    {
        // Only an InvalidOperationException counts as not shown; any other exception still fails
        // the test.
        try { return play.Show(path) == "active"; }
        catch (InvalidOperationException) { return false; }
    }

    /// <summary>
    /// Opens the dialog of the NPC whose DialogType is TYPING_OFFLINE and fails the test if it does
    /// not appear.
    /// </summary>
    static void OpenMasterDuong(Play play) => Assert.True(play.OpenNpcDialog(DialogType.TYPING_OFFLINE));

    /// <summary>Waits for a balloon to reach its place, types what answer makes of its word, and shoots.</summary>
    static void Shoot(Play play, Func<string, string> answer)
    {
        // Waits until a current word exists (Show gives "null" while there is none) and both the
        // shoot button and the input field are interactable. The answer is then typed for that
        // word and shot, so typing never lands between balloons. Tests pass "x" + word to produce
        // a wrong answer.
        Assert.True(play.Until(() => play.Show("TypingGame._curWord") != "null" && play.Get<Button>("TypingGame.btnShoot").interactable
            && play.Get<TMP_InputField>("TypingGame.ipfContent").interactable));
        play.Do($"type TypingGame.ipfContent {answer(play.Show("TypingGame._curWord"))}", "click TypingGame.btnShoot");
    }

    [Fact]
    public void J24_a_level_passed_with_a_word_missed_earns_its_reward_and_opens_the_next_a_failed_one_does_not()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld("player01"));
        // player02 on map-1 watches this player's status: CONNECTED once the game scene opens,
        // MAIN_SCREEN after leaving it.
        var other = new OtherPlayer(play.Server, "player02").Enter("map-1");
        var me = play.Server.State.FindByUserName("player01");
        // The starting gold is kept so the reward can be checked as an exact difference.
        var gold = me.Gold;

        OpenMasterDuong(play);
        play.Do("click RoomUI.masterDuongDialog.btnYes");
        Assert.True(play.Until(() => Shown(play, "TypingGame.objIntro")));
        Assert.NotNull(other.WaitFor("N_COMMON_UPDATE_USER_STATUS_IN_MAP", d => (string)d["Status"] == "CONNECTED"));

        play.Do("click TypingGame.btnReadyOff");
        // One wrong answer and four right ones give 4/5. That passes the level with +28 exp and
        // +14 gold, and the server raises TypingLevel to 1.
        Shoot(play, word => "x" + word);
        for (int i = 0; i < 4; i++) Shoot(play, word => word);
        Assert.True(play.Until(() => Shown(play, "TypingGame.resultPanelOffline"), 20));
        Assert.Equal("4/5", play.Show("TypingGame.resultPanelOffline.txtNumberCorrect"));
        Assert.Equal("+ 28", play.Show("TypingGame.resultPanelOffline.txtExpBonus"));
        Assert.Equal("+ 14", play.Show("TypingGame.resultPanelOffline.txtGoldBonus"));
        Assert.Equal(gold + 14, me.Gold);
        Assert.Equal(1, me.TypingLevel);

        // Continue starts the next level, with LastestLevel at 1. Five wrong answers fail it: the
        // button turns to replay, the gold bonus is 0, and TypingLevel stays 1.
        play.Do("click TypingGame.resultPanelOffline.btnContinue");
        Assert.Equal(1, Singleton<TypingGameCollectData>.Instance.LastestLevel);
        for (int i = 0; i < 5; i++) Shoot(play, word => "x" + word);
        Assert.True(play.Until(() => Shown(play, "TypingGame.resultPanelOffline"), 20));
        Assert.Equal("Chơi lại", play.Show("TypingGame.resultPanelOffline.txtBtnContinue"));
        Assert.Equal("+ 0", play.Show("TypingGame.resultPanelOffline.txtGoldBonus"));
        Assert.Equal(1, me.TypingLevel);

        play.Do("click TypingGame.resultPanelOffline.btnBack");
        Assert.True(play.Until(() => SceneManager.GetSceneByName("UIGlobal").isLoaded && !SceneManager.GetSceneByName("TypingGame").isLoaded));
        Assert.NotNull(other.WaitFor("N_COMMON_UPDATE_USER_STATUS_IN_MAP", d => (string)d["Status"] == "MAIN_SCREEN"));
        // The other player quits while the game still runs, so that the game has taken its QUIT before it stops.
        other.Dispose();
        // After player02 disconnects, this client's UserInGames must mark that user QUIT.
        Assert.True(play.Until(() => Singleton<SocketDataManager>.Instance.UserInGames.TryGetValue(other.UserId, out var user)
            && user.Status == SslSocket.Enum.UserStatus.QUIT));
    }

    [Fact]
    public void J24_a_word_shot_as_its_time_runs_out_counts_once_and_the_round_keeps_all_its_words()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld("player01"));
        OpenMasterDuong(play);
        play.Do("click RoomUI.masterDuongDialog.btnYes");
        Assert.True(play.Until(() => Shown(play, "TypingGame.objIntro")));
        play.Do("click TypingGame.btnReadyOff");
        // The arrow is still in flight when the word's time runs out.
        Assert.True(play.Until(() => play.Get<Button>("TypingGame.btnShoot").interactable && play.Get<float>("TypingGame.timer._timeLeft") < 0.4f));
        // The word shot just before its time runs out counts once. The four words after it still
        // follow, so the round ends at 5/5.
        Shoot(play, word => word);
        for (int i = 0; i < 4; i++) Shoot(play, word => word);
        Assert.True(play.Until(() => Shown(play, "TypingGame.resultPanelOffline"), 20));
        Assert.Equal("5/5", play.Show("TypingGame.resultPanelOffline.txtNumberCorrect"));
    }

    [Fact]
    public void J25_the_official_exam_marks_the_answers_ranks_them_counts_the_attempt_and_stays_closed_with_none_left()
    {
        // The setup sets the exam time to 10 seconds and the attempt count to 1 before the player
        // enters.
        using var play = new Play(setup: server =>
        {
            server.State.Data.Typing.TimeSetting = 10;
            server.State.FindByUserName("player01").CertificateAttempts = 1;
        });
        Assert.True(play.EnterWorld("player01"));
        var me = play.Server.State.FindByUserName("player01");
        var gold = me.Gold;

        OpenMasterDuong(play);
        play.Do("click RoomUI.masterDuongDialog.btnCertificateCompetition");
        Assert.True(play.Until(() => Shown(play, "TypingGame.btnStartCertificate")));
        play.Do("click TypingGame.btnStartCertificate");
        Shoot(play, word => "x" + word);
        for (int i = 0; i < 4; i++) Shoot(play, word => word);
        Assert.True(play.Until(() => Shown(play, "TypingGame.resultCertificate"), 20));
        // 4 of 5 right in 10 seconds: 80%, 24 words a minute, the fifth rank's reward.
        Assert.Equal("<b>80%</b>", play.Show("TypingGame.resultCertificate.txtAccuracy"));
        Assert.Equal("<b>24</b> <i>từ/phút</i>", play.Show("TypingGame.resultCertificate.txtWpm"));
        Assert.Equal("active", play.Show("TypingGame.resultCertificate.iconRanks[4]"));
        Assert.Equal("+ 20", play.Show("TypingGame.resultCertificate.tmpGoldBonus"));
        Assert.Equal(gold + 20, me.Gold);
        // Taking the exam raises the attempt count from 1 to 2.
        Assert.Equal(2, me.CertificateAttempts);

        play.Do("click TypingGame.resultCertificate.btnBack");
        Assert.True(play.Until(() => SceneManager.GetSceneByName("UIGlobal").isLoaded && !SceneManager.GetSceneByName("TypingGame").isLoaded));
        OpenMasterDuong(play);
        // Once the attempt has been counted, the dialog no longer shows the exam button, so no
        // further exam can be started from it.
        Assert.False(Shown(play, "RoomUI.masterDuongDialog.btnCertificateCompetition"));
    }
}
