// The friends jobs (J37-J42): the friends window, requests, unfriend and gifts, the other player answering on the
// stand-in's REST API and receiving its pushes on the main socket.
using System;
using System.Collections.Generic;
using SslSocket.Enum;
using SslSocket.ResponseDTO;
using UnityEngine.SceneManagement;
using Xunit;

public class FriendJobTests
{
    /// <summary>
    /// These are the ids of the accounts player01 and player02, as the pushes' UserId fields carry
    /// them. The test looks up player03's id from the server state instead.
    /// </summary>
    const string Player01 = "7d9a1c2e-0b1f-4c52-9a51-2f7e1c0a0001";
    const string Player02 = "7d9a1c2e-0b1f-4c52-9a51-2f7e1c0a0002";

    /// <summary>
    /// Unlike Is, this does not catch the exception that Show throws for a missing object, so an
    /// absent path fails the test at once.
    /// </summary>
    static bool Shown(Play play, string path) => play.Show(path) == "active";

    /// <summary>
    /// The other player in the world, then this one in the world with the friends window open. The other player's
    /// socket is left to the server's end, so that no "left the map" push reaches a game already torn down.
    /// </summary>
    static OtherPlayer OpenFriends(Play play, string userName, string otherName)
    {
        // The other player's own join push is awaited, so that it is already on the map when this
        // player logs in.
        var other = new OtherPlayer(play.Server, otherName).Enter("map-1");
        Assert.NotNull(other.WaitFor("N_COMMON_JOIN_MAP"));
        Assert.True(play.EnterWorld(userName));
        play.Do("call UIGlobal.OnClickFriend");
        // The window only counts as open once the Friend scene is loaded and its title shows the
        // text. The call alone is not enough, because the scene loads over later frames.
        Assert.True(play.Until(() => SceneManager.GetSceneByName("Friend").isLoaded && play.Show("UIFriend.title") == "Bạn bè"));
        return other;
    }

    /// <summary>The path shows that value (false while its object is not there).</summary>
    static bool Is(Play play, string path, string value)
    {
        // Turning the exception into false lets Play.Until keep polling through scene loads and
        // list fetches, instead of failing on the first frame.
        try { return play.Show(path) == value; }
        catch (InvalidOperationException) { return false; }
    }

    /// <summary>The list's first row shows that name, and a frame has passed, as before a player's click (its Start).</summary>
    static bool Row(Play play, string name)
    {
        // Polls with Is rather than Show, because the row's view does not exist until the list has
        // been fetched.
        var shown = play.Until(() => Is(play, "UIFriendRowView.txtNameOnFindFriend", name));
        play.Do("wait 0.1");
        return shown;
    }

    [Fact]
    public void J37_the_friends_window_lists_friends_with_their_presence_and_the_requests_both_ways()
    {
        using var play = new Play();
        // The checks below rest on the seeded data. Player01 has one friend shown as Lan, who is
        // online while player02 is in the world, and one received request shown as Hoa.
        var other = OpenFriends(play, "player01", "player02");
        Assert.True(Row(play, "Lan"));
        Assert.True(play.Until(() => play.Show("UIFriendRowView.txtStatus") == "Online"));
        // The friend count sits inside markup, so only the number between tag brackets is matched.
        Assert.Contains(">1<", play.Show("UIFriend.txtFriendNumber"));

        // The requests tab lists received requests, each with its message and an accept button.
        play.Do("click UIFriend.btnFriendRequest.Button");
        Assert.True(Row(play, "Hoa"));
        Assert.Equal("Chào Minh, kết bạn với mình nhé!", play.Show("UIFriendRowView.txtDescription"));
        Assert.True(Shown(play, "UIFriendRowView.btnAccept"));

        // Player01 has sent no requests, so the sent tab changes its title and shows the
        // empty-list popup.
        play.Do("click UIFriend.btnSendRequest.Button");
        Assert.True(play.Until(() => play.Show("UIFriend.title") == "Đã gửi" && Shown(play, "UIFriend.popupListNull")));
        play.Do("click UIFriend.btnBack");
        Assert.True(play.Until(() => !SceneManager.GetSceneByName("Friend").isLoaded));
    }

