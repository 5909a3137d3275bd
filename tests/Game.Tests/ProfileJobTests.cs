// The profile jobs (J32-J36): my profile, its description, badges, achievement claims, another player's card.
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ProfileJobTests
{
    const string Player01 = "7d9a1c2e-0b1f-4c52-9a51-2f7e1c0a0001";

    /// <summary>
    /// Unlike RoomJobTests' Shown, this lets a missing object's exception fail the test.
    /// </summary>
    static bool Shown(Play play, string path) => play.Show(path) == "active";

    static Play OpenMyProfile(System.Action<GameServerHost> setup = null)
    {
        // Play runs setup against the server before it loads the Login scene, so the game only
        // ever sees the changed data. The caller's using disposes the returned Play.
        var play = new Play(setup: setup);
        Assert.True(play.EnterWorld("player01"));
        play.Do("call UIGlobal.OnclickMyProfile");
        // The scene can take longer than the default 15 seconds, so 30 are allowed. The profile
        // only counts as open once its id field shows player01's id.
        Assert.True(play.Until(() => SceneManager.GetSceneByName("Profile").isLoaded && play.Show("ProfileInfo.txtId") == Player01, 30));
        return play;
    }

    static Account Account(Play play, string userName) => play.Server.State.FindByUserName(userName);

    [Fact]
    public void J32_my_profile_shows_my_info_achievements_and_history_and_goes_back()
    {
        using var play = OpenMyProfile();
        Assert.Equal("player01", play.Show("ProfileInfo.txtUserName"));
        // The display name and level arrive after the scene loads, so they are polled rather than
        // read once.
        Assert.True(play.Until(() => play.Show("ProfileInfo.txtDisplayName") == "Minh" && play.Show("ProfileInfo.txtLevel") == "Lv 3"));
        Assert.Equal("Mình thích gõ phím.", play.Show("ProfileInfo.ipfDes"));
        Assert.Equal(Config.Instance.Gold.ToString(), play.Show("UIProfile.txtGold"));
        play.Do("click ProfileInfo.btnCopyId");
        // The copy button puts the id on TextEditor.clipboard, where it is read back.
        Assert.Equal(Player01, TextEditor.clipboard);
        // The owned mythical and legendary items, mythical first; five are in view, Next scrolls by one.
        Assert.Equal("Vật phẩm (8)", play.Show("ProfileInfo.txtTitleItemInventory"));
        Assert.True(Shown(play, "ProfileInventoryItem[0].backgrounds[5]") && Shown(play, "ProfileInventoryItem[7].backgrounds[4]"));
        play.Do("click ProfileInfo.btnNextItem");
        // Eight items with five in view leave three scroll steps, so one Next moves the scrollbar
        // to 1/3, about 0.333, compared to three decimals.
        Assert.Equal(1f / 3, play.Get<UnityEngine.UI.Scrollbar>("ProfileInfo.scrollbar").value, 3);

        play.Do("click UIProfile.btnAchievement");
        Assert.True(play.Until(() => play.Show("ProfileAchievement.txtTotalAchievement") == "Thành tích đạt được (4)"));
        // The heading counts 4 achievements reached, while ProfileManager holds all 7 in its list.
        Assert.Equal(7, Singleton<ProfileManager>.Instance.ProfileAchivements.Count);
        play.Do("click UIProfile.btnActionHistory");
        Assert.Equal("Khoảnh khắc của tôi (2)", play.Show("ProfileActionHistory.txtTotalPost"));
        Assert.Equal("Luyện gõ phím cấp 1", play.Show("ActionPost[0].txtContent"));

        play.Do("click UIProfile.btnBack");
        Assert.True(play.Until(() => !SceneManager.GetSceneByName("Profile").isLoaded));
    }

    [Fact]
    public void J33_a_saved_description_is_kept_and_a_cancelled_one_is_not()
    {
        using var play = OpenMyProfile();
        play.Do("click ProfileInfo.btnEditDes", "type ProfileInfo.ipfDes Không lưu", "click ProfileInfo.btnCancelDes");
        Assert.Equal("Mình thích gõ phím.", play.Show("ProfileInfo.ipfDes"));

        play.Do("click ProfileInfo.btnEditDes", "type ProfileInfo.ipfDes Hôm nay mình học gõ phím", "click ProfileInfo.btnSaveDes");
        // The save request completes over later frames, so the server account is polled.
        Assert.True(play.Until(() => Account(play, "player01").Description == "Hôm nay mình học gõ phím"));

        // Reopening the profile proves the saved text comes back from the server, not from the old
        // screen.
        play.Do("click UIProfile.btnBack", "call UIGlobal.OnclickMyProfile");
        Assert.True(play.Until(() => SceneManager.GetSceneByName("Profile").isLoaded && play.Show("ProfileInfo.txtId") == Player01, 30));
        Assert.Equal("Hôm nay mình học gõ phím", play.Show("ProfileInfo.ipfDes"));
    }

    [Fact]
    public void J34_a_sixth_badge_is_refused_and_one_taken_off_makes_room()
    {
        // Four more badges worn: five in all, and "Thăng cấp" claimed but not worn.
        using var play = OpenMyProfile(server =>
        {
            // This adds claims for ach-2 and ach-3 and four more badges to the seeded ach-1, as
            // the final badge order below shows.
            var me = server.State.Data.Accounts.First(a => a.UserName == "player01");
            me.AchievementsClaimed["ach-2"] = new() { true, false, false };
            me.AchievementsClaimed["ach-3"] = new() { true, false, false };
            me.Badges.AddRange(new[] { "ach-3", "ach-4", "ach-5", "ach-6" });
        });
        play.Do("click TrophySelectItem.btnShowTrophySelect");
        Assert.True(Shown(play, "UITrophySelect"));
        // Indexes into tropyItems come from this list: the achievements with a non-zero Milestone,
        // in ProfileManager's order.
        var items = Singleton<ProfileManager>.Instance.ProfileAchivements.Where(a => a.Milestone != 0).Select(a => a.AchievementId).ToList();
        var levelUp = items.IndexOf("ach-2");

        play.Do($"click UITrophySelect.tropyItems[{levelUp}].btnSelected", "click UITrophySelect.btnSelect");
        Assert.Equal("Bạn đã đeo đủ 5 danh hiệu", play.Show("Notice.txtContent"));
        play.Do("click Notice.btnCancel");
        // With five badges worn, selecting ach-2 only brings up the limit notice, and the server's
        // badges stay as they were.
        Assert.DoesNotContain("ach-2", Account(play, "player01").Badges);

        play.Do($"click UITrophySelect.tropyItems[{items.IndexOf("ach-3")}].btnSelected", "click UITrophySelect.btnCancel");
        // After ach-3 is deselected and Cancel is clicked, ProfileManager's list drops to 4.
        Assert.True(play.Until(() => Singleton<ProfileManager>.Instance.ListTrophy.Count == 4));
        play.Do($"click UITrophySelect.tropyItems[{levelUp}].btnSelected", "click UITrophySelect.btnSelect");
        Assert.True(play.Until(() => Singleton<ProfileManager>.Instance.ListTrophy.Count == 5));
        // Ach-3 leaves its place and ach-2 is added last, so the order is the seeded and added
        // badges, then ach-2.
        Assert.Equal(new[] { "ach-1", "ach-4", "ach-5", "ach-6", "ach-2" }, Account(play, "player01").Badges);
        play.Do("click UITrophySelect.btnClose");
        // All five slots are filled, so the fifth slot's add icon is hidden.
        Assert.False(Shown(play, "ProfileInfo.tropySelectItems[4].iconAdd"));
    }

    [Fact]
    public void J32_my_profile_opens_with_no_items_too()
    {
        // Emptying the inventory before login checks that the list and its title cope with zero
        // items.
        using var play = OpenMyProfile(server => server.State.FindByUserName("player01").Inventory.Clear());
        Assert.Equal("Vật phẩm (0)", play.Show("ProfileInfo.txtTitleItemInventory"));
    }

    [Fact]
    public void J35_a_reached_milestone_is_claimed_once_and_one_not_reached_cannot_be()
    {
        using var play = OpenMyProfile();
        play.Do("click UIProfile.btnAchievement");
        Assert.True(play.Until(() => Shown(play, "ProfileAchievement._achievementItems[1]")));
        play.Do("click ProfileAchievement._achievementItems[1].btnShowInfo");
        Assert.Equal("Thăng cấp", play.Show("ProfileAchievementInfo.txtName"));
        // Milestone 1 of this achievement stands at 3 of 5, so its claim command fails.
        Assert.Equal("3/5", play.Show("ProfileAchievementItemInfo[1].txtProcess"));
        Assert.Throws<System.InvalidOperationException>(() => play.Do("click ProfileAchievementItemInfo[1].btnClaim"));

        var gold = Account(play, "player01").Gold;
        play.Do("click ProfileAchievementItemInfo[0].btnClaim");
        // Claiming milestone 0 adds 100 gold. For example, if gold is 400 before the claim, the
        // client's totalStar reaches 500.
        Assert.True(play.Until(() => Config.Instance.UserInfo.totalStar == gold + 100));
        Assert.True(play.Until(() => Shown(play, "ProfileAchievementItemInfo[0].objCompleted")));
        // Once the milestone shows as completed, a second claim from the screen fails.
        Assert.Throws<System.InvalidOperationException>(() => play.Do("click ProfileAchievementItemInfo[0].btnClaim"));

        // The stand-in refuses the same claim, and one not reached, sent by hand.
        using var again = new OtherPlayer(play.Server, "player01");
        // Index 0 is already claimed and index 1 is not reached, so both requests return success
        // false.
        Assert.False((bool)again.Api("PUT", "/achievement", new { achievementId = "ach-2", index = 0 })["success"]);
        Assert.False((bool)again.Api("PUT", "/achievement", new { achievementId = "ach-2", index = 1 })["success"]);
        // Neither refused request changed the account's gold.
        Assert.Equal(gold + 100, Account(play, "player01").Gold);
    }

    [Fact]
    public void J36_a_click_on_another_player_opens_the_card_then_the_profile_and_a_like_is_kept()
    {
        // Another player, listed first, whose name also holds "Lan".
        using var play = new Play(setup: server =>
        {
            var lanAnh = server.State.FindByUserName("newbie01");
            lanAnh.DisplayName = "Lan Anh";
            // Moving the renamed account to the front of the list puts it ahead of player02.
            server.State.Accounts.Remove(lanAnh);
            server.State.Accounts.Insert(0, lanAnh);
        });
        // This closes the UDP socket for the reason given in FriendJobTests: the game opens one to
        // this test's relay only when none is left open.
        SyncSocket.CloseSocket();
        Assert.True(play.EnterWorld("player01"));
        using var other = new OtherPlayer(play.Server, "player02").Enter("map-1");
        var me = Config.Instance.MyPlayer;
        // The spot is one unit along x and four along z from this player's position.
        var spot = me.transform.position + new Vector3(1, 0, 4);
        // Lan stands in front of this player, as her SyncInputs say.
        bool Synced(System.Func<bool> done) => play.Until(() =>
        {
            // Throttling the re-sent position to every 15 frames keeps the sync traffic low while
            // the condition is polled.
            if (Time.frameCount % 15 == 0) other.SendSync(spot.x, spot.y, spot.z);
            return done();
        });
        WorldPlayer lan = null;
        // This waits until player02's display exists and stands within 0.2 units of the spot, so
        // the click below lands on its collider.
        Assert.True(Synced(() => EduGame.LobbyRoomManager.Instance.PlayerDisplays.TryGetValue(other.UserId, out lan)
            && Vector3.Distance(lan.transform.position, spot) < 0.2f));

        // A click on my own player opens nothing; one on Lan opens the card with her.
        Click(play, me);
        Click(play, lan);
        Assert.True(Synced(() => Shown(play, "ProfileStranger.lstBtnStranger[0]")));
        // Only player02 is listed, so the card follows the clicked body and not the name match
        // with Lan Anh.
        Assert.Equal(new[] { other.UserId }, Singleton<ProfileManager>.Instance.LstOtherInfo.Select(u => u.id));
        play.Do("click ProfileStranger.lstBtnStranger[0]");
        Assert.True(play.Until(() => Shown(play, "ProfileStranger.strangerInfoPopup")));
        Assert.Equal("Chào các bạn!", play.Show("ProfileStranger.txtDes"));
        Assert.True(play.Get<bool>("ProfileStranger.btnChat.interactable"));

        play.Do("click ProfileStranger.btnInfo");
        Assert.True(play.Until(() => SceneManager.GetSceneByName("Profile").isLoaded && play.Show("ProfileInfo.txtId") == other.UserId, 30));
        Assert.Equal("player02", play.Show("ProfileInfo.txtUserName"));
        // Player02 is already a friend, so the profile offers chat but no add-friend button.
        Assert.True(play.Until(() => Shown(play, "ProfileInfo.btnChat") && !Shown(play, "ProfileInfo.btnAddFriend")));
        Assert.Equal("0", play.Show("UIProfile.txtNumberLike"));
        play.Do("click UIProfile.btnLike");
        Assert.True(play.Until(() => play.Show("UIProfile.txtNumberLike") == "1"));
        // The like is checked on the server as well as on screen.
        Assert.Equal(1, Account(play, "player02").TotalLike);
        play.Do("click Notice.btnCancel", "click UIProfile.btnUnLike");
        Assert.True(play.Until(() => play.Show("UIProfile.txtNumberLike") == "0"));
        // After the unlike, the account's LikedBy list is empty again.
        Assert.Empty(Account(play, "player02").LikedBy);
    }

    // The Host's mouse command at the screen point where the camera sees the player's body.
    static void Click(Play play, WorldPlayer player)
    {
        // The viewport point runs from 0 to 1 on each axis, and multiplying by the screen size
        // gives the pixel that the mouse command takes.
        var point = Camera.main.WorldToViewportPoint(player.GetComponent<Collider>().bounds.center);
        // Invariant formatting keeps a decimal point rather than a comma in the command text,
        // whatever the machine's culture.
        play.Do(System.FormattableString.Invariant($"mouse {point.x * Screen.width} {point.y * Screen.height}"));
    }
}
