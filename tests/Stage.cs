using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine world for each test: temp data folders and the shipped config in place.</summary>
public static class Stage
{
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

    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

    /// <summary>Frames until the condition holds; a millisecond of wall time each, for replies from real servers.</summary>
    public static bool Until(Func<bool> condition, int frames = 3000)
    {
        return Engine.RunUntil(() => { System.Threading.Thread.Sleep(1); return condition(); }, frames);
    }

    public static bool Logged(string text) { lock (Debug.Lines) return Debug.Lines.Exists(l => l.Contains(text)); }
}