    [Fact]
    public void J38_a_search_too_short_is_refused_then_the_found_player_gets_the_request_and_its_message()
    {
        using var play = new Play();
        // Here this player is player02. Its search finds player03 under the name Hoa, and the push
        // player03 gets carries player02's id.
        var other = OpenFriends(play, "player02", "player03");
        // The two-letter "Ho" is refused with the short-search object shown, while the
        // three-letter "Hoa" below goes through.
        play.Do("click UIFriend.btnAddFriend.Button", "type UIFriend.ipfSearch Ho", "click UIFriend.btnSearch");
        Assert.True(Shown(play, "UIFriend.objShortSearch"));

        play.Do("type UIFriend.ipfSearch Hoa", "click UIFriend.btnSearch");
        Assert.True(Row(play, "Hoa"));
        play.Do("click UIFriendRowView.btnSendRequest");
        Assert.True(Shown(play, "UIFriend.popupAddFriendMessage"));
        // The text typed in the popup reaches the other player as the push's Message field.
        play.Do("type UIFriend.ipfAddFriendMess Chào Hoa!", "click UIFriend.btnPopupConfirmAddFriend");

        var request = other.WaitFor("N_NEW_REQUEST_ADD_FRIEND");
        Assert.Equal(Player02, (string)request["UserId"]);
        Assert.Equal("Chào Hoa!", (string)request["Message"]);
        Assert.True(play.Until(() => Shown(play, "UIFriendRowView.btnCancelRequest")));
    }

    [Fact]
    public void J38_a_request_that_the_server_refuses_closes_the_loading_overlay()
    {
        using var play = new Play();
        var other = OpenFriends(play, "player02", "player03");
        play.Do("click UIFriend.btnAddFriend.Button", "type UIFriend.ipfSearch Hoa", "click UIFriend.btnSearch");
        Assert.True(Row(play, "Hoa"));
        // The other player first sends player02 a request over the REST API. The request this
        // player sends next meets that pending one, and the server refuses it with the notice
        // checked below.
        Assert.Equal(200, (int)other.Api("POST", "/relationship/send-friend-request?userId=", new { UserId = Player02, Message = "" })["code"]);
        play.Do("click UIFriendRowView.btnSendRequest", "click UIFriend.btnPopupConfirmAddFriend");
        Assert.True(play.Until(() => play.Show("Notice.txtContent") == "Lời mời kết bạn đang chờ trả lời"));
        // The overlay shown while the request is in flight must be gone after the refusal too, not
        // only after a success.
        Assert.False(LoadingManager.Instance.IsActive());
    }

    [Fact]
    public void J39_a_declined_request_tells_the_sender_and_a_new_one_pushed_in_is_accepted_with_accept_all()
    {
        using var play = new Play();
        // Hoa's seeded request comes from player03, so the decline is pushed to the other player
        // carrying player01's id.
        var other = OpenFriends(play, "player01", "player03");
        play.Do("click UIFriend.btnFriendRequest.Button");
        Assert.True(Row(play, "Hoa"));
        play.Do("click UIFriendRowView.btnReject");
        Assert.Equal(Player01, (string)other.WaitFor("N_DECLINE_REQUEST_ADD_FRIEND")["UserId"]);
        Assert.True(play.Until(() => Shown(play, "UIFriend.popupListNull")));

        // A new request sent over the REST API while the window is open shows up in the tab's row
        // without any refresh.
        Assert.Equal(200, (int)other.Api("POST", "/relationship/send-friend-request?userId=", new { UserId = Player01, Message = "Lần nữa nhé" })["code"]);
        Assert.True(play.Until(() => play.Show("UIFriendRowView.txtDescription") == "Lần nữa nhé"));
        play.Do("click UIFriend.btnAcceptAll");
        Assert.Equal(Player01, (string)other.WaitFor("N_ACCEPT_REQUEST_ADD_FRIEND")["UserId"]);
        // The friendship is checked on the server: player01 now appears in the other player's
        // friends list.
        Assert.Contains(other.Api("POST", "/relationship/get-friends-list")["data"], f => (string)f["userId"] == Player01);
    }

