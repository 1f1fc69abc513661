// Stand-in for the Unity engine's services (UnityEngine): time, screen, application, logging,
// PlayerPrefs, resources, input, cameras, sprites and other plain data the scripts touch. The
// device parts (renderer, screenshots, particles) draw nothing but keep their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float timeScaleField = 1f, fixedAccumulator;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Fixed at 0.02 s in this stub and the setter is ignored, unlike Unity, where setting it
        /// changes the fixed step.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } set { } }

        public static float timeScale
        {
            get { return timeScaleField; }
            set { timeScaleField = Math.Max(0f, value); }
        }

        internal static void Advance(float realDelta)
        {
            unscaledDeltaTime = realDelta;
            unscaledTime += realDelta;
            deltaTime = realDelta * timeScaleField;
            time += deltaTime;
            fixedAccumulator += deltaTime;
        }

        internal static bool StepFixed()
        {
            if (fixedAccumulator < fixedDeltaTime - 1e-6f) return false;
            fixedAccumulator -= fixedDeltaTime;
            return true;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedAccumulator = 0f;
            timeScaleField = 1f;
        }
    }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi { get { return 420f; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public class Display
    {
        public static Display main { get; } = new Display();
        public int systemWidth { get; set; } = 1080;
        public int systemHeight { get; set; } = 1920;
    }

    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

    public enum SystemLanguage
    {
        Belarusian, Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian,
        Spanish, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Always Android here, unlike Unity, which reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool quitRequested { get; internal set; }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit()
        {
            quitRequested = true;
            PlayerPrefs.Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Host side: keeps the prefs in this file, loading what it holds now.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Uri.UnescapeDataString(p[0]), v = Uri.UnescapeDataString(p[2]);
                values[key] = p[1] == "i" ? int.Parse(v) : (object)v;
            }
        }

        public static void Save()
        {
            // Without UseFile this stub keeps prefs only in memory and Save writes nothing, unlike
            // Unity, which stores them on the device.
            if (file == null) return;
            File.WriteAllLines(file, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t"
                + (kv.Value is int ? "i" : "s") + "\t" + Uri.EscapeDataString(kv.Value.ToString())));
        }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/name.json beside the game's assembly.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only a .json file loaded as a TextAsset is found; any other asset type gives null,
            // unlike Unity, which loads every kind of asset under Resources.
            if (!File.Exists(file) || !typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset(File.ReadAllText(file)) { name = path } as T;
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            return type == typeof(Font) ? new Font(Path.GetFileNameWithoutExtension(path)) : null;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
        }
    }

    public enum KeyCode { None, Escape, Space, Return, R }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Host side: the key goes down for the next frame.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Same as GetKeyDown in this stub, true only in the frame after PressKey, unlike Unity,
        /// where GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        internal static void EndFrame() { down.Clear(); }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class ScreenCapture
    {
        public static string lastScreenshot { get; private set; }

        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            lastScreenshot = filename;
            Debug.Log("CaptureScreenshot: " + filename + " x" + superSize);
        }
    }

    /// <summary>Reads file:// and http(s) addresses at once; isDone is true when it is made.</summary>
    public class WWW : CustomYieldInstruction
    {
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return Texture2D.FromPng(bytes); } }

        /// <summary>
        /// The read happens in the constructor and blocks, up to 10 s for HTTP, unlike Unity's WWW,
        /// which loads in the background; on failure bytes stay empty and error holds the message.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://")) bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                else using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                        bytes = http.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e) { error = e.Message; }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>The size comes from the PNG header; what is no PNG gives Unity's 8x8 "?" texture.</summary>
        internal static Texture2D FromPng(byte[] png)
        {
            if (png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G') return new Texture2D(8, 8);
            int Read(int at) { return (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3]; }
            return new Texture2D(Read(16), Read(20));
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name gives a shader here, one per name, unlike Unity, which returns null for a
            // shader it can't find.
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;

        public static Camera main
        {
            get { return Engine.World.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => !(c is null)); }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float time;

        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing in this stub; Unity draws the label.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
