// Stand-in for the Unity engine (UnityEngine), which is not rebuilt here: a plain replacement with
// only the members that the game's scripts and the host call, and the player loop that Unity runs:
// scenes registered by name and loaded by LoadLevel, 60 frames a second of game time, each calling
// Start once and then Update on active objects, and Invokes run after scaled time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object tests false.
        public static implicit operator bool(Object target) => target != null && !target.destroyed;

        // Only scene objects are instantiated by the scripts: the clone takes the original's place and size.
        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.transform.position = source.transform.position;
            clone.transform.localScale = source.transform.localScale;
            return clone;
        }

        public static void DontDestroyOnLoad(Object target) => PlayerLoop.Kept.Add((GameObject)target);

        public static void Destroy(Object target)
        {
            if (target is Component component) component.gameObject.components.Remove(component);
            target.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            PlayerLoop.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => PlayerLoop.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        // Null where the object has no such component, as in Unity.
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Calls the method of that name on every script of the object, whatever its access.
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) script.Call(methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => PlayerLoop.Invokes.Add((this, methodName, Time.time + time));

        internal void Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    /// <summary>
    /// What Unity does around the scripts: the scenes by name, the objects of the loaded one and those
    /// kept across loads, the frames and the pending Invokes.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> Kept = new HashSet<GameObject>();
        internal static readonly List<(MonoBehaviour script, string method, float due)> Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool quit;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void Reset()
        {
            Objects.Clear();
            Kept.Clear();
            Invokes.Clear();
            quit = false;
            Time.timeScale = 1;
            AudioListener.volume = 1;
        }

        // The objects of the old scene go, with their pending Invokes; those kept by DontDestroyOnLoad stay.
        internal static void Load(string name)
        {
            foreach (GameObject gone in Objects.Where(o => !Kept.Contains(o)))
            {
                gone.destroyed = true;
                foreach (Component component in gone.components) component.destroyed = true;
            }
            Objects.RemoveAll(o => o.destroyed);
            Invokes.RemoveAll(i => !i.script);
            scenes[name]();
        }

        public static void RunFrame()
        {
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour script in Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
            {
                if (!script || !script.enabled) continue;
                if (!script.started)
                {
                    script.started = true;
                    script.Call("Start");
                }
                script.Call("Update");
            }

            foreach (var due in Invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                if (Invokes.Remove(due) && due.script) due.script.Call(due.method);
            }
            Input.keysDown.Clear();
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x * (1 - t) + b.x * t, a.y * (1 - t) + b.y * t, a.z * (1 - t) + b.z * t);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void LoadLevel(string name)
        {
            Console.WriteLine("LoadLevel " + name);
            PlayerLoop.Load(name);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            PlayerLoop.quit = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // Set by the host for one frame.
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    // Silent: this build has no sound.
    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip) { }
        public void Pause() { }
        public void UnPause() { }
    }

    // Not drawn: this build has no renderer.
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    // Kept in a file beside the program, so they last from one run to the next.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Read() =>
            File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public static string GetString(string key) => Read().TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() => File.Delete(file);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        // An int from min up to but not including max.
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
