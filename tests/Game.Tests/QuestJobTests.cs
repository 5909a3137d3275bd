// The quests area's jobs (J46-J55): daily quests and achievements, the daily check-in and the lucky wheel, as the
// player does them through the Host from the world.
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class QuestJobTests
{
    /// <summary>
    /// The server's live account object: its fields change as the server handles requests, so tests
    /// read them after each step.
    /// </summary>
    static Account Me(Play play) => play.Server.State.FindByUserName("player01");

    static bool Shown(Play play, string path) => play.Show(path) == "active";

    /// <summary>
    /// The property pattern both checks that the popup exists and binds it before asking whether it
    /// is active in the hierarchy.
    /// </summary>
    static bool RewardShown() => Singleton<PopupRewardManager>.Instance.PopupReward is { } popup && popup.gameObject.activeInHierarchy;

    static Play OpenDailyBenefit()
    {
        var play = new Play();
        Assert.True(play.EnterWorld());
        play.Do("click UIGlobal.btnDailyBenefit.gameObject");
        // The check-in list counts as built once it holds 21 date items.
        Assert.True(play.Until(() => Days().Count == 21));
        play.Do("wait 0.5");
        return play;
    }

    /// <summary>
    /// Inactive objects are included. When no check-in screen exists, an empty list is returned, so
    /// a waiting condition stays false instead of the path lookup failing.
    /// </summary>
    static List<DateItem> Days() => Object.FindObjectsOfType(typeof(UiCheckIn), true).Length == 0 ? new List<DateItem>()
        : (List<DateItem>)Commands.Resolve("UiCheckIn._listDate");

    static Play OpenQuests()
    {
        var play = new Play();
        Assert.True(play.EnterWorld());
        ShowQuests(play);
        return play;
    }

    static void ShowQuests(Play play)
    {
        play.Do("click UIGlobal.btnMainQuest");
        // The quests screen counts as open once an active DailyQuest exists and its header shows
        // the count of 4 daily quests.
        Assert.True(play.Until(() => Object.FindObjectsOfType(typeof(DailyQuest), false).Length > 0
            && play.Show("DailyQuest.txtDescribe") == "Danh sách nhiệm vụ (4)"));
    }

    [Fact]
    public void J46_the_daily_quests_show_on_one_page_the_achievements_on_two_and_the_screen_closes()
    {
        using var play = OpenQuests();
        Assert.Equal(new[] { "Ghé thăm Thư viện", "Đấu trường toán", "Gõ phím trực tuyến", "Tặng quà" },
            Enumerable.Range(0, 4).Select(i => play.Show($"QuestItem[{i}].txtContent")));
        // Row 0 takes the player somewhere, row 1 is ready to claim, and row 2 stands at 0 of 2.
        Assert.Equal("Đến", play.Show("QuestItem[0].txtBtn"));
        Assert.Equal("Nhận", play.Show("QuestItem[1].txtBtn"));
        Assert.Equal("0/2", play.Show("QuestItem[2].imgSliderTarget.counterText"));
        // All four quests fit on one page, so Next stays disabled.
        Assert.False(play.Get<bool>("DailyQuest.btnScrollNext.button.interactable"));

        play.Do("click DailyQuest.btnNavAchie.button");
        // The six achievements span two pages. Next moves to page 1, which disables Next and
        // enables Prev.
        Assert.True(play.Until(() => play.Show("DailyQuest.txtDescribe") == "Danh sách thành tựu (6)"));
        Assert.Equal("Chăm chỉ", play.Show("AchievementItem[0].txtContent"));
        Assert.Equal("10", play.Show("SliderBranch.txtAchieStar"));
        Assert.False(play.Get<bool>("DailyQuest.btnScrollPrev.button.interactable"));
        play.Do("click DailyQuest.btnScrollNext.button");
        Assert.True(play.Until(() => play.Get<int>("DailyQuest.CurrentPage") == 1));
        Assert.False(play.Get<bool>("DailyQuest.btnScrollNext.button.interactable"));
        Assert.True(play.Get<bool>("DailyQuest.btnScrollPrev.button.interactable"));

        play.Do("click DailyQuest.btnExit1");
        Assert.True(play.Until(() => !SceneManager.GetSceneByName("Quest").isLoaded));
    }

    [Fact]
    public void J47_a_completed_quest_gives_its_reward_once_and_one_not_completed_gives_none()
    {
        using var play = OpenQuests();
        var me = Me(play);
        var (gold, exp) = (me.Gold, me.Exp);
        // The test expects row 3 to show the received state after row 1's claim, and the server's
        // gold and exp to rise by 100 and 50.
        play.Do("click QuestItem[1].btnClaim");
        Assert.True(play.Until(() => play.Show("QuestItem[3].txtBtn") == "Đã nhận" && play.Show("Config.UserInfo.totalStar") == $"{gold + 100}"));
        Assert.Equal((gold + 100, exp + 50), (me.Gold, me.Exp));
        Assert.False(play.Get<Button>("QuestItem[3].btnClaim").interactable);

        using var again = new OtherPlayer(play.Server, "player01");
        // Type 2 was just claimed and type 1 is not completed. Both raw requests are refused by
        // message, and the gold stays at gold + 100.
        Assert.Equal("reward_already_received", (string)again.Api("POST", "/dailyquest/receive-reward?type=2")["message"]);
        Assert.Equal("quest_not_completed", (string)again.Api("POST", "/dailyquest/receive-reward?type=1")["message"]);
        Assert.Equal(gold + 100, me.Gold);
    }

    /// <summary>The HUD list's quest of that row, once it is shown.</summary>
    static string MiniQuest(Play play, int row) =>
        Object.FindObjectsOfType(typeof(QuestMiniCellView), false).Length > row ? play.Show($"QuestMiniCellView[{row}].txtContent") : null;

    /// <summary>A new game in the world; NPC's time of the last visit posted is static, so a new game starts it over.</summary>
    static Play InWorld()
    {
        // The field is private and static, so it is set through reflection with a null target.
        typeof(NPC).GetField("lastTimeSendTrigger", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, 0f);
        var play = new Play();
        Assert.True(play.EnterWorld());
        // An NPC posts a visit at most once in 10 s, counted from the start.
        play.Until(() => Time.time > 10);
        return play;
    }

    [Fact]
    public void J48_a_reached_achievement_and_the_first_milestone_gift_give_their_rewards_once()
    {
        using var play = OpenQuests();
        var me = Me(play);
        var gold = me.Gold;
        // The handler is called directly instead of clicking the tab, and the wait below checks
        // that the achievements list is shown.
        play.Do("call DailyQuest.OnClickAchievement");
        Assert.True(play.Until(() => play.Show("DailyQuest.txtDescribe") == "Danh sách thành tựu (6)"));
        // Its second level (3 practices, 4 done): the claim names no level.
        Assert.Equal("Chăm chỉ", play.Show("AchievementItem[0].txtContent"));
        play.Do("click AchievementItem[0].btnClaim");
        // The achievement star count goes from 10 to 11 with this claim.
        Assert.True(play.Until(() => play.Show("SliderBranch.txtAchieStar") == "11"));
        Assert.Equal(gold + 100, me.Gold);
        // The first two levels are now claimed and the third is not.
        Assert.Equal(new List<bool> { true, true, false }, me.AchievementsClaimed["ach-1"]);
        // The third level (7 practices) is not reached: it can't be claimed.
        Assert.Throws<System.InvalidOperationException>(() => play.Do("click AchievementItem[0].btnClaim"));

        // Receive-all adds 150 more: 100 from the achievement plus 150 from the first gift makes
        // gold + 250.
        play.Do("click SliderBranch.btnAchieReciveAll");
        Assert.True(play.Until(() => me.AchievementsClaimed.TryGetValue("gift", out var gifts) && gifts[0]));
        Assert.Equal(gold + 250, me.Gold);
        Assert.True(play.Until(() => !play.Get<Button>("SliderBranch.btnAchieReciveAll").interactable));
        using var again = new OtherPlayer(play.Server, "player01");
        // Sending the milestone indexes 0 and 1 again by hand is refused, so the gold stays at
        // gold + 250.
        Assert.False((bool)again.Api("PUT", "/achievements/reward", new { ListReward = new[] { 0, 1 } })["success"]);
        Assert.Equal(gold + 250, me.Gold);
    }

    /// <summary>
    /// The Actual count of the VisitNpc quest, taken as 0 when the account has no such quest.
    /// </summary>
    static int Visits(Play play) => Me(play).Quests.FirstOrDefault(q => q.Type == QuestApi.VisitNpc)?.Actual ?? 0;

    [Fact]
    public void J49_go_walks_to_the_quests_npc_and_the_gift_quest_of_the_hud_list_opens_the_friends()
    {
        using var play = InWorld();
        // Before any visit the gift quest is the third row of the HUD list.
        Assert.True(play.Until(() => MiniQuest(play, 2) == "<color=orange>[Chính] </color>Tặng quà cho một người bạn"));
        // The first collapse hides the list's visual, and the second shows it again.
        play.Do("click UIGlobal.btnQuestCollapse");
        Assert.False(Shown(play, "UIGlobal.visual"));
        play.Do("click UIGlobal.btnQuestCollapse");

        ShowQuests(play);
        Assert.Equal("Đến", play.Show("QuestItem[0].txtBtn"));
        // The "go" button closes the quests screen and walks the player to the library NPC, ending
        // within 1.5 units of (12, 0, 6).
        play.Do("click QuestItem[0].btnClaim");
        Assert.True(play.Until(() => !SceneManager.GetSceneByName("Quest").isLoaded));
        Assert.True(play.Until(() => RoomUI.Instance && play.Show("RoomUI.currentRoomDetail.dialogType") == "LIBRARY"));
        Assert.True(Vector3.Distance(play.Get<WorldPlayer>("Config.MyPlayer").transform.position, new Vector3(12, 0, 6)) < 1.5f);

        // The visit counted, the HUD list keeps the two quests left.
        Assert.True(play.Until(() => MiniQuest(play, 1) == "<color=orange>[Chính] </color>Tặng quà cho một người bạn"));
        // After the dialog is declined, the gift quest's HUD row opens the Friend scene.
        play.Do("click RoomUI.dialog.btnNo", "click QuestMiniCellView[1].btnQuestMini");
        Assert.True(play.Until(() => SceneManager.GetSceneByName("Friend").isLoaded));
    }

    [Fact]
    public void J50_reaching_the_quests_npc_counts_the_visit_and_another_npc_does_not()
    {
        using var play = InWorld();
        // A TYPING_ONLINE dialog is not the quest's NPC: one second later the visit count is still
        // 0.
        Assert.True(play.OpenNpcDialog(DialogType.TYPING_ONLINE));
        play.Do("click RoomUI.dialog.btnNo", "wait 1");
        Assert.Equal(0, Visits(play));

        Assert.True(play.OpenNpcDialog(DialogType.LIBRARY));
        Assert.True(play.Until(() => Visits(play) == 1));
        // After the visit counts, the typing quest moves up to the first HUD row.
        Assert.True(play.Until(() => MiniQuest(play, 0) == "<color=orange>[Chính] </color>Chơi hai trận gõ phím trực tuyến"));
    }

    [Fact]
    public void J51_daily_benefits_open_on_check_in_and_the_wheel_tutorial_can_be_left_unshown()
    {
        using var play = OpenDailyBenefit();
        Assert.Equal("PHÚC LỢI", play.Show("UIDailyBenefit.txtScene"));
        Assert.True(Shown(play, "UiCheckIn"));
        // Six days are already checked in, and the wheel shows 6 tickets.
        Assert.Equal(6, Singleton<DailyBenefitManager>.Instance.CheckInAccumulation);

        play.Do("click UIDailyBenefit.btnTabLuckySpin");
        Assert.True(Shown(play, "PopupWheelSpin"));
        Assert.False(Shown(play, "UiCheckIn"));
        Assert.Equal("6", play.Show("UILuckySpin.txtNumberTicket"));
        play.Do("click PopupWheelSpin.notice", "click PopupWheelSpin.btnHide");
        // Hiding the tutorial stores 1 in PlayerPrefs under the account's id, so after switching
        // tabs the tutorial is not shown again.
        Assert.Equal(1, PlayerPrefs.GetInt(Me(play).Id));
        play.Do("click UIDailyBenefit.btnTabCheckIn", "click UIDailyBenefit.btnTabLuckySpin");
        Assert.False(Shown(play, "PopupWheelSpin"));

        play.Do("click UIDailyBenefit.btnBack");
        Assert.True(play.Until(() => !SceneManager.GetSceneByName("DailyBenefit").isLoaded));
    }

    [Fact]
    public void J52_todays_check_in_gives_the_days_reward_once()
    {
        using var play = OpenDailyBenefit();
        // The list is zero-based, so index 6 is day 7, today's day, and index 7 is day 8, which
        // cannot be claimed yet.
        Assert.False(play.Get<Button>("UiCheckIn._listDate[7].btnClaim").interactable);
        // Day 6 shows received; today's day glows and is not received yet; day 8 does neither.
        Assert.Equal(new[] { true, false, true, false, false }, new[] { "[5].objReceived", "[6].objReceived", "[6].imgGlow", "[7].objReceived",
            "[7].imgGlow" }.Select(day => Shown(play, "UiCheckIn._listDate" + day)));

        play.Do("click UiCheckIn._listDate[6].btnClaim");
        // The claim raises CheckInDays from 6 to 7 and leaves 3 of ticket-01 in the inventory.
        Assert.True(play.Until(() => Me(play).CheckInDays == 7 && RewardShown()));
        Assert.Equal((true, false), (Shown(play, "UiCheckIn._listDate[6].objReceived"), Shown(play, "UiCheckIn._listDate[6].imgGlow")));
        Assert.Equal(3, Me(play).Inventory.Single(i => i.ItemId == "ticket-01").Amount);
        Assert.False(play.Get<Button>("UiCheckIn._listDate[6].btnClaim").interactable);

        // A second check-in the same day changes neither the day count nor the tickets.
        play.Do("click UiCheckIn.btnCheckIn", "wait 1");
        Assert.Equal(7, Me(play).CheckInDays);
        Assert.Equal(3, Me(play).Inventory.Single(i => i.ItemId == "ticket-01").Amount);
    }

    [Fact]
    public void J53_the_seven_day_prize_is_given_once_the_seventh_day_is_checked_in()
    {
        using var play = OpenDailyBenefit();
        var gold = Me(play).Gold;
        // The prize is neither highlighted (reached) nor marked claimed before the seventh day.
        Assert.Equal((false, false), (Shown(play, "CheckInAccumulationPrize.imgBg"), Shown(play, "CheckInAccumulationPrize.imgClaim")));
        // Claiming before the seventh day gives nothing: the gold is unchanged one second later.
        play.Do("click CheckInAccumulationPrize.btnClaim", "wait 1");
        Assert.Equal(gold, Me(play).Gold);

        play.Do("click UiCheckIn.btnCheckIn");
        Assert.True(play.Until(() => Me(play).CheckInDays == 7));
        play.Do("click CheckInAccumulationPrize.btnClaim");
        Assert.True(play.Until(() => Me(play).CheckInPrizes.Contains(1) && RewardShown()));
        // The 300 prize shows both in the server's gold and in the client's.
        Assert.Equal((gold + 300, gold + 300), (Me(play).Gold, Config.Instance.Gold));
        Assert.False(play.Get<Button>("CheckInAccumulationPrize.btnClaim").interactable);
        Assert.Equal((false, true), (Shown(play, "CheckInAccumulationPrize.imgBg"), Shown(play, "CheckInAccumulationPrize.imgClaim")));
    }

    [Fact]
    public void J54_five_spins_take_five_tickets_and_give_their_prizes_then_too_few_tickets_are_refused()
    {
        using var play = OpenDailyBenefit();
        play.Do("click UIDailyBenefit.btnTabLuckySpin", "click PopupWheelSpin.btnHide");
        var me = Me(play);
        // A snapshot of gold, exp and the total item amount, compared after the spins.
        var before = (me.Gold, me.Exp, Items: me.Inventory.Sum(i => i.Amount));

        play.Do("click FortuneWheel.spinButton2");
        Assert.True(play.Until(() => RewardShown()));
        // Five spins take the tickets from 6 to 1 and the spin count from 4 to 9.
        Assert.Equal((1, 9), (me.WheelTickets, me.WheelSpins));
        Assert.Equal("1", play.Show("UILuckySpin.txtNumberTicket"));
        Assert.Equal("9", play.Show("UILuckySpin.txtProgress"));
        // Whatever prizes came up, at least one of gold, exp or the item total must have grown.
        Assert.True(me.Gold > before.Gold || me.Exp > before.Exp || me.Inventory.Sum(i => i.Amount) > before.Items);
        play.Do("call PopupRewardManager.HideReward");

        // With 1 ticket left, another five-spin is refused and the ticket count stays at 1.
        play.Do("click FortuneWheel.spinButton2");
        Assert.True(Shown(play, "Notice.panel"));
        Assert.Equal("Bạn không đủ vé", play.Show("Notice.txtContent"));
        Assert.Equal(1, me.WheelTickets);
    }

    [Fact]
    public void J55_wheel_milestones_are_given_when_reached_and_the_last_one_starts_a_new_round()
    {
        using var play = OpenDailyBenefit();
        play.Do("click UIDailyBenefit.btnTabLuckySpin", "click PopupWheelSpin.btnHide");
        // At four spins no milestone is highlighted; the fifth reaches the first one only.
        Assert.False(Shown(play, "WheelAccumulationPrize[0].imgBg"));
        play.Do("click FortuneWheel.spinButton2");
        var me = Me(play);
        Assert.True(play.Until(() => RewardShown()));
        // Spinning five times from four spins reaches 9, which highlights the first milestone but
        // not the second.
        Assert.Equal((true, false), (Shown(play, "WheelAccumulationPrize[0].imgBg"), Shown(play, "WheelAccumulationPrize[1].imgBg")));

        Assert.False(play.Get<Button>("WheelAccumulationPrize[1].btnClaim").interactable);
        play.Do("click WheelAccumulationPrize[0].btnClaim");
        Assert.True(play.Until(() => me.WheelPrizes.Contains(1) && !play.Get<Button>("WheelAccumulationPrize[0].btnClaim").interactable));

        play.Do("call PopupRewardManager.HideReward", "click FortuneWheel.spinButton");
        // A single spin brings the count to 10, which makes the second milestone claimable.
        Assert.True(play.Until(() => me.WheelSpins == 10 && play.Get<Button>("WheelAccumulationPrize[1].btnClaim").interactable));
        play.Do("click WheelAccumulationPrize[1].btnClaim");
        Assert.True(play.Until(() => me.Inventory.Any(i => i.ItemId == "hat-05")));
        Assert.True(play.Until(() => Singleton<DailyBenefitManager>.Instance.TimesOfArchied == 10));
        // Claiming the last milestone records 10 achieved spins and resets the spin count to 0 for
        // a new round.
        Assert.Equal(0, Singleton<DailyBenefitManager>.Instance.TimesOfSpinned);
    }
}
