// The online rooms' jobs (J16, J17, J19-J23): Math Battle and Typing battle, from the NPC's room list to a match's end.
// The other player (Lan, player02) plays through the wire format.
using System.Linq;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RoomJobTests
{
    // The end of Minh's run: the game goes, and its game socket with it, as at the process's end (a game socket that is
    // left open tries to connect again and, after fifteen tries, takes a later game back to the world).
    sealed class Ending : System.IDisposable
    {
        public Play Play;
        public void Dispose()
        {
            SslSocket.SocketService.SocketGameService.CloseSocket();
            Play.Dispose();
        }
    }

    static Ending End(Play play) => new Ending { Play = play };

    // A value the Host's `show` prints, or null while its screen is not there yet.
    static string Show(Play play, string path)
    {
        try { return play.Show(path); }
        catch (System.InvalidOperationException) { return null; }
    }

    static bool Shown(Play play, string path) => Show(play, path) == "active";

    // Runs frames until the condition holds, and one frame more (a screen's buttons are wired in its Start).
    static void Until(Play play, System.Func<bool> done, double seconds = 15)
    {
        Assert.True(play.Until(done, seconds));
        play.Do("wait 0.1");
    }

    // Minh walks to the NPC of that dialog (J14) and says yes.
    static void OpenNpc(Play play, DialogType type)
    {
        Assert.True(play.OpenNpcDialog(type));
        play.Do("wait 0.1");
    }

    // Minh in the world and Lan on the same map. The tests end Minh's run before Lan's, so that no news of Lan's quitting
    // reaches a game that is being torn down.
    static OtherPlayer Lan(Play play)
    {
        Assert.True(play.EnterWorld("player01"));
        return new OtherPlayer(play.Server, "player02").Enter("map-1");
    }

    static string CreateRoom(OtherPlayer owner, string name, int gameType = 2, string password = "")
    {
        var room = owner.Api("POST", "/rooms", new { roomName = name, password, gameType, maxPlayer = 4, roomSize = 4, configJson = "{}" });
        var id = (string)room["data"]["roomId"];
        owner.Send(RequestType.R_GAME_JOIN_ROOM, new { RoomId = id, Password = password, IsViewer = false });
        Assert.NotNull(owner.WaitFor("N_GAME_ROOM_USERS"));
        return id;
    }

    // Minh opens the math NPC's room list and joins the first room (Lan's).
    static void JoinFromList(Play play, OtherPlayer lan)
    {
        OpenNpc(play, DialogType.MATH);
        play.Do("click RoomDialog.btnYes");
        Until(play, () => Show(play, "RoomItem.ownerName") == "Lan");
        play.Do("click RoomItem.joinButton");
        Until(play, () => MathBattleGame.Instance != null && Shown(play, "MathBattleStatus.btnReady"));
        Assert.NotNull(lan.WaitFor("N_GAME_JOIN_ROOM"));
    }

    static bool InWorld(Play play) => play.Until(() => SceneManager.GetSceneByName("MainGame").isLoaded && MathBattleGame.Instance == null
        && SceneManager.GetSceneByName("UIGlobal").isLoaded);

    // Lan's next notification of that type, while Minh's game runs its frames.
    static JToken WaitFor(Play play, OtherPlayer lan, string type, System.Func<JToken, bool> match = null)
    {
        JToken found = null;
        Assert.True(play.Until(() => (found = lan.WaitFor(type, match, 0.01)) != null));
        return found;
    }

    static string Sum(string question) => question.Split('+').Select(n => int.Parse(n.Trim())).Sum().ToString();

    [Fact]
    public void J16_the_room_list_shows_the_rooms_of_the_npcs_game_with_their_owner()
    {
        var play = new Play();
        using var lan = Lan(play);
        using var hoa = new OtherPlayer(play.Server, "newbie01").Enter("map-1");
        using var _ = End(play);
        CreateRoom(lan, "Phong toan cua Lan");
        CreateRoom(hoa, "Phong go phim", gameType: 1);
        OpenNpc(play, DialogType.MATH);
        play.Do("click RoomDialog.btnYes");
        Until(play, () => Show(play, "RoomItem.ownerName") == "Lan");
        Assert.Equal("Phong toan cua Lan", play.Show("RoomItem.roomName"));
        Assert.Equal("1/4", play.Show("RoomItem.playerNumber"));
        Assert.Single(Object.FindObjectsOfType(typeof(RoomItem), false));

        // Hoa leaves the typing room and opens a math room; the refresh shows it too.
        hoa.Send(RequestType.R_GAME_LEAVE_ROOM, null);
        CreateRoom(hoa, "Phong toan cua Hoa");
        play.Do("click RoomList.btnRefresh");
        Until(play, () => Object.FindObjectsOfType(typeof(RoomItem), false).Length == 2);

        play.Do("click RoomList.btnExit");
        Assert.False(Shown(play, "RoomList"));
        Assert.True(Shown(play, "RoomDialog.btnYes"));
    }

    [Fact]
    public void J17_a_room_made_with_the_form_has_its_owner_in_it_and_the_others_can_join_it()
    {
        var play = new Play();
        using var lan = Lan(play);
        using var _ = End(play);
        OpenNpc(play, DialogType.MATH);
        play.Do("click RoomDialog.btnYes");
        Until(play, () => Shown(play, "RoomList"));
        play.Do("click RoomList.btnCreateRoom");
        Until(play, () => Shown(play, "RoomCreateNormal"));
        // The form's own checks: a name of two letters (once its tags are stripped), a password of one.
        play.Do("type RoomCreateNormal.ipfName <b>ab</b>");
        Assert.False(play.Get<Button>("RoomCreateNormal.btnCreate").interactable);
        play.Do("type RoomCreateNormal.ipfName Phong cua Minh", "click RoomCreateNormal.tgPassword", "type RoomCreateNormal.ipfPass a!");
        Assert.Equal("a", play.Show("RoomCreateNormal.ipfPass"));
        Assert.False(play.Get<Button>("RoomCreateNormal.btnCreate").interactable);
        play.Do("type RoomCreateNormal.ipfPass abc1", "click RoomCreateNormal.tgViewer", "click RoomCreateNormal.btnCreate");

        // Minh is in his room, as its owner who only watches.
        Until(play, () => MathBattleGame.Instance != null && Shown(play, "MathBattleGame.viewerHolder"));
        Assert.Equal("Phong cua Minh", play.Show("MathBattleStatus.txtRoomName"));
        var rooms = (JArray)lan.Master("GET", "/api/v1/ext/rooms?gameType=2&limit=100&offset=0");
        var room = (JObject)rooms.Single();
        Assert.True((bool)room["hasPassword"]);
        Assert.Equal(play.Server.State.FindByUserName("player01").Id, (string)room["roomInfo"]["roomOwnerId"]);
        lan.Send(RequestType.R_GAME_JOIN_ROOM, new { RoomId = (string)room["roomInfo"]["roomId"], Password = "abc1", IsViewer = false });
        Assert.NotNull(lan.WaitFor("N_GAME_ROOM_USERS"));
        Until(play, () => play.Get<System.Collections.Generic.List<MathBattlePlayer>>("MathBattleGame._players").Count == 1);

        // The viewer's exit: back in the world, and Lan owns the room.
        play.Do("click ViewerControlUI.exitButton");
        Assert.True(InWorld(play));
        Assert.Equal(lan.UserId, (string)lan.WaitFor("N_GAME_LEAVE_ROOM")["NewOwnerId"]);
    }

    [Fact]
    public void J19_a_room_with_a_password_lets_in_only_the_right_one()
    {
        var play = new Play();
        using var lan = Lan(play);
        using var _ = End(play);
        CreateRoom(lan, "Phong cua Lan", password: "abc");
        OpenNpc(play, DialogType.MATH);
        play.Do("click RoomDialog.btnYes");
        Until(play, () => Show(play, "RoomItem.ownerName") == "Lan");
        play.Do("click RoomItem.joinButton");
        Until(play, () => Shown(play, "RoomJoinWithPass"));
        play.Do("type RoomJoinWithPass.ipfPass xyz", "click RoomJoinWithPass.btnJoin");
        Until(play, () => Show(play, "Notice.txtContent") == "Sai mật khẩu phòng");
        Assert.True(MathBattleGame.Instance == null);

        play.Do("click Notice.btnCancel", "type RoomJoinWithPass.ipfPass abc", "click RoomJoinWithPass.btnJoin");
        Until(play, () => MathBattleGame.Instance != null
            && play.Get<System.Collections.Generic.List<MathBattlePlayer>>("MathBattleGame._players").Count == 2);
        Assert.Equal(play.Server.State.FindByUserName("player01").Id, (string)lan.WaitFor("N_GAME_JOIN_ROOM")["UserId"]);
    }

    [Fact]
    public void J20_in_the_room_the_owner_starts_only_with_two_ready_and_leaving_hands_the_room_on()
    {
        var play = new Play();
        using var lan = Lan(play);
        using var _ = End(play);
        var roomId = CreateRoom(lan, "Phong cua Lan");
        JoinFromList(play, lan);
        play.Do("click MathBattleStatus.btnReady");
        Assert.NotNull(lan.WaitFor("N_GAME_READY_TO_PLAY", d => (bool)d["IsReady"]));
        Until(play, () => Shown(play, "MathBattleStatus.btnNotReady"));
        play.Do("click MathBattleRanking.btnShow");
        Assert.False(Shown(play, "MathBattleRanking.btnShow"));
        play.Do("click MathBattleRanking.btnHide");
        Assert.True(Shown(play, "MathBattleRanking.btnShow"));

        // Lan leaves: Minh owns the room, but alone he can't start.
        lan.Send(RequestType.R_GAME_LEAVE_ROOM, null);
        Until(play, () => Shown(play, "MathBattleStatus.btnStart"));
        Assert.False(play.Get<Button>("MathBattleStatus.btnStart").interactable);
        lan.Send(RequestType.R_GAME_JOIN_ROOM, new { RoomId = roomId, Password = "", IsViewer = false });
        Until(play, () => play.Get<System.Collections.Generic.List<MathBattlePlayer>>("MathBattleGame._players").Count == 2);
        Assert.False(play.Get<Button>("MathBattleStatus.btnStart").interactable);
        lan.Send(RequestType.R_GAME_READY_TO_PLAY, null);
        Until(play, () => play.Get<Button>("MathBattleStatus.btnStart").interactable);

        // Minh leaves for the world: Lan owns the room again.
        play.Do("click MathBattleGame.btnBack");
        Until(play, () => Show(play, "Notice.txtContent") == "Bạn chắc chắn muốn thoát phòng chứ?");
        play.Do("click Notice.btnConfirm");
        Assert.True(InWorld(play));
        Assert.NotNull(lan.WaitFor("N_GAME_LEAVE_ROOM", d => (string)d["NewOwnerId"] == lan.UserId));
    }

    [Fact]
    public void J20_a_kicked_player_is_told_and_goes_back_to_the_world()
    {
        var play = new Play();
        using var lan = Lan(play);
        using var _ = End(play);
        CreateRoom(lan, "Phong cua Lan");
        JoinFromList(play, lan);
        play.Server.KickFromRoom("player01");
        Until(play, () => Show(play, "Notice.txtContent") == "Bạn được mời ra khỏi phòng chơi.");
        play.Do("click Notice.btnCancel");
        Assert.True(InWorld(play));
        Assert.NotNull(lan.WaitFor("N_GAME_LEAVE_ROOM"));
    }

    [Fact]
    public void J21_a_math_battle_match_marks_the_answers_and_grants_the_rewards()
    {
        var play = new Play();
        using var lan = Lan(play);
        using var _ = End(play);
        CreateRoom(lan, "Phong cua Lan");
        JoinFromList(play, lan);
        StartMatch(play, lan);
        var minh = play.Server.State.FindByUserName("player01");
        long gold = minh.Gold;
        for (int i = 0; i < 3; i++)
        {
            var index = i;
            var question = WaitFor(play, lan, "N_GAME_QUESTION", d => (int)d["Index"] == index);
            Until(play, () => play.Get<Button>("MathBattleGame.btnShoot").interactable);
            // The first answer is wrong: it scores nothing.
            play.Do($"type MathBattleGame.ipfContent {(i == 0 ? "0" : Sum((string)question["Question"]))}", "click MathBattleGame.btnShoot");
            lan.SendGame(RequestType.R_ANSWER_QUESTION, new { QuestionId = (string)question["Id"], Answer = "0" });
        }
        // The shots score on the players and the ranking: Minh first.
        Until(play, () => Show(play, "MathBattleRankingItem[0].txtScore") == "20");
        Assert.Equal("Minh", play.Show("MathBattleRankingItem[0].txtName"));
        Assert.Equal("0", play.Show("MathBattleRankingItem[1].txtScore"));
        Until(play, () => Shown(play, "MathBattleResult"), 20);
        Assert.Equal("20", play.Show("MathBattleResult.txtNumberCorrect"));
        Assert.Equal("1", play.Show("MathBattleResult.txtRank"));
        Assert.Equal("+" + (minh.Gold - gold), play.Show("MathBattleResult.txtGoldBonus"));
        Assert.True(minh.Gold > gold);

        play.Do("click MathBattleResult.btnContinue");
        Assert.True(InWorld(play));
    }

    [Fact]
    public void J21_a_typing_battle_from_the_quick_join_scores_the_typed_words_and_their_speed()
    {
        var play = new Play();
        using var lan = Lan(play);
        using var _ = End(play);
        CreateRoom(lan, "Go phim cua Lan", gameType: 1);
        OpenNpc(play, DialogType.TYPING_ONLINE);
        play.Do("click RoomDialog.btnYes");
        Until(play, () => Shown(play, "RoomList"));
        play.Do("click RoomList.btnQuickJoin");
        Until(play, () => MathBattleGame.Instance != null && Shown(play, "MathBattleStatus.btnReady"));
        Assert.Equal("Thầy Bình", play.Show("MathBattleStatus.npcName"));
        StartMatch(play, lan);
        for (int i = 0; i < 3; i++)
        {
            var index = i;
            var question = WaitFor(play, lan, "N_GAME_QUESTION", d => (int)d["Index"] == index);
            Until(play, () => play.Get<Button>("MathBattleGame.btnShoot").interactable);
            play.Do($"type MathBattleGame.ipfContent {question["Question"]}", "click MathBattleGame.btnShoot");
            lan.SendGame(RequestType.R_ANSWER_QUESTION, new { QuestionId = (string)question["Id"], Answer = "sai" });
        }
        Until(play, () => Shown(play, "MathBattleResult"), 20);
        Assert.Equal("30", play.Show("MathBattleResult.txtNumberCorrect"));
        Assert.True(play.Get<Component>("MathBattleResult.txtWpm").gameObject.activeInHierarchy);
        Assert.True(int.Parse(play.Show("MathBattleResult.txtWpm")) > 0);
        var end = lan.WaitFor("N_GAME_END");
        Assert.Equal(0, (int)end["ScoreBoard"].Single(p => (string)p["UserId"] == lan.UserId)["WPM"]);

        play.Do("click MathBattleResult.btnBack");
        Until(play, () => Show(play, "Notice.txtContent") == "Bạn chắc chắn muốn thoát phòng chứ?");
        play.Do("click Notice.btnConfirm");
        Assert.True(InWorld(play));
    }

    // Minh is ready in the room; Lan starts the match and enters its game socket.
    static void StartMatch(Play play, OtherPlayer lan)
    {
        play.Do("click MathBattleStatus.btnReady");
        Assert.NotNull(lan.WaitFor("N_GAME_READY_TO_PLAY", d => (bool)d["IsReady"]));
        lan.Send(RequestType.R_GAME_START, null);
        lan.EnterGame(lan.WaitFor("N_GAME_START_SUCCESS"));
    }

    // Minh joins Lan's room from the list and is ready; Lan starts the match, and Minh can shoot at its first question.
    static void InMatch(Play play, OtherPlayer lan)
    {
        CreateRoom(lan, "Phong cua Lan");
        JoinFromList(play, lan);
        StartMatch(play, lan);
        WaitFor(play, lan, "N_GAME_QUESTION");
        Until(play, () => play.Get<Button>("MathBattleGame.btnShoot").interactable);
    }

    [Fact]
    public void J22_a_player_who_quit_mid_match_comes_back_to_it_from_the_room_list()
    {
        var play = new Play();
        using var lan = Lan(play);
        using var _ = End(play);
        InMatch(play, lan);

        // Minh quits the game (the process's end closes its sockets) and starts it again.
        SslSocket.SocketService.SocketGameService.CloseSocket();
        SslSocket.SocketService.SocketMainService.CloseSocket();
        play.Restart();
        Assert.True(play.EnterWorld("player01"));
        OpenNpc(play, DialogType.MATH);
        play.Do("click RoomDialog.btnYes");
        Until(play, () => Show(play, "Notice.txtContent") == "Bạn đang trong một trận đấu");
        play.Do("click Notice.btnConfirm");

        // Back in the match, on the question that it is at.
        Until(play, () => MathBattleGame.Instance != null && play.Get<Button>("MathBattleGame.btnShoot").interactable, 20);
        play.Do($"type MathBattleGame.ipfContent {Sum(play.Show("MathBattleGame._curWord"))}", "click MathBattleGame.btnShoot");
        var minh = play.Server.State.FindByUserName("player01").Id;
        Assert.Equal(10, (int)lan.WaitFor("N_ANSWER_QUESTION", d => (string)d["UserId"] == minh)["Score"]);
    }

    [Fact]
    public void J22_after_the_main_socket_connects_again_the_player_is_sent_back_to_the_match()
    {
        var play = new Play();
        using var lan = Lan(play);
        using var _ = End(play);
        InMatch(play, lan);
        var state = play.Server.State;
        var minh = state.FindByUserName("player01");
        SocketSession Game() { lock (state.Gate) return RoomApi.RoomOf(state, minh).Member(minh).Game; }
        var before = Game();

        // The main socket drops; the client connects again and names its key (R_COMMON_RECONNECT): N_GAME_RECONNECT
        // makes it connect its game socket again, which gets the match's state.
        play.Server.DropMainSocket("player01");
        Until(play, () => Game() != null && Game() != before, 20);
        Until(play, () => play.Get<Button>("MathBattleGame.btnShoot").interactable);
        play.Do($"type MathBattleGame.ipfContent {Sum(play.Show("MathBattleGame._curWord"))}", "click MathBattleGame.btnShoot");
        Assert.Equal(10, (int)lan.WaitFor("N_ANSWER_QUESTION", d => (string)d["UserId"] == minh.Id)["Score"]);
    }

    [Fact]
    public void J23_an_invitation_declined_leaves_the_player_in_the_world_and_one_accepted_joins_the_room_with_its_password()
    {
        var play = new Play();
        using var lan = Lan(play);
        using var _ = End(play);
        // Lan, in her room with a password, invites Minh (the servers' part; the game's own sending is not offered).
        CreateRoom(lan, "Phong cua Lan", password: "abc");
        bool Invited() => Shown(play, "Notice.panel") && Show(play, "Notice.txtContent") == "<b>Lan</b> mời bạn vào phòng chơi";
        play.Server.InviteToRoom("player02", "player01");
        Until(play, Invited);
        play.Do("click Notice.btnCancel", "wait 1");
        Assert.True(InWorld(play));

        play.Server.InviteToRoom("player02", "player01");
        Until(play, Invited);
        play.Do("click Notice.btnConfirm");
        Until(play, () => MathBattleGame.Instance != null
            && play.Get<System.Collections.Generic.List<MathBattlePlayer>>("MathBattleGame._players").Count == 2);
        Assert.Equal("Phong cua Lan", play.Show("MathBattleStatus.txtRoomName"));
        Assert.NotNull(lan.WaitFor("N_GAME_JOIN_ROOM"));
    }
}