    [Fact]
    public void J39_cancel_all_in_the_sent_tab_reached_from_an_empty_tab_withdraws_the_request()
    {
        using var play = new Play();
        // The roles are swapped here. Player03's requests tab is empty, and its sent tab holds its
        // request to Minh.
        var other = OpenFriends(play, "player03", "player01");
        Assert.True(play.Until(() => Shown(play, "UIFriend.popupListNull")));
        play.Do("click UIFriend.btnSendRequest.Button");
        Assert.True(Row(play, "Minh"));
        play.Do("click UIFriend.btnCancelAll");
        Assert.Equal(play.Server.State.FindByUserName("player03").Id, (string)other.WaitFor("N_CANCEL_REQUEST_ADD_FRIEND")["UserId"]);
    }

    [Fact]
    public void J40_unfriend_asks_first_and_the_friend_is_told()
    {
        using var play = new Play();
        var other = OpenFriends(play, "player01", "player02");
        Assert.True(Row(play, "Lan"));
        // The first unfriend click only opens the confirm popup, and cancelling it leaves Lan's
        // row in place.
        play.Do("click UIFriendRowView.btnUnFriend");
        Assert.True(Shown(play, "UIFriend.popupConfirmDelete"));
        play.Do("click UIFriend.btnPopupCancelUnFriend");
        Assert.True(Row(play, "Lan"));

        // Both clicks go in one Do call, and each is followed by at least one frame.
        play.Do("click UIFriendRowView.btnUnFriend", "click UIFriend.btnPopupConfirmUnFriend");
        Assert.Equal(Player01, (string)other.WaitFor("N_UNFRIEND")["UserId"]);
        Assert.True(play.Until(() => Shown(play, "UIFriend.popupListNull")));
        // The server's list is checked too, so the unfriend is not only a change on screen.
        Assert.Empty(other.Api("POST", "/relationship/get-friends-list")["data"]);
    }

    [Fact]
    public void J41_a_gift_is_chosen_before_it_is_sent_the_friend_gets_it_and_the_row_shows_it_sent()
    {
        using var play = new Play();
        var other = OpenFriends(play, "player01", "player02");
        Assert.True(Row(play, "Lan"));
        play.Do("click UIFriendRowView.btnSendGift");
        // The gift screen is ready once a gift shows the amount 50. The short wait lets its Start
        // wire the buttons.
        Assert.True(play.Until(() => Is(play, "Gift.txtAmount", "50")));
        play.Do("wait 0.1");
        // Send fails while no gift is selected. The command reports an error, which Do raises as
        // InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => play.Do("click SendGiftManager.btnSend"));

        play.Do("click Gift.btnSelect", "click SendGiftManager.btnSend");
        var gift = other.WaitFor("N_NEW_GIFT");
        Assert.Equal(Player01, (string)gift["UserId"]);
        Assert.Equal(50, (int)gift["Amount"]);
        // After sending, the success popup shows and the row's status reads RECEIVEDSENT.
        Assert.True(play.Until(() => Shown(play, "UIFriend.popupSendGiftSuccess") && play.Show("UIFriendRowView._status") == "RECEIVEDSENT"));
        Assert.True(play.Until(() => !SceneManager.GetSceneByName("SendGift").isLoaded));
        // The server marks the other player's entry as holding a gift that has not been received.
        Assert.Contains(other.Api("POST", "/relationship/get-friends-list")["data"], f => (bool)f["hasGiftDoNotReceived"]);
    }

