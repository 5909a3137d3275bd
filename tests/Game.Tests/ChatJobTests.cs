// The chat jobs (J43-J45): world chat with the HUD's mini chat, private chat with a friend, chat in a game room; the
// other player sends and receives on the stand-in's main socket.
using System;
using System.Linq;
using GameServer;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test makes its own Play inside using and ends with Quit, so every OtherPlayer it made is
/// disposed while the game still runs.
/// </summary>
public class ChatJobTests
{
    const string Player01 = "7d9a1c2e-0b1f-4c52-9a51-2f7e1c0a0001";
    const string Player02 = "7d9a1c2e-0b1f-4c52-9a51-2f7e1c0a0002";

    /// <summary>The path shows that value (false while its object is not there).</summary>
    static bool Is(Play play, string path, string value)
    {
        // Show throws InvalidOperationException while the path's object does not exist. Catching
        // it lets a poll through Until keep trying rather than fail the test on the first frame.
        try { return play.Show(path) == value; }
        catch (InvalidOperationException) { return false; }
    }

    /// <summary>The other players quit while this game still runs, so that no news of it reaches a game torn down.</summary>
    static void Quit(Play play, params OtherPlayer[] others)
    {
        foreach (var other in others) other.Dispose();
        play.Do("wait 1");
    }

    /// <summary>The other player in the world, then this one in the world with the chat open.</summary>
    static OtherPlayer OpenChat(Play play, string userName, string otherName)
    {
        // The other player enters first and its N_COMMON_JOIN_MAP is awaited, so it is already on
        // map-1 when this player enters the world.
        var other = new OtherPlayer(play.Server, otherName).Enter("map-1");
        Assert.NotNull(other.WaitFor("N_COMMON_JOIN_MAP"));
        Assert.True(play.EnterWorld(userName));
        play.Do("call UIGlobal.OnClickChat");
        Assert.True(play.Until(() => SceneManager.GetSceneByName("Chat").isLoaded));
        // The short wait after the Chat scene loads lets a frame pass, so its objects have run
        // Start before the test clicks them.
        play.Do("wait 0.1");
        return other;
    }

    [Fact]
    public void J43_a_world_message_with_an_emoji_reaches_the_other_player_and_a_second_one_too_soon_is_held_back()
    {
        using var play = new Play();
        var other = OpenChat(play, "player01", "player02");
        // Send is clicked once while the input is still empty. The asserts below still take the
        // first N_CHAT_GLOBAL and chat cell 0 to be the typed text. Its emoji, from the third
        // FillTextInput button, travels as %2 and is drawn as <sprite=2>.
        play.Do("click UIChat.btnSend", "type UIChat.ipfContent Xin chào", "click UIChat.btnEmoji", "click FillTextInput[2].btn",
            "click UIChat.btnSend");
        var got = other.WaitFor("N_CHAT_GLOBAL");
        Assert.Equal("Xin chào%2", (string)got["Message"]);
        Assert.Equal(Player01, (string)got["SenderId"]);
        Assert.True(play.Until(() => Is(play, "UIChatCellView[0].txtContent", "Xin chào<sprite=2>")));
        // In the mini chat this message is cell 3 and its sender is shown in one colour; the other
        // player's message below lands in cell 4 with another.
        Assert.True(play.Until(() => Is(play, "ChatMiniCellView[3].tmpMessage", "<color=#10D5FF>Tôi</color>: Xin chào%2")));

        // A second world message sent straight after the first is refused by the game: a notice
        // shows the wait, and WaitFor with a one-second limit finds no message with that text at
        // the other player.
        play.Do("type UIChat.ipfContent Lần nữa", "click UIChat.btnSend");
        Assert.StartsWith("Bạn có thể gửi tin nhắn thế giới sau", play.Show("Notice.txtContent"));
        Assert.Null(other.WaitFor("N_CHAT_GLOBAL", m => (string)m["Message"] == "Lần nữa", 1));

        other.Send(RequestType.R_CHAT_GLOBAL, new { Message = "Chào Minh" });
        Assert.True(play.Until(() => Is(play, "UIChatCellView[1].txtContent", "Chào Minh")));
        Assert.True(play.Until(() => Is(play, "ChatMiniCellView[4].tmpMessage", "<color=#EFDA31>Lan</color>: Chào Minh")));
        Quit(play, other);
    }

