// Engine stand-in (not the engine): application, time, input, logging, player prefs and assets.
// Settings (environment): UNITY_DATA_PATH, UNITY_PERSISTENT_DATA_PATH, UNITY_RESOURCES; each has a
// default under the working directory (the resources beside the program).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, Android = 11, LinuxPlayer = 13 }

    public sealed class Application
    {
        static string Setting(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? Path.Combine(Directory.GetCurrentDirectory(), fallback) : v;
        }
        public static string dataPath { get { return Setting("UNITY_DATA_PATH", "Data").Replace('\\', '/'); } }
        public static string persistentDataPath { get { return Setting("UNITY_PERSISTENT_DATA_PATH", "PersistentData").Replace('\\', '/'); } }
        /// <summary>
        /// The platform is always LinuxPlayer in this stub, whatever machine it runs on, unlike
        /// Unity, which reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static void Quit() { Engine.Quit(); }
    }

    public class Time
    {
        static float _time, _real, _levelStart;
        public static float time { get { return _time; } }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return _real; } }
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get { return _time - _levelStart; } }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) { deltaTime = dt * timeScale; _time += deltaTime; _real += dt; frameCount++; }
        internal static void LevelLoaded() { _levelStart = _time; }
        internal static void Reset() { _time = _real = _levelStart = 0; deltaTime = 0; frameCount = 0; timeScale = 1f; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        internal float until = -1;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Debug
    {
        /// <summary>Everything logged, in order, for the host to read.</summary>
        public static readonly List<string> Lines = new List<string>();
        /// <summary>Whether the log is also written to the console.</summary>
        public static bool Echo = true;
        static void Write(string level, object message)
        {
            string line = level + (message == null ? "Null" : message.ToString());
            lock (Lines) Lines.Add(line);
            if (Echo) Console.WriteLine(line);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278,
        F5 = 286, F6 = 287, F7 = 288, F8 = 289, Menu = 319,
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Keys that the host feeds in, one frame at a time; there is no pointer or touch here.</summary>
    public sealed class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        /// <summary>Host side: the key goes down in the next frame and up in the frame after.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }
        internal static void EndFrame() { up.Clear(); up.UnionWith(down); down.Clear(); }
        internal static void Reset() { down.Clear(); up.Clear(); }

        /// <summary>
        /// A pressed key is down for a single frame, so GetKey is true only in that frame, unlike
        /// Unity, where it stays true for every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKeyDown(string name)
        {
            if (name.Length == 1 && char.IsDigit(name[0])) return down.Contains(KeyCode.Alpha0 + (name[0] - '0'));
            return Enum.TryParse(name, true, out KeyCode k) && down.Contains(k);
        }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }

    /// <summary>Keys and values kept in a file under persistentDataPath, so they last from run to run.</summary>
    public class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Read()
        {
            var d = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) d[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                }
            return d;
        }
        static void Set(string key, string value)
        {
            var d = Read();
            d[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, d.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
        static string Get(string key) { return Read().TryGetValue(key, out string v) ? v : null; }

        public static int GetInt(string key, int defaultValue) { return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
    }

    /// <summary>
    /// Reads the game's own resource folder. The asset's type comes from its file: a .prefab is a
    /// text file naming the component classes of the object, one a line, and its child objects as
    /// "/Child/Path: ComponentA, ComponentB"; an image is a Texture2D; a sound an AudioClip; a font
    /// a Font. A missing asset is null.
    /// </summary>
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
                return string.IsNullOrEmpty(v) ? Path.Combine(AppContext.BaseDirectory, "Resources") : v;
            }
        }

        public static Object Load(string path)
        {
            string full = Path.Combine(Root, path.Replace('\\', '/'));
            lock (cache)
            {
                if (cache.TryGetValue(full, out Object hit)) return hit;
                string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
                if (!Directory.Exists(dir)) return null;
                string file = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem).OrderBy(f => f).FirstOrDefault();
                if (file == null) return null;
                Object asset = LoadFile(file);
                if (asset != null) { asset.name = stem; cache[full] = asset; }
                return asset;
            }
        }

        static Object LoadFile(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": return LoadPrefab(file);
                case ".png": case ".jpg": { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file)); return t; }
                case ".wav": case ".ogg": case ".mp3": return new AudioClip();
                case ".ttf": case ".otf": return new Font();
                default: return null;
            }
        }

        static GameObject LoadPrefab(string file)
        {
            var root = new GameObject(Path.GetFileNameWithoutExtension(file), true);
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                GameObject target = root;
                string comps = line;
                if (line.StartsWith("/"))
                {
                    int colon = line.IndexOf(':');
                    string childPath = (colon < 0 ? line : line.Substring(0, colon)).Trim('/', ' ');
                    comps = colon < 0 ? "" : line.Substring(colon + 1);
                    foreach (string part in childPath.Split('/'))
                    {
                        Transform t = target.transform.Find(part);
                        if (t == null) { var child = new GameObject(part, true); child.transform.parent = target.transform; t = child.transform; }
                        target = t.gameObject;
                    }
                }
                foreach (string name in comps.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    Type type = FindComponentType(name);
                    if (type == null) { Debug.LogWarning("Resources: no component class " + name + " for " + file); continue; }
                    EmptyFields(target.AddComponent(type));
                }
            }
            return root;
        }

        internal static Type FindComponentType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                Type t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>Public array, list and string fields come back empty, not null, as the engine's loader leaves them.</summary>
        static void EmptyFields(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }
    }
}
