// Stand-in for the Unity engine's runtime services: Debug, Time, Application, PlayerPrefs, SystemInfo,
// Screen, Input, Resources, assets as plain holders, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Set to false to keep the game's logs off standard output.</summary>
        public static bool echo = true;
        public static readonly List<string> log = new List<string>();
        static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture));
            lock (log) log.Add(line);
            if (echo) Console.WriteLine(line);
        }
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        /// <summary>
        /// The draw calls do nothing in this stub, whereas Unity draws these lines in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
        public static void DrawRay(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
        /// <summary>
        /// Does nothing, so a false condition passes silently, whereas Unity logs an assertion
        /// failure message.
        /// </summary>
        public static void Assert(bool condition) { }
    }

    public static class Time
    {
        static float s_time;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// A fixed step of fixedDeltaTime scaled by timeScale, whereas Unity measures how long each
        /// frame actually took.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
        public static float unscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float fixedTime { get { return s_time; } }
        public static float time { get { return s_time; } }
        public static float unscaledTime { get { return frameCount * fixedDeltaTime; } }
        /// <summary>
        /// Frames counted times fixedDeltaTime rather than wall-clock time, so it only moves when
        /// Advance runs, whereas Unity reports real time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return frameCount * fixedDeltaTime; } }
        public static float timeSinceLevelLoad { get { return s_time - Engine.s_sceneLoadTime; } }
        internal static void Advance() { frameCount++; s_time += deltaTime; }
        internal static void Reset() { s_time = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public static string version = "1.0";
        public static string identifier = "com.game.arena";
        public static string productName = "Game";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static bool isPlaying = true;
        public static bool runInBackground;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// Always false in this stub, whereas Unity gives true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string loadedLevelName { get { return Engine.s_activeScene; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
    }

    /// <summary>Kept in a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return s_values;
            }
        }
        public static void Reload() { s_values = null; }
        /// <summary>
        /// Rewrites the whole file on every set, whereas Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string def = "") { return Values.TryGetValue(key, out string v) ? v : def; }
        public static int GetInt(string key, int def = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : def; }
        public static float GetFloat(string key, float def = 0f) { return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : def; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (var pair in Values) lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "headless-device-0001";
        public static string deviceName = "headless";
        public static string deviceModel = "headless";
        public static string operatingSystem = Environment.OSVersion.ToString();
        public static int systemMemorySize = 4096;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 160f;
        public static bool fullScreen;
        public static int sleepTimeout;
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
    }

    public class TextAsset : Object
    {
        readonly string m_text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_text = text; }
        public string text { get { return m_text; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_text); } }
    }

    public static class Resources
    {
        static readonly string[] s_textExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv" };

        /// <summary>The folder beside the build that holds the game's data (its Resources).</summary>
        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string ext in s_textExtensions)
                {
                    string file = Path.Combine(Root, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            GameObject prefab = Engine.LoadPrefab(path);
            if (prefab != null) return prefab;
            // Where Unity returns null for a missing asset, this stub falls back to a blank
            // placeholder unless a TextAsset was asked for.
            return Placeholder(path, type == typeof(Object) ? typeof(GameObject) : type);
        }
        /// <summary>
        /// Always an empty array, whereas Unity returns every matching asset under the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static void UnloadUnusedAssets() { }

        /// <summary>A blank asset named after the path: the art this stand-in does not have.</summary>
        internal static Object Placeholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Engine.BuildAsset(name, null);
                if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type) ?? go.AddComponent(type);
                return go;
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }
    }

    public class Texture : Object { public int width = 4, height = 4; }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public void Apply() { }
    }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
        /// <summary>
        /// The rect and pivot arguments are ignored, so rect reports the whole texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }
    /// <summary>
    /// Never null here, whereas Unity returns null for a shader name it cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source?.shader; color = source != null ? source.color : Color.white; }
        public void SetColor(string n, Color c) { m_values[n] = c; if (n == "_Color") color = c; }
        public Color GetColor(string n) { return m_values.TryGetValue(n, out object v) ? (Color)v : color; }
        public void SetFloat(string n, float f) { m_values[n] = f; }
        public float GetFloat(string n) { return m_values.TryGetValue(n, out object v) ? (float)v : 0f; }
        public void SetInt(string n, int i) { m_values[n] = i; }
        public void SetTexture(string n, Texture t) { m_values[n] = t; }
        /// <summary>
        /// Always true, whereas Unity answers from the properties the material's shader declares.
        /// </summary>
        public bool HasProperty(string n) { return true; }
    }
    public class Font : Object { }
    public class Mesh : Object { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { }
    public sealed class MultilineAttribute : PropertyAttribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
