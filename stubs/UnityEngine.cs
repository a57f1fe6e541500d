// Stand-in for the Unity engine, written here from the game's calls and not Unity's code: only the
// members that the scripts and the host call, and the engine's own part (scene loads, Awake and
// OnEnable on activation, Start before the first Update, scaled time, delayed Destroy, messages by
// name). No physics and no devices: particles, sounds, URLs and quit print one line each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        internal virtual void Kill() => destroyed = true;

        public static void Destroy(Object obj, float t) => Engine.doomed.Add((obj, Engine.now + t));

        /// <summary>Copies the object with its components and children; references inside the copy point to the copy.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            foreach (var c in map.Values.OfType<Component>())
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var twin)) f.SetValue(c, twin);
            Engine.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
            copy.transform.position = o.transform.position;
            copy.transform.eulerAngles = o.transform.eulerAngles;
            if (parent) copy.transform.SetParent(parent);
            map[o] = copy;
            map[o.transform] = copy.transform;
            foreach (var c in o.components)
            {
                var twin = (Component)c.MemberwiseClone();
                twin.awoken = twin.started = false;
                twin.gameObject = copy;
                copy.components.Add(twin);
                map[c] = twin;
            }
            foreach (var child in o.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Setting enabled calls no OnEnable or OnDisable here, unlike Unity, where switching a
    /// behaviour on an active object does.
    /// </summary>
    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour { }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Deactivating sends no OnDisable here, unlike Unity.
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Awake and OnEnable wait here for a load, SetActive or Instantiate, whereas Unity runs
        /// them inside AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        internal override void Kill()
        {
            base.Kill();
            transform.Kill();
            components.ForEach(c => c.Kill());
            foreach (var child in transform.children.ToList()) child.gameObject.Kill();
            transform.parent?.children.Remove(transform);
            Engine.objects.Remove(this);
        }
    }

    public sealed class Transform : Component
    {
        public Vector3 position, eulerAngles;
        public Transform parent;
        internal readonly List<Transform> children = new();

        /// <summary>
        /// Positions here are not relative to the parent, so moving a parent leaves its children in
        /// place, unlike Unity; a null parent throws here, where Unity detaches.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position = position + translation;
    }

    /// <summary>The engine's loop, driven by the host: registered scenes, the live objects and one frame at a time.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new();
        public static readonly List<GameObject> objects = new();
        internal static readonly List<(Object obj, double due)> doomed = new();
        internal static double now;
        public static bool quit;

        public static void Load(string scene)
        {
            foreach (var o in objects.ToList()) o.Kill();
            doomed.Clear();
            scenes[scene]();
            foreach (var o in objects.Where(o => o.transform.parent is null).ToList()) Wake(o);
        }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            var woken = new List<GameObject>();
            Collect(go, woken);
            foreach (var c in woken.SelectMany(o => o.components.ToList()))
            {
                if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
                if (c is not Behaviour { enabled: false }) Call(c, "OnEnable");
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.transform.children) if (child.gameObject.activeSelf) Collect(child.gameObject, into);
        }

        static IEnumerable<Behaviour> Live() => objects.ToList().Where(o => o && o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<Behaviour>().ToList()).Where(b => b && b.enabled);

        static void StartAll()
        {
            foreach (var b in Live()) if (!b.started) { b.started = true; Call(b, "Start"); }
        }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            StartAll();
            // Only Update is sent each frame; Unity also sends FixedUpdate and LateUpdate.
            foreach (var b in Live()) if (b.started) Call(b, "Update");
            now += Time.deltaTime;
            foreach (var d in doomed.Where(d => now >= d.due - 1e-6).ToList()) { doomed.Remove(d); d.obj.Kill(); }
            Input.held.Clear();
            StartAll();
        }

        /// <summary>Sends a message by name to every component of the object, as a contact does.</summary>
        public static void Send(GameObject go, string message, object arg)
        {
            foreach (var c in go.components.ToList()) Call(c, message, arg);
        }

        static void Call(Component c, string message, params object[] args)
        {
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new(0, 1);
        public static Vector2 down => new(0, -1);
        public static Vector2 left => new(-1, 0);
        public static Vector2 right => new(1, 0);
        public static Vector2 zero => new(0, 0);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new(1, 0, 0);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        /// <summary>
        /// Only x and y are printed here, where Unity's Vector3 also prints z.
        /// </summary>
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public static class Mathf
    {
        public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360);
            if (delta > 180) delta -= 360;
            return a + delta * Math.Clamp(t, 0, 1);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime;
        public static float time => (float)Engine.now;
    }

    public static class Input
    {
        /// <summary>Keys and buttons ("mouse0") held for the coming frame, fed by the host.</summary>
        public static readonly HashSet<string> held = new();
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => held.Contains(name);
        public static bool GetMouseButtonDown(int button) => held.Contains("mouse" + button);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new();
        public static bool HasKey(string key) => values.ContainsKey(key);
        /// <summary>
        /// Values live only in memory for the process here; Unity keeps them on the device.
        /// </summary>
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static string identifier = "com.example.blockjump";
        public static void LoadLevel(string name) => Engine.Load(name);
        public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
        public static void OpenURL(string url) => Console.WriteLine("open URL " + url);
    }

    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyConstraints2D { None, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public float mass = 1, gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // A Force-mode push changes nothing here, unlike Unity, which applies it over the
            // physics step.
            if (mode == ForceMode2D.Impulse) velocity = velocity + force * (1 / mass);
        }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class CapsuleCollider2D : Collider2D { }
    public class Collision2D { public GameObject gameObject; }
    public class Animator : Behaviour { }

    public class ParticleSystem : Component
    {
        public void Play() { Console.WriteLine("particles " + gameObject.name); }
    }

    public class AudioSource : Behaviour
    {
        public void Play() { Console.WriteLine("sound " + gameObject.name); }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
}
