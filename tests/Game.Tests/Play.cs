// A run of the game as the Host starts it: a fresh servers' stand-in, the Host's scene table, and the player's
// commands given as the Host takes them.
using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly GameServerHost Server;
    public readonly StringWriter Output = new StringWriter();
    public readonly string DataDir;
    readonly Commands _commands;

    public Play(string dataDir = null, Action<GameServerHost> setup = null)
    {
        Engine.Reset();
        // The game's static counts of open screens (Config's movement lock and cursor) start at 0, as in a new process:
        // a screen left open at the end of an earlier test would keep this one's player from moving.
        foreach (var name in new[] { "_numberLockMovement", "_numberShowCursor" })
            typeof(Config).GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, 0);
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "edugame-test-" + Guid.NewGuid().ToString("N"));
        Server = Program.Start(Output, DataDir);
        // Today's login gift is taken already, so that a job's figures are its own; the gift's test gives it back.
        if (Server != null) foreach (var account in Server.State.Accounts) account.LoginGiftDay = DateTime.Today.ToString("yyyy-MM-dd");
        setup?.Invoke(Server);
        _commands = new Commands(Output);
        SceneManager.LoadScene("Login");
        Engine.Step();
    }

    /// <summary>Runs the commands one after another, a frame at least after each, as a player does.</summary>
    public Play Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            _commands.Execute(line);
            if (_commands.LastError != null) throw new InvalidOperationException(line, _commands.LastError);
            do Engine.Step(); while (_commands.Waiting);
        }
        return this;
    }

    /// <summary>Logs in and enters the world on the first map, as J7 does; true once the world's scenes are loaded.</summary>
    public bool EnterWorld(string userName = "player01", string password = "Matkhau@123")
    {
        Do($"type Login.ipfUserName {userName}", $"type Login.ipfPassword {password}", "click Login.btnLogin");
        if (!Until(() => Show("Login.mapSelection") == "active")) return false;
        Do("call MapItem.OnClickJoinGame");
        return Until(() => SceneManager.GetSceneByName("UIGlobal").isLoaded, 30);
    }

    public string Show(string path) => Commands.Show(Commands.Resolve(path));

    public T Get<T>(string path) => (T)Commands.Resolve(path);

    /// <summary>Runs frames until the condition holds; false after the timeout.</summary>
    public bool Until(Func<bool> done, double seconds = 15) => Engine.RunUntil(done, seconds);

    public void Dispose()
    {
        // The game ends as the Host's end ends it (OnApplicationQuit), and its sockets' delayed close runs here, so that
        // it does not reach the next test's connections.
        if (UnityEngine.Object.FindObjectsOfType(typeof(UnityMainThread), false).Length > 0)
        {
            Do("call UnityMainThread.OnApplicationQuit");
            Until(() => false, 1);
        }
        Engine.Reset();
        Server?.Dispose();
    }

    /// <summary>
    /// In the world: walks the player to the seeded NPC whose dialog is of that type, as J12 does (the mini-map's NPC
    /// list), and waits until RoomUI shows that dialog; false if it does not.
    /// </summary>
    public bool OpenNpcDialog(DialogType dialog)
    {
        var detail = typeof(NPC).GetField("detail", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var npc = System.Linq.Enumerable.First(UnityEngine.Object.FindObjectsOfType<NPC>(), n => ((RoomDetail)detail.GetValue(n)).dialogType == dialog);
        var index = -1;
        if (!Until(() => (index = Get<System.Collections.Generic.List<NpcInMapUI>>("NpcInMap.lstNpcItem").FindIndex(i => i.IdNpc == npc.Id)) >= 0)) return false;
        Do("click UIGlobal.btnMiniMap", $"click NpcInMap.lstNpcItem[{index}].btnItem");
        return Until(() => RoomUI.Instance && Show("RoomUI.currentRoomDetail.dialogType") == dialog.ToString()
            && Show(dialog == DialogType.TYPING_OFFLINE ? "RoomUI.masterDuongDialog" : "RoomUI.dialog") == "active");
    }

    /// <summary>The game started again on the same servers and data folder, as a player does after quitting the Host.</summary>
    public void Restart()
    {
        Engine.Reset();
        SceneTable.Register();
        SceneManager.LoadScene("Login");
        Engine.Step();
    }
}
