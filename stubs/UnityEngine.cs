// Stand-in for the Unity engine, not the engine: only the members that the scripts and the example
// call. Engine runs the frames that the Unity player would run; the device and the operating system
// print what they are asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }

    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static List<GameObject> Objects = new List<GameObject>();
        public static string Scene;
        public static bool Quit;
        internal static float frameSeconds, clock;
        internal static KeyCode key;
        internal static readonly List<(float due, MonoBehaviour behaviour, string method)> invokes = new List<(float, MonoBehaviour, string)>();

        /// <summary>One frame as Unity runs it: Start, FixedUpdate while time runs, Update, then the due Invokes.</summary>
        public static void Frame(float seconds, KeyCode pressed = KeyCode.None)
        {
            frameSeconds = seconds;
            key = pressed;
            var behaviours = Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(Live).Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            // FixedUpdate runs exactly once per frame while time runs, whereas Unity runs it on a
            // fixed timestep, zero or more times per frame.
            if (Time.timeScale > 0)
                foreach (var b in behaviours.Where(b => b.started && Live(b))) b.Call("FixedUpdate");
            foreach (var b in behaviours.Where(b => b.started && Live(b))) b.Call("Update");
            clock += Time.deltaTime;
            foreach (var i in invokes.Where(i => i.due <= clock).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(i);
                if (Objects.Contains(i.behaviour.gameObject)) i.behaviour.Call(i.method);
            }
            key = KeyCode.None;
        }

        static bool Live(MonoBehaviour b) => Objects.Contains(b.gameObject) && b.gameObject.activeInHierarchy;
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy gets only name, tag and position, with no components of the original,
            // unlike Unity, which clones the object with its components and children.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes; unlike Unity, no OnEnable or OnDisable is called.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here, unlike Unity's AddComponent on an active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method, private or not, on every behaviour of this object.</summary>
        public void SendMessage(string method, object value = null)
        {
            // A message that no behaviour has a method for is dropped without a word, where
            // Unity's SendMessage by default logs an error.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.clock + time, this, methodName));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == methodName);

        internal void Call(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 v) => v * -1;
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public float mass = 1;
        /// <summary>The sums of all that was added, for the example to read.</summary>
        public Vector3 force, torque;
        public void AddForce(Vector3 f) => force += f;
        public void AddForce(float x, float y, float z) => force += new Vector3(x, y, z);
        public void AddTorque(Vector3 t) => torque += t;
    }

    public class Material : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class MeshRenderer : Component
    {
        public Material[] materials;
    }

    /// <summary>Animation is not played here.</summary>
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
    }

    public static class Physics
    {
        /// <summary>
        /// Measures to each object's position, not to its collider's shape as Unity does.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Engine.Objects
            .Where(o => o.activeInHierarchy && o.GetComponent<Collider>() != null && Distance(o.transform.position, position) <= radius)
            .Select(o => o.GetComponent<Collider>()).ToArray();

        static double Distance(Vector3 a, Vector3 b) => Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => Engine.frameSeconds * timeScale;
    }

    public static class Input
    {
        public static Vector3 acceleration;
        public static bool GetKeyDown(KeyCode key) => key == Engine.key;
    }

    /// <summary>Kept in a file in the working folder, so that progress lasts from one run to the next.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => Prefs.GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            // The whole file is rewritten on each SetInt, while Unity holds changes until
            // PlayerPrefs.Save or quit.
            File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(FileName);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (!AudioListener.pause) Console.WriteLine("sound: " + clip.name);
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("vibrate");
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("open: " + url);

        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.Quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active;
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The loaded scene's objects go, with their pending Invokes; the named scene is built and gets Awake.</summary>
        public static void LoadScene(string name)
        {
            // The scene changes within this call, while Unity completes a LoadScene only in the
            // next frame.
            Engine.Objects = new List<GameObject>();
            Engine.invokes.Clear();
            Engine.Scene = name;
            Engine.Scenes[name]();
            foreach (var o in Engine.Objects.ToList()) o.SendMessage("Awake");
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;
        public Image image => GetComponent<Image>();
        public bool IsInteractable() => interactable;
    }
}
