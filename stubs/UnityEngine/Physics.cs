// Stand-in for the Unity engine's physics (colliders, rigidbodies that fall under gravity and rest on solid
// colliders, layer masks, the layer collision matrix, overlap and ray queries, trigger enter/stay/exit), its
// Camera maths, and renderers, lights and audio as plain holders of what is set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_names = new string[32];
        static LayerMask()
        {
            string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
                "Player", "Enemy", "SquadController", "Trigger", "BulletCollideDummy", "BulletCollideReal", "EnemyInputCollider", "Ground",
                "Scene", "Pet", "Prop", "OccupyPoint", "Grass", "HealColliderPlayer", "HealColliderEnemy", "Wall" };
            Array.Copy(names, s_names, names.Length);
        }
        /// <summary>Gives a layer a name the game asks for (the host sets the game's own layer names).</summary>
        public static void SetLayerName(int layer, string name) { s_names[layer] = name; }
        public int value;
        public static int NameToLayer(string name) { return Array.IndexOf(s_names, name); }
        public static string LayerToName(int layer) { return s_names[layer] ?? ""; }
        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true, detectCollisions = true;
        public float mass = 1f, drag, angularDrag;
        public RigidbodyConstraints constraints;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Changes the velocity at once, not at the next physics step, and Acceleration is divided
        /// by mass like Force, though Unity ignores mass for Acceleration: with mass 2, a force of
        /// 10 and a fixedDeltaTime of 0.02, velocity grows by 0.1 here where Unity gives 0.2.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.fixedDeltaTime / mass; }
        public void Sleep() { velocity = Vector3.zero; }
        public void WakeUp() { }
    }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
    }

    public class Collider : Component
    {
        bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float MaxScale { get { Vector3 s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        public virtual Bounds bounds { get { return new Bounds(WorldCenter, Vector3.zero); } }
        /// <summary>The point of the shape nearest to p (p itself when inside).</summary>
        public virtual Vector3 ClosestPoint(Vector3 p) { return bounds.ClosestPoint(p); }
        internal virtual bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal) { return Physics.RayBox(bounds, origin, dir, out distance, out normal); }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public override Bounds bounds { get { float r = radius * MaxScale; return new Bounds(WorldCenter, Vector3.one * 2f * r); } }
        public override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = WorldCenter, d = p - c; float r = radius * MaxScale;
            return d.magnitude <= r ? p : c + d.normalized * r;
        }
        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter, oc = origin - c; float r = radius * MaxScale;
            float b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - r * r, disc = b * b - q;
            distance = 0; normal = Vector3.zero;
            if (disc < 0) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0) t = 0;
            if (-b + Mathf.Sqrt(disc) < 0) return false;
            distance = t; normal = (origin + dir * t - c).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box's bounds, which ClosestPoint and Raycast use, take scale but not rotation, so a
        /// rotated box acts as an axis-aligned one; Unity tests the rotated box.
        /// </summary>
        public override Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(WorldCenter, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z))); } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        /// <summary>
        /// The capsule has no Raycast override, so rays hit this box around it rather than the
        /// rounded shape; like the box, it ignores the transform's rotation.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                float r = radius * MaxScale, h = Mathf.Max(height * MaxScale, 2 * r);
                Vector3 size = Vector3.one * 2f * r; size[direction] = h;
                return new Bounds(WorldCenter, size);
            }
        }
        public override Vector3 ClosestPoint(Vector3 p)
        {
            float r = radius * MaxScale, half = Mathf.Max(height * MaxScale / 2f - r, 0f);
            Vector3 axis = Vector3.zero; axis[direction] = 1f;
            Vector3 c = WorldCenter, a = c - axis * half;
            float t = Mathf.Clamp(Vector3.Dot(p - a, axis), 0f, 2f * half);
            Vector3 s = a + axis * t, d = p - s;
            return d.magnitude <= r ? p : s + d.normalized * r;
        }
    }

    /// <summary>
    /// The mesh is ignored, and the collider acts as a box of size, which is one unit by default;
    /// Unity collides against the mesh.
    /// </summary>
    public class MeshCollider : BoxCollider { public bool convex; }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(offset); } }
        internal virtual Vector2 HalfSize { get { return Vector2.zero; } }
        /// <summary>
        /// A circle's HalfSize is zero, so its bounds have no size here; Unity's bounds enclose the
        /// circle.
        /// </summary>
        public Bounds bounds { get { return new Bounds(WorldCenter, new Vector3(HalfSize.x * 2, HalfSize.y * 2, 0)); } }
        internal virtual float Radius { get { return -1f; } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y)); } }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2); } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = -1;
        static readonly HashSet<(Component, Component)> s_touching = new HashSet<(Component, Component)>();
        /// <summary>The layer collision matrix (a project setting): per layer, the layers its colliders meet.</summary>
        static readonly int[] s_layerCollisions = Enumerable.Repeat(AllLayers, 32).ToArray();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { s_layerCollisions[layer1] &= ~(1 << layer2); s_layerCollisions[layer2] &= ~(1 << layer1); }
            else { s_layerCollisions[layer1] |= 1 << layer2; s_layerCollisions[layer2] |= 1 << layer1; }
        }

        static IEnumerable<Collider> Colliders(int mask)
        {
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (!go.activeInHierarchy || (mask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) yield return c;
            }
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        internal static bool RayBox(Bounds b, Vector3 o, Vector3 d, out float distance, out Vector3 normal)
        {
            float tmin = 0f, tmax = float.MaxValue; int axis = -1; normal = Vector3.zero; distance = 0;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            if (axis >= 0) normal[axis] = -Mathf.Sign(d[axis]);
            return true;
        }

        /// <summary>
        /// The hits are sorted nearest first; Unity gives RaycastAll hits in no guaranteed order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
                // As in Unity, a collider the ray starts inside is not hit.
                if ((c.ClosestPoint(origin) - origin).sqrMagnitude > 1e-8f && c.Raycast(origin, dir, out float dist, out Vector3 normal) && dist <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = dist, point = origin + dir * dist, normal = normal });
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, maxDistance, layerMask); }

        /// <summary>A sphere swept along the ray: colliders within radius of the segment.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 dir = direction.normalized;
            float len = float.IsInfinity(maxDistance) ? 1000f : maxDistance;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                for (float t = 0; t <= len; t += Mathf.Max(radius, 0.1f))
                {
                    Vector3 p = origin + dir * t, cp = c.ClosestPoint(p);
                    if ((cp - p).sqrMagnitude <= radius * radius) { hits.Add(new RaycastHit { collider = c, distance = t, point = cp, normal = (p - cp).normalized }); break; }
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return SphereCastAll(ray.origin, radius, ray.direction, maxDistance, layerMask); }

        static bool Overlap(Collider a, Collider b)
        {
            if (!a.bounds.Intersects(b.bounds)) return false;
            if (a is BoxCollider && b is BoxCollider) return true;
            Vector3 pa = a.ClosestPoint(b.WorldCenter), pb = b.ClosestPoint(pa);
            return (a.ClosestPoint(pb) - pb).sqrMagnitude <= 1e-6f;
        }

        static bool Overlap2D(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.WorldCenter, cb = b.WorldCenter;
            if (a.Radius >= 0 && b.Radius >= 0) return (ca - cb).magnitude <= a.Radius + b.Radius;
            Vector2 ha = a.Radius >= 0 ? Vector2.one * a.Radius : a.HalfSize, hb = b.Radius >= 0 ? Vector2.one * b.Radius : b.HalfSize;
            return Mathf.Abs(ca.x - cb.x) <= ha.x + hb.x && Mathf.Abs(ca.y - cb.y) <= ha.y + hb.y;
        }

        /// <summary>
        /// Moves the non-kinematic rigidbodies by their velocity, gravity added when they use it; a body
        /// that would pass down through a solid collider rests on it (its vertical speed stops).
        /// </summary>
        static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (GameObject go in Engine.AllSceneObjects().ToList())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) body.velocity.y = 0;
                if (body.velocity == Vector3.zero) continue;
                Vector3 from = go.transform.position, to = from + body.velocity * dt;
                if (to.y < from.y)
                {
                    float reach = 0.2f + (from.y - to.y);
                    foreach (RaycastHit hit in RaycastAll(new Vector3(to.x, from.y + 0.2f, to.z), Vector3.down, reach))
                    {
                        if (hit.collider.isTrigger || hit.collider.attachedRigidbody == body) continue;
                        to.y = hit.point.y;
                        body.velocity.y = 0;
                        break;
                    }
                }
                go.transform.position = to;
            }
        }

        /// <summary>
        /// Trigger messages for overlapping pairs where one is a trigger and one has a rigidbody, and
        /// whose layers meet in the layer collision matrix.
        /// </summary>
        internal static void Step()
        {
            // Only trigger pairs give messages here; touching solid colliders never send
            // OnCollisionEnter, OnCollisionStay or OnCollisionExit as they do in Unity.
            Simulate();
            var now = new HashSet<(Component, Component)>();
            var all = Colliders(AllLayers).ToList();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if ((s_layerCollisions[a.gameObject.layer] & (1 << b.gameObject.layer)) == 0) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            var all2 = new List<Collider2D>();
            foreach (GameObject go in Engine.AllSceneObjects())
                if (go.activeInHierarchy) foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) all2.Add(c);
            for (int i = 0; i < all2.Count; i++)
                for (int j = i + 1; j < all2.Count; j++)
                {
                    Collider2D a = all2[i], b = all2[j];
                    if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                    if (Overlap2D(a, b)) now.Add((a, b));
                }
            foreach (var pair in now) Notify(pair, s_touching.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in s_touching.ToArray()) if (!now.Contains(pair)) Notify(pair, "Exit");
            s_touching.Clear();
            foreach (var pair in now) s_touching.Add(pair);
        }

        static void Notify((Component a, Component b) pair, string phase)
        {
            bool two = pair.a is Collider2D;
            string message = "OnTrigger" + phase + (two ? "2D" : "");
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }
        static void Send(Component self, Component other, string message)
        {
            if (self == null || other == null || self.m_destroyed || other.m_destroyed) return;
            // Only active and enabled scripts get the message; Unity also sends trigger messages
            // to disabled MonoBehaviours.
            foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled) Engine.Send(mb, message, other);
        }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        /// <summary>
        /// With no camera tagged MainCamera, this falls back to any active camera; Unity returns
        /// null then.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? Object.FindObjectOfType<Camera>(); } }
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public Color backgroundColor;
        public CameraClearFlags clearFlags;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        float HalfHeight(float depthFromCamera) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depthFromCamera; }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float z = local.z, hh = HalfHeight(Mathf.Abs(z) < 1e-5f ? 1e-5f : z), hw = hh * aspect;
            return new Vector3((local.x / hw + 1f) * 0.5f * Screen.width, (local.y / hh + 1f) * 0.5f * Screen.height, z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float hh = HalfHeight(screen.z), hw = hh * aspect;
            var local = new Vector3((screen.x / Screen.width * 2f - 1f) * hw, (screen.y / Screen.height * 2f - 1f) * hh, screen.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 s = WorldToScreenPoint(world);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
        public Ray ScreenPointToRay(Vector3 screen)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f)), transform.forward);
            Vector3 far = ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public class Renderer : Component
    {
        bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public Material material = new Material(), sharedMaterial;
        public Material[] materials = new Material[0], sharedMaterials = new Material[0];
        public int sortingOrder, sortingLayerID;
        public string sortingLayerName = "Default";
        /// <summary>
        /// Unity is true only while some camera sees the renderer; here it is true whenever the
        /// renderer is enabled and its object active.
        /// </summary>
        public bool isVisible { get { return m_enabled && gameObject.activeInHierarchy; } }
        /// <summary>
        /// Bounds are a fixed unit box at the position, not the mesh or sprite extent as in Unity.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth, endWidth, widthMultiplier = 1f;
        public Color startColor, endColor;
        public bool useWorldSpace = true;
        readonly Dictionary<int, Vector3> m_positions = new Dictionary<int, Vector3>();
        public void SetPosition(int index, Vector3 p) { m_positions[index] = p; }
        public Vector3 GetPosition(int index) { return m_positions.TryGetValue(index, out Vector3 p) ? p : Vector3.zero; }
        public void SetPositions(Vector3[] ps) { positionCount = ps.Length; for (int i = 0; i < ps.Length; i++) m_positions[i] = ps[i]; }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }
    public class TrailRenderer : Renderer { public float time; public void Clear() { } }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }
    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f, range = 10f; }

    public class AudioClip : Object { public float length = 1f; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, maxDistance = 500f, minDistance = 1f, time;
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even for a clip that does not loop; Unity
        /// clears it when the clip ends. PlayOneShot and PlayClipAtPoint do nothing here.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
    public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
