// Stand-in for the Unity engine's Input and SceneManager: input is fed by the host; scenes are the
// builders the host registered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly List<Touch> s_touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;

        // ---- fed by the host ----
        public static void PressKey(KeyCode key) { s_held.Add(key); s_down.Add(key); }
        public static void ReleaseKey(KeyCode key) { s_held.Remove(key); s_up.Add(key); }
        public static void SetAxis(string name, float value) { s_axes[name] = value; }
        public static void SetTouches(params Touch[] touches) { s_touches.Clear(); s_touches.AddRange(touches); }
        internal static void EndFrame() { s_down.Clear(); s_up.Clear(); }
        internal static void Reset() { s_held.Clear(); s_down.Clear(); s_up.Clear(); s_axes.Clear(); s_touches.Clear(); }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        /// <summary>
        /// An unknown name parses to KeyCode.None and reads as not pressed, where Unity throws
        /// ArgumentException.
        /// </summary>
        static KeyCode Parse(string name) { return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None; }
        public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
        public static bool GetButton(string name) { return GetKey(name); }
        public static bool GetButtonDown(string name) { return GetKeyDown(name); }
        /// <summary>
        /// Returns the last value set, unsmoothed, or 0 for an axis never set; Unity smooths
        /// keyboard axes and throws for one not set up.
        /// </summary>
        public static float GetAxis(string name) { return s_axes.TryGetValue(name, out float v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return Math.Sign(GetAxis(name)); }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static Touch[] touches { get { return s_touches.ToArray(); } }
        public static bool anyKey { get { return s_held.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        /// <summary>
        /// Always true, even for a scene with no name; Unity gives false for an invalid scene.
        /// </summary>
        public bool isLoaded { get { return true; } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded() { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.s_activeScene, buildIndex = Engine.s_sceneIndex }; }
        public static void LoadScene(string sceneName) { Engine.QueueScene(sceneName); }
        /// <summary>
        /// The mode is ignored, so Additive replaces the active scene just as Single does, while
        /// Unity keeps loaded scenes on Additive.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!new List<string>(Engine.SceneNames).Contains(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            var op = new AsyncOperation { m_scene = sceneName };
            Engine.s_pendingOp = op;
            return op;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }
    }
}