    [Fact]
    public void J42_a_friends_gift_lights_the_row_its_exp_is_added_once_and_nothing_is_left_to_receive()
    {
        using var play = new Play();
        var other = OpenFriends(play, "player01", "player02");
        Assert.True(Row(play, "Lan"));
        // The friend sends gift-exp-1 over the REST API while the window is open. The push alone
        // must change the row's status and make quick receive clickable.
        Assert.Equal(200, (int)other.Api("POST", "/relationship/send-gift", new { friendId = Player01, giftId = "gift-exp-1" })["code"]);
        Assert.True(play.Until(() => play.Show("UIFriendRowView._status") == "NOTRECEIVED"));
        Assert.True(play.Get<bool>("UIFriend.btnQuickReceiveGift.interactable"));

        // me is the server's live Account, so its Exp can be read again after the claim. For
        // example, if exp is 100 before the claim, it is 120 after it.
        var me = play.Server.State.FindById(Player01);
        var exp = me.Exp;
        // On a row holding an unreceived gift, this button claims the gift. The reward popup must
        // list exactly one EXP reward of 20.
        play.Do("click UIFriendRowView.btnSendGift");
        Assert.True(play.Until(() => Is(play, "UIPopupReward", "active")
            && play.Get<List<RewardItemDTO>>("UIPopupReward._rewardItems") is [{ RewardType: RewardTypeEnum.EXP, Amount: 20 }]));
        Assert.True(play.Until(() => play.Show("UIFriendRowView._status") == "RECEIVEDNOTSENT"));
        Assert.Equal(exp + 20, me.Exp);
        // The client's total exp must catch up with the server's new value.
        Assert.True(play.Until(() => play.Show("Config.UserInfo.totalExp") == me.Exp.ToString()));

        // With nothing left to receive, quick receive only shows a notice, and Exp stays at exp +
        // 20, so the gift's exp is added once.
        play.Do("call UIFriend.OnClickQuickReceiveGift");
        Assert.True(play.Until(() => play.Show("Notice.txtContent") == "Đã nhận hết quà"));
        Assert.Equal(exp + 20, me.Exp);
    }

    [Fact]
    public void J38_J41_the_other_players_card_accepts_the_request_sends_a_gift_and_unfriends()
    {
        using var play = new Play();
        SyncSocket.CloseSocket(); // the game opens a UDP socket to this test's relay only when none is left open
        // No friends window is opened here; the card is reached by selecting the other player in
        // the world.
        var other = new OtherPlayer(play.Server, "player03").Enter("map-1");
        Assert.True(play.EnterWorld("player01"));
        var shown = -1;
        Assert.True(play.Until(() =>
        {
            // Every 15 frames the other player re-sends its position, so the game spawns its
            // WorldPlayer. Each poll then looks for it in the first three WorldPlayer slots.
            if (UnityEngine.Time.frameCount % 15 == 0) other.SendSync(2, 0, 3);
            shown = Array.FindIndex(new[] { 0, 1, 2 }, i => Is(play, $"WorldPlayer[{i}].UserId", other.UserId));
            return shown >= 0;
        }));
        play.Do($"call WorldPlayer[{shown}].OnSelectDown");
        Assert.True(play.Until(() => Shown(play, "ProfileStranger.lstBtnStranger[0]")));
        play.Do("click ProfileStranger.lstBtnStranger[0]");
        // The card shows relationship 2, from player03's seeded pending request, and its gift
        // button is disabled until the two are friends.
        Assert.True(play.Until(() => Is(play, "ProfileStranger.Relationship", "2")));
        Assert.True(Shown(play, "ProfileStranger.lstBtnSttFr[2]"));
        Assert.False(play.Get<bool>("ProfileStranger.btnGift.interactable"));

        play.Do("click ProfileStranger.btnAccepFriend");
        Assert.Equal(Player01, (string)other.WaitFor("N_ACCEPT_REQUEST_ADD_FRIEND")["UserId"]);
        // Accepting moves the card to status slot 3 and enables the gift button.
        Assert.True(play.Until(() => Shown(play, "ProfileStranger.lstBtnSttFr[3]") && play.Get<bool>("ProfileStranger.btnGift.interactable")));
        play.Do("click ProfileStranger.btnGift");
        Assert.True(play.Until(() => Is(play, "Gift.txtAmount", "50")));
        play.Do("wait 0.1", "click Gift.btnSelect", "click SendGiftManager.btnSend");
        Assert.Equal(50, (int)other.WaitFor("N_NEW_GIFT")["Amount"]);

        // The card is opened again before the removal, which goes through UnFriendPopup's confirm.
        // The card then returns to relationship 0.
        play.Do("click ProfileStranger.lstBtnStranger[0]", "wait 1", "click ProfileStranger.btnRemoveFriend", "click UnFriendPopup.btnConfirm");
        Assert.Equal(Player01, (string)other.WaitFor("N_UNFRIEND")["UserId"]);
        Assert.True(play.Until(() => Is(play, "ProfileStranger.Relationship", "0") && Shown(play, "ProfileStranger.lstBtnSttFr[0]")));
    }
}
