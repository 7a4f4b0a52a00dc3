// The start: does the engine's part and no more. It puts the shipped config where
// CalbeviaConfigure reads it, creates the first scene's splash component on a new object
// (SOLMEZA_LogoMenuProcess, or LogoProcess with --splash logo), runs the frame loop on the engine
// stand-in at 60 frames a second, turns words typed on the console (left, right, up, down, enter,
// esc, x, or a key name) into key presses, one a frame, and ends when the game quits or after
// --seconds.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string splash = "SOLMEZA_LogoMenuProcess";
        double seconds = double.PositiveInfinity;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--splash") splash = args[i + 1] == "logo" ? "LogoProcess" : args[i + 1];
            else if (args[i] == "--seconds") seconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
        }
        File.Copy(Path.Combine(AppContext.BaseDirectory, "dygconfig.xml"), "c:\\Pribelor\\dygconfig.xml", true);

        var keys = new ConcurrentQueue<KeyCode>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    if (TryKey(word, out KeyCode key)) keys.Enqueue(key);
                    else Console.WriteLine("unknown key: " + word);
        }) { IsBackground = true }.Start();

        new GameObject("Logo").AddComponent(Type.GetType(splash + ", Game", true));
        var clock = System.Diagnostics.Stopwatch.StartNew();
        const float frame = 1f / 60f;
        while (!Engine.QuitRequested && Time.realtimeSinceStartup < seconds)
        {
            if (keys.TryDequeue(out KeyCode key)) Input.PressKey(key);
            Engine.Frame(frame);
            int ahead = (int)(Engine.FrameCount * frame * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        Console.WriteLine((Engine.QuitRequested ? "the game quit" : "time is up") + "; level: " + Application.loadedLevelName);
        return 0;
    }

    static bool TryKey(string word, out KeyCode key)
    {
        switch (word.ToLowerInvariant())
        {
            case "left": key = KeyCode.LeftArrow; return true;
            case "right": key = KeyCode.RightArrow; return true;
            case "up": key = KeyCode.UpArrow; return true;
            case "down": key = KeyCode.DownArrow; return true;
            case "enter": key = KeyCode.Return; return true;
            case "esc": key = KeyCode.Escape; return true;
        }
        return Enum.TryParse(word, true, out key);
    }
}
