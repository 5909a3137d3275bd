// The start: plays Unity's part and no more. It starts the servers' stand-in (or uses the server that the settings
// name), points the game at it, registers the scene table, loads "Login" and runs frames until Application.Quit,
// taking the player's commands from standard input or from the file given as argument.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        using var server = Start(Console.Out, Environment.GetEnvironmentVariable("GAME_DATA_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EduGame"));
        var commands = new Commands(Console.Out);
        var lines = new BlockingCollection<string>();
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Engine.OnFrame += () =>
        {
            if (commands.Waiting) return;
            if (lines.TryTake(out var line)) commands.Execute(line);
            else if (lines.IsCompleted) Application.Quit();
        };
        SceneManager.LoadScene("Login");
        Engine.Run();
        return 0;
    }

    /// <summary>
    /// Points the game at its servers: the ones that GAME_API_URL and GAME_MASTER_URL name, else a servers' stand-in
    /// started here (returned, to stop with the Host). PlayerPrefs live in dataDir.
    /// </summary>
    public static GameServerHost Start(TextWriter log, string dataDir)
    {
        GameServerHost server = null;
        var api = Environment.GetEnvironmentVariable("GAME_API_URL");
        var master = Environment.GetEnvironmentVariable("GAME_MASTER_URL");
        if (string.IsNullOrEmpty(api) || string.IsNullOrEmpty(master))
        {
            server = new GameServerHost();
            server.GameVersion = Environment.GetEnvironmentVariable("GAME_SERVER_VERSION") ?? server.GameVersion;
            server.Start();
            api = server.ApiBaseUrl;
            master = server.MasterBaseUrl;
            log.WriteLine(server.Describe());
        }
        // The client checks the internet by fetching google.com; offline, that check is pointed at the game's servers (the
        // stand-in, this Host's own or the one that a second Host is pointed at).
        Engine.HostAliases["google.com"] = new Uri(api).Authority;
        EduGame.Constants.URL_BASE = api.TrimEnd('/');
        EduGame.Constants.URL_API_MASTER = master.TrimEnd('/');
        EduGame.Constants.HOST_PRO_LOGGER = EduGame.Constants.HOST_TESTING_LOGGER = api.TrimEnd('/');
        Engine.PersistentDataPath = dataDir;
        Directory.CreateDirectory(dataDir);
        SceneTable.Register();
        return server;
    }
}
