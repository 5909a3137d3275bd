// The world's jobs (J11-J15): walking with the other players, the mini-map, changing map, talking to an NPC and
// resetting the position, as the player does them through the Host.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldJobTests
{
    static List<string> Errors()
    {
        var lines = new List<string>();
        Application.logMessageReceived += (text, _, type) => { if (type == LogType.Exception) lines.Add(text); };
        return lines;
    }

    [Fact]
    public void J14_each_npc_of_the_map_opens_its_own_dialog_and_closing_it_at_the_npc_does_not_reopen_it()
    {
        using var play = new Play();
        var errors = Errors();
        Assert.True(play.EnterWorld());
        var names = new Dictionary<DialogType, string>
        {
            [DialogType.LIBRARY] = "Thư viện", [DialogType.RANKING] = "Bảng xếp hạng", [DialogType.TYPING_OFFLINE] = "Thầy Dương",
            [DialogType.TYPING_ONLINE] = "Gõ phím trực tuyến", [DialogType.MATH] = "Đấu trường toán",
        };
        foreach (var (dialog, name) in names)
        {
            Assert.True(play.OpenNpcDialog(dialog), dialog.ToString());
            Assert.Equal(name, play.Show(dialog == DialogType.TYPING_OFFLINE ? "RoomUI.masterDuongDialog.txtNPCName" : "RoomUI.dialog.txtNPCName"));
        }
        // "Không" closes the dialog; the player still stands at the NPC, and it does not open again.
        play.Do("click RoomUI.dialog.btnNo", "wait 1");
        Assert.False(SceneManager.GetSceneByName("RoomUI").isLoaded);
        Assert.Empty(errors);
    }

    static Vector3 Position(Play play) => play.Get<WorldPlayer>("Config.MyPlayer").transform.position;

    static bool Near(Play play, float x, float z) => Mathf.Abs(Position(play).x - x) < 0.1f && Mathf.Abs(Position(play).z - z) < 0.1f;

    [Fact]
    public void J12_the_mini_map_walks_to_an_area_and_to_the_ranking_npc_and_a_key_on_the_way_takes_the_walk_back()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld());
        play.Do("click UIGlobal.btnMiniMap");
        Assert.Equal("active", play.Show("MiniMap.miniMapZoomed"));
        play.Do("click AreaInMap.btnArea", "click AreaInMap._lstAreaItem[1].btnItem");
        Assert.True(play.Until(() => Near(play, -12, 10)));

        // A walking key pressed on the way stops the walk where the player is.
        play.Do("click BtnMoveToNpcRanking.btn", "wait 1", "key W", "wait 6");
        Assert.Equal(StateMove.Normal, play.Get<StateMove>("Config.MyPlayer.NavMesh.StateMove"));
        Assert.False(RoomUI.Instance);
        play.Do("click BtnMoveToNpcRanking.btn");
        Assert.True(play.Until(() => RoomUI.Instance && play.Show("RoomUI.currentRoomDetail.dialogType") == "RANKING"));
        Assert.True(Vector3.Distance(Position(play), new Vector3(8, 0, 6)) < 1.5f);
        play.Do("click MiniMap.exitButton");
        Assert.Equal("inactive", play.Show("MiniMap.miniMapZoomed"));
    }

    [Fact]
    public void J15_reset_position_puts_the_player_back_on_the_maps_spawn_point()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld());
        play.Do("key D 1", "wait 1.5");
        Assert.True(Position(play).x > 2);
        play.Do("key Escape", "wait 1", "click Setting.btnChangePosition", "wait 0.5");
        Assert.True(Near(play, 0, -4));
        Assert.False(SceneManager.GetSceneByName("Setting").isLoaded);
    }

    [Fact]
    public void J13_change_map_saves_the_position_enters_map_2_and_the_players_left_on_map_1_see_the_player_go()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld());
        // Not disposed: its leaving would reach the game after the test; the servers' end closes it.
        var other = new OtherPlayer(play.Server, "player02").Enter("map-1");
        var me = play.Server.State.FindByUserName("player01");
        play.Do("key D 1", "wait 1.5", "click UIGlobal.btnChangeMap");
        Assert.True(play.Until(() => Login.Instance && play.Show("Login.mapSelection") == "active"));
        Assert.Equal("map-1", me.LastSelectedMapId);
        Assert.True(me.PositionX > 2);

        play.Do("call MapItem[1].OnClickJoinGame");
        Assert.True(play.Until(() => SceneManager.GetSceneByName("UIGlobal").isLoaded && play.Show("Config.MapId") == "map-2", 30));
        Assert.Equal("Nông thôn", play.Show("UIGlobal.txtMap"));
        Assert.NotNull(other.WaitFor("N_COMMON_LEAVE_MAP", d => (string)d["UserId"] == me.Id));
        Assert.True(play.Until(() => Near(play, 10, -5)));
    }

    [Fact]
    public void J11_two_players_see_each_other_walk_change_clothes_and_leave()
    {
        using var play = new Play();
        // A UDP socket that an earlier test of this process left open would keep its relay: the game opens a new
        // one only when none is open.
        SyncSocket.CloseSocket();
        Assert.True(play.EnterWorld());
        var other = new OtherPlayer(play.Server, "player02").Enter("map-1");
        var players = EduGame.LobbyRoomManager.Instance.PlayerDisplays;
        WorldPlayer shown = null;
        // Player02's walk reaches this player, whose world shows it walking there.
        Assert.True(play.Until(() =>
        {
            if (Time.frameCount % 15 == 0) other.SendSync(3, 0, 2);
            return players.TryGetValue(other.UserId, out shown) && Vector3.Distance(shown.transform.position, new Vector3(3, 0, 2)) < 0.2f;
        }));
        Assert.Equal("Lan", shown.PlayerName);
        Assert.True(play.Until(() =>
        {
            if (Time.frameCount % 15 == 0) other.SendSync(6, 0, 2);
            return Vector3.Distance(shown.transform.position, new Vector3(6, 0, 2)) < 0.2f;
        }));

        // This player's walk reaches player02.
        var myId = play.Show("Config.UserInfo.id");
        var start = Position(play);
        play.Do("key W 1", "wait 1");
        Assert.True(play.Until(() => System.Linq.Enumerable.Any(other.SyncReceived, s => s.PlayerName == myId && s.PositionZ > start.z + 2)));
        // With the settings open the player does not walk; closed, it walks again.
        play.Do("key Escape", "wait 1");
        start = Position(play);
        play.Do("key D 1", "wait 1.5");
        Assert.True(Config.Instance.IsUIActive && Vector3.Distance(Position(play), start) < 0.1f);
        play.Do("click Setting.btnBack", "wait 1", "key D 1", "wait 1.5");
        Assert.True(!Config.Instance.IsUIActive && Vector3.Distance(Position(play), start) > 2);

        // Player02 buys and wears another hat; then it quits and this player's world lets it go.
        other.Api("POST", "/shopping/buy-item", new { marketPlaceItemId = "shop-hat-01", amount = 1 });
        other.Api("PUT", "/equipment", new { equimentItems = new { HEAD = "hat-01" } });
        Assert.True(play.Until(() =>
        {
            if (Time.frameCount % 15 == 0) other.SendSync(3, 0, 2);
            return shown.GetCharacterEquipments()[Brirovel.Common.Enum.BodyPositionEnum.HEAD] == "hat-01";
        }));
        other.Dispose();
        Assert.True(play.Until(() => Singleton<SocketDataManager>.Instance.UserInGames[other.UserId].Status == SslSocket.Enum.UserStatus.QUIT
            && !players.ContainsKey(other.UserId)));
        // The notice's handler goes on, on the socket's thread, after setting the status: let it end before the game does.
        play.Do("wait 1");
    }
}
