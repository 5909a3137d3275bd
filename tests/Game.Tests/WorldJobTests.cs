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
}
