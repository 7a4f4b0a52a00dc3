// Engine stand-in (not the engine): textures, rendering, cameras, lights, animation, audio and the
// immediate-mode GUI as plain holders of their values. There is no renderer: nothing is drawn or
// heard, GUI.Button is never pressed, and animation states keep time.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] png;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes a PNG or JPEG file's bytes; the size is read from the image.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unlike Unity, no pixels are decoded: only the width and height are read, from the
            // PNG header or a JPEG start-of-frame marker, and after a JPEG EncodeToPNG gives a
            // blank image.
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16); height = BigEndian(data, 20);
                png = (byte[])data.Clone();
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte marker = data[i + 1];
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        height = (data[i + 5] << 8) | data[i + 6]; width = (data[i + 7] << 8) | data[i + 8];
                        png = null;
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        static int BigEndian(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }

        /// <summary>The loaded PNG, or a blank (transparent) PNG of the texture's size.</summary>
        public byte[] EncodeToPNG()
        {
            if (png != null) return (byte[])png.Clone();
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(new byte[width * 4], 0, width * 4); }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var ms = new MemoryStream();
            ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            Put(ihdr, 0, width); Put(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(ms, "IHDR", ihdr);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static void Put(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[4];
            Put(head, 0, data.Length);
            s.Write(head, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            Put(head, 0, (int)~crc);
            s.Write(head, 0, 4);
        }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        Material _material = new Material();
        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public Material material { get { return _material; } set { _material = value; } }
        /// <summary>
        /// Unity keeps every material of a renderer; here the getter gives only the one material
        /// and the setter keeps only the first element.
        /// </summary>
        public Material[] materials { get { return new[] { _material }; } set { if (value != null && value.Length > 0) _material = value[0]; } }
    }
    public class TrailRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fov { get; set; } = 60f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// The position argument is ignored: every ray starts at the camera and points along its
        /// forward axis, where Unity casts the ray through the given screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.rotation * Vector3.forward); }
        public Vector3 ViewportToWorldPoint(Vector3 position) { return transform.TransformPoint(new Vector3(position.x - 0.5f, position.y - 0.5f, position.z)); }
    }

    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public class Light : Behaviour { public LightShadows shadows { get; set; } }
    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class MeshCollider : Collider { }
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public void RecalculateBounds() { }
    }
    public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); }
    public class ParticleEmitter : Component { public bool emit { get; set; } }
    public class GUITexture : Behaviour
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object { public float length { get; set; } }

    public class AnimationState : TrackedReference
    {
        internal bool playing;
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get; set; }
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                // Unity gives null for a name with no clip; here any name creates a state, of
                // length 0 unless it is set.
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.playing) return true; return false; } }
        public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.playing; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name)
        {
            // Unity's Play stops only states on the same layer and returns false when there is no
            // such clip; here it stops every state and always returns true.
            foreach (AnimationState other in states.Values) other.playing = false;
            AnimationState s = this[name];
            s.time = 0; s.playing = true;
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        /// <summary>
        /// Both CrossFade overloads switch at once, with no blend over fadeLength.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0; } }
        public void Stop(string name) { if (states.TryGetValue(name, out AnimationState s)) { s.playing = false; s.time = 0; } }

        /// <summary>Advances the playing states; a Once state stops at its end, others keep running.</summary>
        internal void Tick(float dt)
        {
            foreach (AnimationState s in states.Values)
            {
                if (!s.playing) continue;
                s.time += dt * s.speed;
                if (s.time >= s.length && (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default)) { s.playing = false; s.time = 0; }
            }
        }
    }

    /// <summary>
    /// Unity gives the clip's duration; here it is always 0.
    /// </summary>
    public class AudioClip : Object { public float length { get { return 0f; } } }
    public class AudioListener : Behaviour { }
    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float panLevel { get; set; } = 1f;
        /// <summary>Nothing is heard: a clip plays for its length (none for a placeholder), a looping one until stopped.</summary>
        public bool isPlaying { get { return playing && clip != null && loop; } }
        /// <summary>
        /// Play only sets a flag, and isPlaying is true only for a looping source with a clip, so a
        /// non-looping clip reads as finished at once, unlike Unity.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Font : Object { }

    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public class GUIStyleState { public Color textColor { get; set; } }
    public class GUIStyle
    {
        public GUIStyle() { }
        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        /// <summary>
        /// Unity looks a string up as a style in the current skin; this conversion makes a fresh
        /// style that holds only the name.
        /// </summary>
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
    }
    public class GUISkin : Object { public GUIStyle[] customStyles { get; set; } = new GUIStyle[0]; }
    public sealed class GUILayoutOption { }

    /// <summary>Immediate-mode GUI with nothing drawn: a button is never pressed, a field keeps its text.</summary>
    public class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        /// <summary>
        /// Always false here, while Unity's Button returns true on the frame it is clicked;
        /// TextField and PasswordField likewise give back their text unchanged.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static string TextField(Rect position, string text, int maxLength) { return text; }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return text; }
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return password; }
    }
    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
    public class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
    public sealed class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; private set; }
        public static bool showCursor { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static Resolution[] resolutions
        {
            get { return new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } }; }
        }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }
    public sealed class QualitySettings { public static QualityLevel currentLevel { get; set; } = QualityLevel.Good; }

    public sealed class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static FogMode fogMode { get; set; }
        public static Material skybox { get; set; }
    }

    public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2 }
    public sealed class LightmapData { public Texture2D lightmapFar { get; set; } }
    public sealed class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
    }
}