    [Fact]
    public void J44_a_private_message_reaches_the_friend_alone_and_is_in_the_history_from_the_friends_list()
    {
        using var play = new Play();
        var other = new OtherPlayer(play.Server, "player02").Enter("map-1");
        // A third player on the map who is not in the conversation, kept so the test can show that
        // no private message reaches it.
        var third = new OtherPlayer(play.Server, "newbie01").Enter("map-1");
        Assert.True(play.EnterWorld("player01"));
        other.Send(RequestType.R_CHAT_FRIEND, new { Message = "Chào Minh", ReceivedId = Player01 });
        Assert.NotNull(other.WaitFor("N_CHAT_FRIEND"));

        play.Do("call UIGlobal.OnClickFriend");
        Assert.True(play.Until(() => Is(play, "UIFriendRowView.txtNameOnFindFriend", "Lan")));
        play.Do("wait 0.1", "click UIFriendRowView.btnChat");
        Assert.True(play.Until(() => Is(play, "UIChatCellView[0].txtContent", "Chào Minh")));
        Assert.Equal("LAN", play.Show("UIChatCellViewUser.txtNameChatPrivate"));
        // The conversations again, from the server: the friend's message is seen.
        play.Do("click UIChat.btnGlobal", "click UIChat.btnPrivate", "wait 1");
        Assert.Equal("0", play.Show("UIChatCellViewUser.NumberUnread"));
        play.Do("click UIChatCellViewUser.btnPrivateChat");
        Assert.True(play.Until(() => Is(play, "UIChatCellView[0].txtContent", "Chào Minh")));

        play.Do("type UIChat.ipfContent Chào Lan", "click UIChat.btnSend");
        // The filter on SenderId skips the N_CHAT_FRIEND the other player got for its own earlier
        // message.
        var got = other.WaitFor("N_CHAT_FRIEND", m => (string)m["SenderId"] == Player01);
        Assert.Equal("Chào Lan", (string)got["Message"]);
        Assert.True(play.Until(() => Is(play, "UIChatCellView[1].txtContent", "Chào Lan")));
        Assert.Null(third.WaitFor("N_CHAT_FRIEND", seconds: 1));

        // Asked from the other player's side, the history holds both messages in the order sent.
        // Its conversation with this player counts one unread message: the reply it has not
        // opened.
        var history = other.Api("GET", "/chat/get-list?PageSize=50&FriendId=" + Player01)["data"]["listData"]["results"];
        Assert.Equal(new[] { "Chào Minh", "Chào Lan" }, history.Select(m => (string)m["messageContent"]));
        var talks = other.Api("GET", "/chat/user?PageIndex=0&PageSize=50")["data"]["results"];
        Assert.Equal(1, (int)talks.Single(c => (string)c["userId"] == Player01)["unreadMessage"]);
        Quit(play, other, third);
    }

    [Fact]
    public void J45_a_room_message_reaches_the_rooms_players_alone_and_a_new_room_starts_empty()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld("player01"));
        var other = new OtherPlayer(play.Server, "player02").Enter("map-1");
        var third = new OtherPlayer(play.Server, "newbie01").Enter("map-1");
        JoinLansRoom(play, other, "Phòng Lan");
        play.Do("wait 0.1", "click MathBattleGame.btnShowChat");
        Assert.True(play.Until(() => SceneManager.GetSceneByName("Chat").isLoaded && Is(play, "UIChat.btnRoom", "active")));
        play.Do("wait 0.1", "type UIChat.ipfContent Chào phòng", "click UIChat.btnSend");
        var got = other.WaitFor("N_CHAT_ROOM");
        Assert.Equal("Chào phòng", (string)got["Message"]);
        Assert.Equal(Player01, (string)got["SenderId"]);
        // The third player is on the map but not in the room, so no N_CHAT_ROOM reaches it within
        // a second.
        Assert.Null(third.WaitFor("N_CHAT_ROOM", seconds: 1));

        other.Send(RequestType.R_CHAT_ROOM, new { Message = "Chào Minh" });
        Assert.True(play.Until(() => Is(play, "UIChatCellView[1].txtContent", "Chào Minh")));
        Assert.Equal("Chào phòng", play.Show("UIChatCellView[0].txtContent"));

        // Back to the room list, then in Lan's next room: its chat starts empty.
        play.Do("click UIChat.btnClose", "click MathBattleGame.btnBack", "wait 0.5", "click Notice.btnConfirm");
        Assert.True(play.Until(() => MathBattleGame.Instance == null && Is(play, "RoomList", "active")));
        play.Do("wait 0.1");
        other.Send(RequestType.R_GAME_LEAVE_ROOM, null);
        JoinLansRoom(play, other, "Phòng mới");
        play.Do("wait 0.1", "click MathBattleGame.btnShowChat");
        Assert.True(play.Until(() => Is(play, "UIChat.btnRoom", "active")));
        other.Send(RequestType.R_CHAT_ROOM, new { Message = "Phòng mới đây" });
        // The new room's first message lands in cell 0, so none of the first room's messages were
        // carried over.
        Assert.True(play.Until(() => Is(play, "UIChatCellView[0].txtContent", "Phòng mới đây")));
        Quit(play, other, third);
    }

    /// <summary>Lan makes a math room and is in it; Minh joins it from the math NPC's room list (open again on a
    /// room's exit).</summary>
    static void JoinLansRoom(Play play, OtherPlayer other, string name)
    {
        // The other player makes the room through the REST API and joins it on the socket. Its
        // N_GAME_ROOM_USERS for that roomId confirms it is in before this player looks for the
        // room.
        var room = (string)other.Api("POST", "/rooms", new { roomName = name, password = "", gameType = 2, maxPlayer = 4, roomSize = 4 })["data"]["roomId"];
        other.Send(RequestType.R_GAME_JOIN_ROOM, new { RoomId = room, Password = "", IsViewer = false });
        Assert.NotNull(other.WaitFor("N_GAME_ROOM_USERS", d => (string)d["RoomId"] == room));
        // RoomList is already open only after leaving a room, as in J45; otherwise the room list
        // is reached through the math NPC's dialog.
        if (Is(play, "RoomList", "active")) play.Do("click RoomList.btnRefresh");
        else
        {
            Assert.True(play.OpenNpcDialog(DialogType.MATH));
            play.Do("wait 0.1", "click RoomDialog.btnYes");
        }
        Assert.True(play.Until(() => Is(play, "RoomItem.roomName", name)));
        play.Do("wait 0.1", "click RoomItem.joinButton");
        // The room counts as joined once MathBattleGame exists and its ready button is active.
        Assert.True(play.Until(() => MathBattleGame.Instance != null && Is(play, "MathBattleStatus.btnReady", "active")));
    }
}
