// Stand-in for the Unity engine's player loop: the fixed-step frame, MonoBehaviour messages by reflection,
// coroutines, Invoke, destroys, cloning, and the scene and prefab builders that the host registers.
// Engine is not a Unity type: it is the hook through which the host drives this stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        internal static bool s_building, s_buildingAsset;
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<(Object obj, float time)> s_destroyLater = new List<(Object, float)>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly Dictionary<string, Action> s_sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Action<GameObject>> s_prefabBuilders = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static string s_pendingScene;
        internal static AsyncOperation s_pendingOp;
        internal static string s_activeScene = "";
        internal static int s_sceneIndex;
        internal static float s_sceneLoadTime;

        /// <summary>Exceptions that game code threw inside a message, a coroutine or an Invoke.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static IEnumerable<string> SceneNames { get { return s_sceneBuilders.Keys; } }
        public static IReadOnlyList<GameObject> Roots { get { return s_roots.Where(r => !r.m_destroyed).ToList(); } }

        /// <summary>Registers the builder of a scene: it creates the scene's objects and sets their fields.</summary>
        public static void RegisterScene(string name, Action builder) { s_sceneBuilders[name] = builder; }
        /// <summary>Registers the builder of a prefab that Resources.Load finds by path: it fills the root.</summary>
        public static void RegisterPrefab(string path, Action<GameObject> builder) { s_prefabBuilders[path] = builder; s_prefabs.Remove(path); }

        /// <summary>Forgets every object and queued work, as a new process would start.</summary>
        public static void Reset()
        {
            // What an OnDestroy makes while the world goes is destroyed too (a few rounds at most).
            for (int round = 0; round < 4 && s_roots.Count > 0; round++)
                foreach (GameObject root in s_roots.ToArray()) DestroyNow(root);
            s_roots.Clear(); s_pendingStart.Clear(); s_destroyQueue.Clear(); s_destroyLater.Clear();
            s_coroutines.Clear(); s_invokes.Clear(); s_prefabs.Clear(); Exceptions.Clear();
            s_pendingScene = null; s_pendingOp = null; s_activeScene = "";
            Time.Reset(); Input.Reset(); Random.InitState(0);
        }

        /// <summary>Loads a scene now, as the first scene of the game.</summary>
        public static void StartScene(string name) { LoadSceneNow(name); }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Step(); }
        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / Time.fixedDeltaTime - 1e-4f)); }

        /// <summary>When set, frames keep to the wall clock (a frame each fixedDeltaTime), as a game on a device does.</summary>
        public static bool paced;
        static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();
        static double s_nextFrame;

        /// <summary>One frame: starts, FixedUpdate and physics, Update, coroutines and Invokes, LateUpdate, end of frame.</summary>
        public static void Step()
        {
            if (paced)
            {
                double now = s_clock.Elapsed.TotalSeconds;
                s_nextFrame = Math.Max(s_nextFrame + Time.fixedDeltaTime, now);
                if (s_nextFrame > now) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(s_nextFrame - now));
            }
            Time.Advance();
            RunStarts();
            Broadcast("FixedUpdate");
            Physics.Step();
            Broadcast("Update");
            StepCoroutines(false);
            StepInvokes();
            Broadcast("LateUpdate");
            foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                foreach (MonoBehaviour mb in camera.GetComponents<MonoBehaviour>()) if (mb.m_started && mb.isActiveAndEnabled) Send(mb, "OnPostRender");
            StepCoroutines(true);
            Input.EndFrame();
            EndOfFrame();
        }

        static void RunStarts()
        {
            var pending = s_pendingStart.ToArray();
            s_pendingStart.Clear();
            foreach (MonoBehaviour mb in pending)
            {
                mb.m_startQueued = false;
                if (mb.m_destroyed || mb.m_started) continue;
                if (!mb.isActiveAndEnabled) continue;
                mb.m_started = true;
                object r = Send(mb, "Start");
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed) Send(mb, message);
        }

        internal static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject root in s_roots.ToArray()) CollectBehaviours(root, list);
            return list;
        }
        static void CollectBehaviours(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.m_activeSelf || go.m_destroyed) return;
            foreach (Component c in go.m_components) if (c is MonoBehaviour mb) list.Add(mb);
            foreach (Transform t in go.m_transform.m_children.ToArray()) CollectBehaviours(t.m_gameObject, list);
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in s_roots.ToArray()) Walk(root, list);
            return list;
        }
        static void Walk(GameObject go, List<GameObject> list)
        {
            if (go.m_destroyed) return;
            list.Add(go);
            foreach (Transform t in go.m_transform.m_children) Walk(t.m_gameObject, list);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            s_methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message by name, as Unity does; an exception is logged and the frame goes on.</summary>
        public static object Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return null;
            if (m.GetParameters().Length != args.Length) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.m_awoken || mb.m_destroyed) return;
            mb.m_awoken = true;
            Send(mb, "Awake");
            if (mb.m_destroyed || !mb.isActiveAndEnabled) return;
            Send(mb, "OnEnable");
            mb.QueueStart();
        }

        /// <summary>Runs Awake and OnEnable for a freshly built or activated hierarchy.</summary>
        internal static void AwakenTree(GameObject go)
        {
            if (!go.activeInHierarchy || go.m_asset) return;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_awoken) Awaken(mb);
            foreach (Transform t in go.m_transform.m_children.ToArray()) AwakenTree(t.m_gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (active)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                    if (!mb.m_awoken) Awaken(mb);
                    else if (mb.enabled) { Send(mb, "OnEnable"); mb.QueueStart(); }
                }
            }
            else
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb.m_awoken || mb.m_destroyed) continue;
                    foreach (Coroutine co in mb.m_coroutines) co.m_stopped = true;
                    if (mb.enabled) Send(mb, "OnDisable");
                }
            }
            foreach (Transform t in go.m_transform.m_children.ToArray())
                if (t.m_gameObject.m_activeSelf) ActivationChanged(t.m_gameObject, active);
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }
        internal static void DestroyLater(Object o, float t) { s_destroyLater.Add((o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform t in go.m_transform.m_children.ToArray()) DestroyNow(t.m_gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.m_components.ToArray()) DestroyComponent(c, active);
                go.m_destroyed = true;
                if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
                s_roots.Remove(go);
            }
            else if (o is Transform tr) DestroyNow(tr.m_gameObject);
            else if (o is Component c)
            {
                DestroyComponent(c, c.m_gameObject.activeInHierarchy);
                c.m_gameObject.m_components.Remove(c);
            }
            else o.m_destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb && mb.m_awoken && !c.m_gameObject.m_asset)
            {
                if (active && mb.enabled) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
                foreach (Coroutine co in mb.m_coroutines) co.m_stopped = true;
                CancelInvoke(mb, null);
            }
            c.m_destroyed = true;
        }

        static void EndOfFrame()
        {
            for (int i = s_destroyLater.Count - 1; i >= 0; i--)
                if (s_destroyLater[i].time <= Time.time) { QueueDestroy(s_destroyLater[i].obj); s_destroyLater.RemoveAt(i); }
            while (s_destroyQueue.Count > 0)
            {
                var queue = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            if (s_pendingOp != null && s_pendingOp.allowSceneActivation && s_pendingOp.m_frames >= 3)
            {
                s_pendingScene = s_pendingOp.m_scene;
                s_pendingOp.m_done = true;
                s_pendingOp = null;
            }
            if (s_pendingScene != null)
            {
                string name = s_pendingScene;
                s_pendingScene = null;
                LoadSceneNow(name);
            }
            if (s_pendingOp != null) s_pendingOp.m_frames++;
        }

        // ---- scenes ----
        internal static void QueueScene(string name)
        {
            if (!s_sceneBuilders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the build");
            s_pendingScene = name;
        }

        static void LoadSceneNow(string name)
        {
            if (!s_sceneBuilders.TryGetValue(name, out Action builder)) throw new ArgumentException("Scene '" + name + "' is not in the build");
            foreach (GameObject root in s_roots.ToArray()) if (!root.m_keepOnLoad) DestroyNow(root);
            s_activeScene = name;
            s_sceneIndex = s_sceneBuilders.Keys.ToList().IndexOf(name);
            s_sceneLoadTime = Time.time;
            var before = new HashSet<GameObject>(s_roots);
            Build(builder);
            foreach (GameObject root in s_roots.ToArray()) if (!before.Contains(root)) AwakenTree(root);
            SceneManagement.SceneManager.RaiseLoaded();
        }

        static void Build(Action builder)
        {
            bool was = s_building;
            s_building = true;
            try { builder(); }
            finally { s_building = was; }
        }

        // ---- prefabs and resources ----
        internal static GameObject LoadPrefab(string path)
        {
            if (s_prefabs.TryGetValue(path, out GameObject cached)) return cached;
            if (!s_prefabBuilders.TryGetValue(path, out Action<GameObject> builder)) return null;
            GameObject root = BuildAsset(path.Substring(path.LastIndexOf('/') + 1), builder);
            s_prefabs[path] = root;
            return root;
        }

        internal static GameObject BuildAsset(string name, Action<GameObject> builder)
        {
            bool wasAsset = s_buildingAsset, wasBuilding = s_building;
            s_buildingAsset = true; s_building = true;
            try
            {
                var root = new GameObject(name);
                builder?.Invoke(root);
                return root;
            }
            finally { s_buildingAsset = wasAsset; s_building = wasBuilding; }
        }

        // ---- find ----
        internal static GameObject FindPath(GameObject root, string path, bool includeInactive)
        {
            if (path.StartsWith("/")) path = path.Substring(1);
            if (path.Contains("/"))
            {
                int slash = path.IndexOf('/');
                if (root.name != path.Substring(0, slash)) return null;
                return FindChildPath(root.m_transform, path.Substring(slash + 1));
            }
            return FindByName(root, path, includeInactive);
        }
        static GameObject FindByName(GameObject go, string name, bool includeInactive)
        {
            if (go.m_destroyed || (!includeInactive && !go.m_activeSelf)) return null;
            if (go.name == name) return go;
            foreach (Transform t in go.m_transform.m_children)
            {
                GameObject f = FindByName(t.m_gameObject, name, includeInactive);
                if (f != null) return f;
            }
            return null;
        }
        internal static GameObject FindChildPath(Transform from, string path)
        {
            Transform cur = from;
            foreach (string part in path.Split('/'))
            {
                if (part == "") continue;
                Transform next = null;
                foreach (Transform c in cur.m_children) if (!c.m_gameObject.m_destroyed && c.m_gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur.m_gameObject;
        }

        // ---- clone ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) { var copy = (Object)Activator.CreateInstance(original.GetType()); copy.name = original.name; return copy; }
            var map = new Dictionary<Object, Object>();
            bool wasAsset = s_buildingAsset, wasBuilding = s_building;
            s_buildingAsset = false; s_building = true;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.m_transform.SetParent(parent, false);
                if (position.HasValue) clone.m_transform.position = position.Value;
                if (rotation.HasValue) clone.m_transform.rotation = rotation.Value;
            }
            finally { s_buildingAsset = wasAsset; s_building = wasBuilding; }
            AwakenTree(clone);
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.m_activeSelf = source.m_activeSelf;
            if (source.m_transform is RectTransform) go.m_transform.ConvertToRect();
            go.m_transform.CopyFrom(source.m_transform);
            map[source] = go;
            map[source.m_transform] = go.m_transform;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.m_transform.m_children)
            {
                GameObject cc = CloneTree(child.m_gameObject, map);
                s_roots.Remove(cc);
                cc.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(cc.m_transform);
            }
            return go;
        }

        static readonly Assembly s_engineAssembly = typeof(Engine).Assembly;
        static readonly HashSet<Type> s_coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject), typeof(Transform) };

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject) return;
            if (from is RectTransform rf) { var rt = (RectTransform)to; rt.anchorMin = rf.anchorMin; rt.anchorMax = rf.anchorMax; rt.pivot = rf.pivot; rt.sizeDelta = rf.sizeDelta; }
            if (from is Behaviour bf) ((Behaviour)to).enabled = bf.enabled;
            for (Type t = from.GetType(); t != null && !s_coreTypes.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == s_engineAssembly;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (!engine && (!serialized || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return o != null && map.TryGetValue(o, out Object m) ? m : value;
            if (value is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            owner.m_coroutines.Add(co);
            s_coroutines.Add(co);
            co.Advance();
            return co;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done || co.m_stopped) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy) { co.m_stopped = true; continue; }
                if (co.Ready(endOfFrame)) co.Advance();
            }
            s_coroutines.RemoveAll(c => c.m_done || c.m_stopped);
        }

        // ---- invoke ----
        class InvokeEntry { public MonoBehaviour owner; public string method; public float time, repeat; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return s_invokes.Any(i => i.owner == (object)owner && i.method == method); }

        static void StepInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(e)) continue;
                if (e.owner.m_destroyed) { s_invokes.Remove(e); continue; }
                if (e.time > Time.time + 1e-5f) continue;
                if (e.repeat > 0f) e.time += e.repeat; else s_invokes.Remove(e);
                if (e.owner.isActiveAndEnabled || e.repeat <= 0f) Send(e.owner, e.method);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        internal string m_method;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        internal bool m_done, m_stopped;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner; m_root = routine; m_stack.Push(routine);
            m_method = routine.GetType().Name;
            int lt = m_method.IndexOf('<'), gt = m_method.IndexOf('>');
            if (lt >= 0 && gt > lt) m_method = m_method.Substring(lt + 1, gt - lt - 1);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (m_wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (m_wait)
            {
                case WaitForSeconds w: return Time.time + 1e-5f >= w.m_until;
                case WaitForSecondsRealtime w: return Time.time + 1e-5f >= w.m_until;
                case Coroutine c: return c.m_done || c.m_stopped;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }

        internal void Advance()
        {
            while (!m_stopped)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); m_done = true; return; }
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { m_done = true; return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { m_stack.Push(nested); continue; }
                if (cur is WaitForSeconds ws) ws.m_until = Time.time + ws.m_seconds;
                if (cur is WaitForSecondsRealtime wr) wr.m_until = Time.time + wr.m_seconds;
                m_wait = cur;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds, m_until;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal float m_seconds, m_until;
        public WaitForSecondsRealtime(float time) { m_seconds = time; }
        public override bool keepWaiting { get { return false; } }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return !m_predicate(); } }
    }
    public class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string m_scene;
        internal int m_frames;
        internal bool m_done;
        public bool allowSceneActivation = true;
        public bool isDone { get { return m_done; } }
        public float progress { get { return m_done ? 1f : Mathf.Min(0.9f, m_frames * 0.3f); } }
    }
}
