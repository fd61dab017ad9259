// Stand-in for the Unity engine: not Unity, only the engine members that the scripts and the example
// call, with the few engine behaviours that the scripts rely on. Engine is the host's side: it holds
// the loaded scene, runs the frames and loads scenes through the builder that the host hands it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static List<string> labels = new List<string>();
        public static string[] scenes;
        public static int scene, next = -1;
        public static bool quit;
        static Action<string> build;
        static float time;
        static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

        /// <summary>A fresh run of the application: empty storage, then scene 0.</summary>
        public static void Start(string[] sceneNames, Action<string> builder)
        {
            scenes = sceneNames;
            build = builder;
            prefs.Clear();
            quit = false;
            Time.timeScale = 1;
            Load(0);
        }

        static void Load(int index)
        {
            objects.Clear();
            invokes.Clear();
            scene = index;
            Console.WriteLine("[scene] " + scenes[index]);
            build(scenes[index]);
        }

        /// <summary>
        /// One frame: Start, the host's input of this frame (taps, contacts), Update, due Invokes,
        /// LateUpdate and OnGUI, then a pending load.
        /// </summary>
        public static void Frame(float seconds, Action input = null, params KeyCode[] keys)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Input.keys = keys;
            labels.Clear();
            foreach (var s in Scripts().Where(s => !s.started)) { s.started = true; Call(s, "Start"); }
            input?.Invoke();
            foreach (var s in Scripts()) Call(s, "Update");
            foreach (var i in invokes.Where(i => i.due <= time).ToList()) { invokes.Remove(i); Call(i.target, i.method); }
            foreach (var s in Scripts()) Call(s, "LateUpdate");
            // Here OnGUI runs once per frame, whereas Unity may call it several times a frame,
            // once per GUI event.
            foreach (var s in Scripts()) Call(s, "OnGUI");
            Input.keys = new KeyCode[0];
            if (next >= 0) { Load(next); next = -1; }
        }

        public static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();

        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal static void Later(MonoBehaviour target, string method, float seconds) => invokes.Add((target, method, time + seconds));

        /// <summary>Calls a method by name, private ones too, as Unity does; an error in it is printed, not thrown.</summary>
        public static void Call(object target, string method, params object[] args)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Console.WriteLine($"[error] {target.GetType().Name}.{method}: {e.InnerException.Message}"); }
        }
    }

    public class Object
    {
        public string name;

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This only sets the flag; unlike in Unity, no OnEnable or OnDisable runs.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The options are ignored. In Unity, RequireReceiver logs an error when no script takes
        /// the message; here nothing is reported.
        /// </summary>
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, new object[0]);

        public void SendMessage(string method, params object[] value)
        {
            foreach (var s in components.OfType<MonoBehaviour>().ToList()) Engine.Call(s, method, value);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        /// <summary>
        /// Read-only here, while Unity's Component.tag can also be set.
        /// </summary>
        public string tag => gameObject.tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Later(this, methodName, time);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        /// <summary>
        /// A plain field: moving a parent does not move its children here, unlike Unity, where a
        /// child's world position follows its parent.
        /// </summary>
        public Transform parent;

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        internal N.Vector3 n => new N.Vector3(x, y, z);

        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>Unity's left-handed rotations, worked out with System.Numerics.</summary>
    public struct Quaternion
    {
        N.Quaternion q;

        public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

        /// <summary>The rotation that turns Vector3.forward (+z) to the direction, with +y up.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.n == N.Vector3.Zero) return identity;
            var m = N.Matrix4x4.CreateWorld(N.Vector3.Zero, -forward.n, N.Vector3.UnitY);
            return new Quaternion { q = N.Quaternion.CreateFromRotationMatrix(m) };
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion { q = N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)) };

        public static Vector3 operator *(Quaternion rotation, Vector3 v) => Vector3.From(N.Vector3.Transform(v.n, rotation.q));
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { E, R, Escape }

    public static class Input
    {
        internal static KeyCode[] keys = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// This is true in the frame the key goes down, the same as GetKeyDown. In Unity, GetKeyUp
        /// is true in the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
    }

    /// <summary>Kept in memory only.</summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key) => Engine.prefs.TryGetValue(key, out var v) ? v : 0;

        public static void SetInt(string key, int value) => Engine.prefs[key] = value;
    }

    public static class Application
    {
        public static int loadedLevel => Engine.scene;
        public static string loadedLevelName => Engine.scenes[Engine.scene];

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.next = index;

        public static void LoadLevel(string name) => LoadLevel(Array.IndexOf(Engine.scenes, name));

        public static void Quit() { Console.WriteLine("[quit] the application quits"); Engine.quit = true; }

        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
    }

    public class AudioSource : Behaviour { }

    public class Collider : Component { }

    public struct WheelHit
    {
        public Collider collider;
    }

    public class WheelCollider : Collider
    {
        /// <summary>What the wheel stands on, which the host's physics sets; null in the air.</summary>
        public Collider ground;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit { collider = ground };
            return ground != null;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest active collider ahead within the distance, each taken as a sphere of 0.5 around its object.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            var d = N.Vector3.Normalize(direction.n);
            var best = float.MaxValue;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                var p = c.transform.position.n - origin.n;
                var t = N.Vector3.Dot(p, d);
                if (t >= 0 && t <= maxDistance && t < best && (p - t * d).Length() <= 0.5f) { best = t; hit.collider = c; }
            }
            return hit.collider != null;
        }
    }

    public class Texture : Object { }

    public class Material
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, unlike Unity, where these give the current window size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class GUI
    {
        /// <summary>Kept with the labels of this frame, for the host to print.</summary>
        public static void Label(Rect position, string text) => Engine.labels.Add(text);
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Stand-in for Unity Ads: prints the ad it would show.</summary>
    public static class Advertisement
    {
        public static void Show(string placement) => Console.WriteLine("[ad] " + placement);
    }
}
