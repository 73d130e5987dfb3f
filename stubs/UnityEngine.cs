// Stand-in for the Unity engine (not rebuilt): the members the game calls, a frame loop, box
// colliders with raycasts and triggers, and prefabs read from JSON files in Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using N = System.Numerics;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        internal Vector3 normalized => N.Vector3.Normalize(this);
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
        public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
        public static Vector3 operator *(Vector3 a, float d) => N.Vector3.Multiply(a, d);
        public static Vector3 operator *(float d, Vector3 a) => N.Vector3.Multiply(a, d);
        /// <summary>
        /// Equality here compares the three floats exactly, unlike Unity, whose == also counts two
        /// vectors that differ by a very small amount as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, Math.Clamp(t, 0, 1));
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
        internal static Vector3 Scale(Vector3 a, Vector3 b) => N.Vector3.Multiply(a, b);
    }

    public struct Quaternion
    {
        N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        // Unity turns z, then x, then y: the same order as yaw, pitch and roll.
        public static Quaternion Euler(Vector3 e) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * MathF.PI / 180, e.x * MathF.PI / 180, e.z * MathF.PI / 180));
        internal static Quaternion LookRotation(Vector3 f) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(f.x, f.z), MathF.Asin(-f.normalized.y), 0));
        internal static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion r, Vector3 v) => N.Vector3.Transform(v, r.q);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Object
    {
        static int s_Count;
        internal readonly int id = ++s_Count;
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool Dead => destroyed;
        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.Dead) && (b is null || b.Dead);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// The copy keeps the original's name, unlike Unity, which adds "(Clone)" to it; only a
        /// GameObject can be passed here, while Unity also copies a component together with its
        /// object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)((GameObject)(Object)original).Clone(null);
        /// <summary>Takes the object and its children out of frames, raycasts and triggers.</summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            // A component passed in is left in place, unlike Unity, which removes it; a GameObject
            // goes at once here, while Unity waits until the current frame ends.
            if (go == null)
                return;
            go.transform.Attach(null);
            go.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal override bool Dead => gameObject.destroyed;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            owner.components.Add(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        /// <summary>A prefab read from Resources is not live: only its copies join the scene.</summary>
        internal GameObject(string name, bool live)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (live)
                Engine.objects.Add(this);
        }
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag is set, so OnEnable and OnDisable never run here, unlike Unity, which
        /// sends them when the active state changes.
        /// </summary>
        public void SetActive(bool value) { active = value; }
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy)
            {
                b.Send("Awake");
                b.Send("OnEnable");
            }
            return c;
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Children on inactive objects are searched too, unlike Unity's default, which returns a
        /// component only from an active GameObject.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name, true) { tag = tag, layer = layer, active = active };
            copy.transform.Attach(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Where(c => !(c is Transform)))
                c.CopyTo(copy);
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform);
            return copy;
        }
        internal void Kill()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (Transform child in transform.children)
                child.gameObject.Kill();
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        internal void Attach(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (newParent != null)
                newParent.children.Add(this);
        }
        /// <summary>Keeps the world position and rotation, as Unity does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Attach(newParent);
            position = pos;
            rotation = rot;
        }
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parent == null ? q : parent.TransformPoint(q);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parent != null)
                p = parent.InverseTransformPoint(p);
            return N.Vector3.Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        /// <summary>Calls a message such as Update by name; an exception is printed and the frame goes on.</summary>
        internal void Send(string message, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class Collider : Component
    {
        public Vector3 center, size = Vector3.one;
        public bool isTrigger, enabled = true;
        internal bool Live => enabled && !Dead && gameObject.activeInHierarchy;
        /// <summary>The world box that holds the collider's box.</summary>
        internal (N.Vector3 min, N.Vector3 max) Box()
        {
            N.Vector3 min = new N.Vector3(float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f);
                N.Vector3 w = transform.TransformPoint(center + Vector3.Scale(size, corner));
                min = N.Vector3.Min(min, w);
                max = N.Vector3.Max(max, w);
            }
            return (min, max);
        }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;
    }

    public class Animator : Component
    {
        public string playing;
        /// <summary>
        /// Only the state's name is kept; nothing plays or moves, unlike Unity's Animator.
        /// </summary>
        public void Play(string stateName) { playing = stateName; }
    }

    public static class Physics
    {
        /// <summary>The nearest collider in the mask whose box the ray enters within the distance; one that holds the origin is not entered, so it is skipped.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            foreach (Collider c in Engine.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var (min, max) = c.Box();
                float[] lo = { min.X, min.Y, min.Z }, hi = { max.X, max.Y, max.Z };
                float near = float.MinValue, far = float.MaxValue;
                for (int a = 0; a < 3; a++)
                {
                    if (d[a] == 0)
                    {
                        if (o[a] < lo[a] || o[a] > hi[a])
                            far = -1;
                        continue;
                    }
                    float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near >= 0 && near <= maxDistance && near < hit.distance)
                    hit = new RaycastHit { collider = c, distance = near };
            }
            if (hit.collider == null)
                hit = new RaycastHit();
            return hit.collider != null;
        }
    }

    public struct LayerMask
    {
        // The project's layers are named by its prefabs; each name takes the next number.
        static List<string> s_Names = new List<string> { "Default" };
        public static int NameToLayer(string layerName)
        {
            // An unknown name is added and given a new number, unlike Unity, which returns -1 for
            // a layer that is not defined.
            if (!s_Names.Contains(layerName))
                s_Names.Add(layerName);
            return s_Names.IndexOf(layerName);
        }
    }

    public enum KeyCode { K = 107 }

    public static class Input
    {
        static bool s_Down, s_Up;
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key);
        // The host's part: what the next frame reads.
        public static void PressMouse(Vector3 at) { mousePosition = at; s_Down = true; }
        public static void ReleaseMouse(Vector3 at) { mousePosition = at; s_Up = true; }
        public static void PressKey(KeyCode key) { s_Keys.Add(key); }
        internal static void EndFrame() { s_Down = s_Up = false; s_Keys.Clear(); }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame is a fixed 1/60 s, unlike Unity, where deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time { get; internal set; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        class Node
        {
            public string name, tag = "Untagged", layer = "Default";
            public float[] position, scale, center, size;
            public bool trigger, camera, animator;
            public Node[] children = new Node[0];
        }
        static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        /// <summary>Reads Resources/path.txt as a TextAsset, or Resources/path.prefab (JSON) as a GameObject, beside the build.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!s_Loaded.ContainsKey(path))
                s_Loaded[path] = typeof(T) == typeof(TextAsset)
                    ? new TextAsset { text = File.ReadAllText(file + ".txt") }
                    : Build(JsonSerializer.Deserialize<Node>(File.ReadAllText(file + ".prefab"), new JsonSerializerOptions { IncludeFields = true }), path, null);
            return s_Loaded[path] as T;
        }
        static GameObject Build(Node n, string name, Transform parent)
        {
            GameObject go = new GameObject(n.name ?? name, false) { tag = n.tag, layer = LayerMask.NameToLayer(n.layer) };
            go.transform.Attach(parent);
            if (n.position != null)
                go.transform.localPosition = new Vector3(n.position[0], n.position[1], n.position[2]);
            if (n.scale != null)
                go.transform.localScale = new Vector3(n.scale[0], n.scale[1], n.scale[2]);
            if (n.size != null)
            {
                Collider c = go.AddComponent<Collider>();
                c.size = new Vector3(n.size[0], n.size[1], n.size[2]);
                c.center = n.center == null ? Vector3.zero : new Vector3(n.center[0], n.center[1], n.center[2]);
                c.isTrigger = n.trigger;
            }
            if (n.camera)
                go.AddComponent<Camera>();
            if (n.animator)
                go.AddComponent<Animator>();
            foreach (Node child in n.children)
                Build(child, null, go.transform);
            return go;
        }
    }

    /// <summary>
    /// The player loop that the host and the tests drive. A frame: Start for behaviours new since
    /// the last frame, Update for every one on an active object, then OnTriggerEnter to both sides
    /// of each pair of colliders that began to overlap, one of them a trigger; then time moves on.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
        internal static IEnumerable<Collider> Colliders() => objects.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Live);
        public static void Frame()
        {
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
                if (!b.Dead && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Send("Start");
                }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started))
                if (!b.Dead && b.gameObject.activeInHierarchy)
                    b.Send("Update");
            // Triggers come after Update in this loop, unlike Unity, which sends OnTriggerEnter in
            // its physics step before Update.
            Triggers();
            Input.EndFrame();
            Time.time += Time.deltaTime;
        }
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Time.deltaTime)
                Frame();
        }
        /// <summary>Destroys every object in the scene, for a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
                Object.Destroy(o);
            s_Touching.Clear();
            Input.EndFrame();
        }
        /// <summary>
        /// No Rigidbody is needed on either side here, unlike Unity, where a trigger message is
        /// sent only if at least one collider of the pair has a Rigidbody.
        /// </summary>
        static void Triggers()
        {
            var boxes = Colliders().ToDictionary(c => c, c => c.Box());
            var touching = new HashSet<(Collider, Collider)>();
            // Only pairs with a behaviour on one side can hear of it.
            foreach (Collider a in boxes.Keys.Where(c => c.gameObject.components.Any(b => b is MonoBehaviour)))
                foreach (Collider b in boxes.Keys)
                    if (a != b && (a.isTrigger || b.isTrigger) && Overlap(boxes[a], boxes[b]))
                        touching.Add(a.id < b.id ? (a, b) : (b, a));
            foreach (var (a, b) in touching.Where(p => !s_Touching.Contains(p)))
            {
                Enter(a, b);
                Enter(b, a);
            }
            s_Touching = touching;
        }
        static bool Overlap((N.Vector3 min, N.Vector3 max) a, (N.Vector3 min, N.Vector3 max) b)
        {
            N.Vector3 lo = N.Vector3.Max(a.min, b.min), hi = N.Vector3.Min(a.max, b.max);
            return hi.X > lo.X && hi.Y > lo.Y && hi.Z > lo.Z;
        }
        static void Enter(Collider self, Collider other)
        {
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (self.Live && other.Live)
                    b.Send("OnTriggerEnter", other);
        }
    }
}
