using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine world for each test: temp data folders and the shipped config in place.</summary>
public static class Stage
{
    /// <summary>The server-message host stand-in, reached as the game reaches it: through http_proxy.</summary>
    public static readonly StandIns.MessageServer Messages = new StandIns.MessageServer(0);

    /// <summary>The game server's access token, given to the game by its GAME_ACCESS_TOKEN setting.</summary>
    public const string AccessToken = "player-token-7";

    static Stage()
    {
        Environment.SetEnvironmentVariable("GAME_ACCESS_TOKEN", AccessToken);
        Messages.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Messages.Port);
        Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
    }

    public const string ConfigPath = "c:\\Pribelor\\dygconfig.xml";

    public static string Reset()
    {
        Engine.Reset();
        Debug.Echo = false;
        lock (Debug.Lines) Debug.Lines.Clear();
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(dir, "Data"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(dir, "Persistent"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "dygconfig.xml"), ConfigPath, true);
        return dir;
    }

    static StandIns.GameZoneLauncher launcher;

    /// <summary>The Game Zone launcher stand-in on loopback, in its first state, with the game's endpoint setting pointing at it.</summary>
    public static StandIns.GameZoneLauncher Launcher()
    {
        if (launcher == null) { launcher = new StandIns.GameZoneLauncher(0); launcher.Start(); }
        launcher.DeviceTypes = new[] { null, "Joystick", "LenovoRC" };
        launcher.DeviceStates = new[] { 0, 1, 1 };
        launcher.SwitchGameResult = "0";
        lock (launcher.Received) launcher.Received.Clear();
        Environment.SetEnvironmentVariable("GAMEZONE_ENDPOINT", "127.0.0.1:" + launcher.Port);
        return launcher;
    }

    static StandIns.PrivilegeServer privilege;

    /// <summary>The privilege server stand-in on loopback, with the config's PRIVILEGESVR pointing at it.</summary>
    public static StandIns.PrivilegeServer Privilege()
    {
        if (privilege == null) { privilege = new StandIns.PrivilegeServer(0); privilege.Start(); }
        lock (privilege.Requests) privilege.Requests.Clear();
        File.WriteAllText(ConfigPath, File.ReadAllText(ConfigPath).Replace("PORT=\"8090\"", "PORT=\"" + privilege.Port + "\""));
        return privilege;
    }

    public static bool Sent(StandIns.GameZoneLauncher zone, string line) { lock (zone.Received) return zone.Received.Contains(line); }

    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

    /// <summary>Frames until the condition holds; a millisecond of wall time each, for replies from real servers.</summary>
    public static bool Until(Func<bool> condition, int frames = 3000)
    {
        return Engine.RunUntil(() => { System.Threading.Thread.Sleep(1); return condition(); }, frames);
    }

    public static bool Logged(string text) { lock (Debug.Lines) return Debug.Lines.Exists(l => l.Contains(text)); }
}
