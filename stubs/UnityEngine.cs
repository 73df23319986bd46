// Stand-in for the Unity engine, which cannot run here: only the members the game's scripts call,
// plus Engine, the host's side (the build's scenes, scene loads and the frame loop), written plainly
// from those calls. No rendering, physics, sound or path-finding: agents walk straight to their goal.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Equality here is exact on all three floats, where Unity's == on Vector3 treats vectors
    /// within a tiny tolerance as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, where Unity's normalized returns the zero
        /// vector.
        /// </summary>
        public Vector3 normalized => this * (1 / magnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public override string ToString() => $"({x}, {y}, {z})";
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new(0, 0, 0, 1);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color red => new(1, 0, 0);
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class Object
    {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => original.Clone(position, rotation);
        /// <summary>
        /// Only game objects can be destroyed here and other objects fail the cast, where Unity's
        /// Destroy also removes a single component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy((GameObject)obj, t);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Console.WriteLine(message);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// No Awake runs here when a component is added, while Unity calls Awake at once on an
        /// active object; only Instantiate's clones get Awake.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(o => o.tag == tag);
        /// <summary>
        /// A tag that is not defined gives no objects here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(o => o.tag == tag).ToArray();

        internal GameObject Clone(Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var c in components)
            {
                var copy = c.Clone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (var b in clone.components.OfType<MonoBehaviour>()) Engine.Send(b, "Awake");
            return clone;
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 TransformPoint(float x, float y, float z) => position + rotation * new Vector3(x, y, z);

        // Turns to face the target: a turn about y (yaw) after a tilt about x (pitch), world up kept up.
        public void LookAt(Transform target)
        {
            var f = (target.position - position).normalized;
            float yaw = MathF.Atan2(f.x, f.z) / 2, pitch = -MathF.Asin(f.y) / 2;
            float a = MathF.Sin(yaw), b = MathF.Cos(yaw), c = MathF.Sin(pitch), d = MathF.Cos(pitch);
            rotation = new Quaternion(b * c, a * d, -a * c, b * d);
        }
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new();
        public float speed { get; set; } = 1;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        internal override Component Clone() { var a = (Animator)base.Clone(); a.bools = new(bools); return a; }

        // FNV-1a: the same number for the same name in every run.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }
    }

    public class NavMeshAgent : Component
    {
        Vector3? destination;
        public float speed { get; set; } = 3.5f;
        public bool SetDestination(Vector3 target) { destination = target; return true; }

        internal void Move(float dt)
        {
            if (destination is not Vector3 goal) return;
            var to = goal - transform.position;
            float left = to.magnitude, step = speed * dt;
            transform.position = left <= step ? goal : transform.position + to * (step / left);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public void Play() { } // no sound here
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        // The spheres drawn in the last frame, for the host to show.
        public static readonly List<(Vector3 center, float radius, Color color)> drawn = new();
        public static void DrawSphere(Vector3 center, float radius) => drawn.Add((center, radius, color));
    }

    // Stand-in for Assets/Resources: the host adds each prefab under its name, out of the scene.
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new();
        /// <summary>
        /// The type argument is ignored here; Unity gives null when the asset at the path is not of
        /// that type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) => assets.GetValueOrDefault(path);
        public static void Add(string path, GameObject prefab) { Engine.scene.Remove(prefab); assets[path] = prefab; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, so settings last one run; Unity's PlayerPrefs are saved to disk.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new();
        public static int GetInt(string key) => prefs.GetValueOrDefault(key) is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Application
    {
        /// <summary>
        /// Prints the link instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(Engine.scenes[index].name);
    }

    // The host's side: the scenes in build order, and the frame loop that plays them.
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static List<GameObject> scene = new();
        internal static List<(string name, Action build)> scenes = new();
        internal static string activeScene, pending;
        static readonly HashSet<MonoBehaviour> started = new();
        static readonly List<(GameObject obj, double due)> destroys = new();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();
        static double clock;

        public static void SetScenes(params (string name, Action build)[] build) => scenes = build.ToList();
        internal static IEnumerable<GameObject> Active() => scene.Where(o => o.activeSelf);
        internal static void Destroy(GameObject obj, float t) => destroys.Add((obj, clock + t));

        public static void Play(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            // Every frame lasts exactly 0.02 seconds here, where Unity's deltaTime follows the
            // real frame time.
            Time.deltaTime = Step;
            if (pending != null)
            {
                scene = new();
                started.Clear();
                destroys.Clear();
                activeScene = pending;
                pending = null;
                scenes.Find(s => s.name == activeScene).build();
            }
            // Start runs once before a script's first Update, also for objects that another Start made.
            List<MonoBehaviour> behaviours, fresh;
            do
            {
                behaviours = Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
                fresh = behaviours.Where(b => !started.Contains(b)).ToList();
                foreach (var b in fresh) if (b.gameObject.activeSelf && started.Add(b)) Send(b, "Start");
            } while (fresh.Count > 0);
            foreach (var b in behaviours) Send(b, "Update");
            foreach (var o in Active().ToList()) o.GetComponent<NavMeshAgent>()?.Move(Step);
            foreach (var b in behaviours) Send(b, "LateUpdate");
            Gizmos.drawn.Clear();
            foreach (var b in behaviours) Send(b, "OnDrawGizmos");
            clock += Step;
            foreach (var d in destroys.Where(d => d.due <= clock).ToList())
            {
                scene.Remove(d.obj);
                destroys.Remove(d);
            }
        }

        // Calls a script's message method (private or public, found by name as Unity does) if its object is active.
        internal static void Send(MonoBehaviour b, string message)
        {
            if (!b.gameObject.activeSelf) return;
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
                messages[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // A load takes effect at the start of the next frame.
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        /// <summary>
        /// Loads just as LoadScene does and returns nothing, where Unity's returns an
        /// AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new(0.2f, 0.2f, 0.2f);
    }
}
