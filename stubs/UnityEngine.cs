// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): a plain object tree and
// the frame loop as Unity runs it, with only the members that the scripts, the example and the tests
// call. Engine is the host's side: it registers scene builders and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component component ? component.gameObject.objectName : objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        public static GameObject Instantiate(GameObject original)
        {
            // The copy keeps the original's name, unlike Unity, which adds (Clone) to it.
            GameObject copy = original.Copy(null);
            Engine.Refresh();
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Components(true).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Components(true).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.roots.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh();
        }

        /// <summary>
        /// Awake and OnEnable wait here for the next Refresh (a SetActive, an Instantiate or a
        /// frame), while Unity runs them inside AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Depth first, this object before its children.</summary>
        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too, unlike Unity, whose call without includeInactive
            // skips them.
            T found = GetComponent<T>();
            return found != null ? found : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public static GameObject Find(string name)
        {
            return Engine.All().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.active = active;
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Skip(1))
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// A plain field: a child's position does not follow its parent here, unlike Unity's world
        /// position.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform == null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
                parentTransform = value;
                if (value == null) Engine.roots.Add(gameObject); else value.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: switching it on waits for the next Refresh to send OnEnable, while Unity
        /// sends OnEnable at once.
        /// </summary>
        public bool enabled = true;
        internal bool awake, started, on;

        internal override Component Clone()
        {
            Behaviour clone = (Behaviour)base.Clone();
            clone.awake = clone.started = clone.on = false;
            return clone;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(new Engine.Routine { owner = this, body = routine });
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Routine { owner = this, method = methodName, resume = Time.time + time });
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>The host's side: scene builders by name, frames, keys, and a clean slate for tests.</summary>
    public static class Engine
    {
        public class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string method;
            public float resume;
        }

        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool quit;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Routine> invokes = new List<Routine>();
        internal static string activeScene, pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;

        public static IEnumerable<GameObject> All()
        {
            return roots.ToList().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject o)
        {
            return new[] { o }.Concat(o.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        public static IEnumerable<Component> Components(bool activeOnly)
        {
            return All().Where(o => !activeOnly || o.activeInHierarchy).SelectMany(o => o.components).ToList();
        }

        internal static void Call(object target, string name)
        {
            if (!methods.TryGetValue((target.GetType(), name), out MethodInfo method))
            {
                method = methods[(target.GetType(), name)] = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            if (method != null)
            {
                ((Action)method.CreateDelegate(typeof(Action), target))();
            }
        }

        static bool Live(Behaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>Awake (once) and OnEnable for each behaviour that has become active and enabled.</summary>
        internal static void Refresh()
        {
            if (building)
            {
                return;
            }
            foreach (Behaviour b in Components(false).OfType<Behaviour>())
            {
                bool live = Live(b);
                if (live && !b.on)
                {
                    b.on = true;
                    if (!b.awake)
                    {
                        b.awake = true;
                        Call(b, "Awake");
                    }
                    Call(b, "OnEnable");
                }
                b.on = live;
            }
        }

        internal static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (routine.body.MoveNext())
            {
                WaitForSeconds wait = routine.body.Current as WaitForSeconds;
                // A routine that yields null gets a resume time equal to the current time. One
                // started in Start or Update therefore steps again in the same frame's routine
                // pass, while Unity resumes it in the next frame.
                routine.resume = Time.time + (wait == null ? 0 : wait.seconds);
                routines.Add(routine);
            }
        }

        public static void Press(KeyCode key)
        {
            Input.down.Add(key);
        }

        /// <summary>One frame of the given length: Start, Update, coroutines, Invoke, then a scene load.</summary>
        public static void Frame(float length)
        {
            Refresh();
            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Behaviour> live = Components(true).OfType<Behaviour>().Where(Live).ToList();
            foreach (Behaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in live.Where(Live))
            {
                Call(b, "Update");
            }
            // A routine whose object is inactive waits and resumes once the object is active
            // again, while Unity stops an object's coroutines when it is deactivated.
            foreach (Routine r in routines.ToList().Where(r => r.resume <= Time.time && r.owner.gameObject.activeInHierarchy))
            {
                Step(r);
            }
            foreach (Routine r in invokes.ToList().Where(r => r.resume <= Time.time))
            {
                invokes.Remove(r);
                Call(r.owner, r.method);
            }
            Input.down.Clear();
            if (pendingScene != null)
            {
                Load();
            }
        }

        static void Load()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (Component c in Components(false))
            {
                c.destroyed = c.gameObject.destroyed = true;
            }
            roots.Clear();
            routines.Clear();
            invokes.Clear();
            activeScene = scene;
            building = true;
            Scenes[scene]();
            building = false;
            Console.WriteLine("[scene] " + scene + " loaded");
            Refresh();
        }

        /// <summary>Clears the scene, time, keys and saved preferences.</summary>
        public static void Reset()
        {
            roots.Clear();
            routines.Clear();
            invokes.Clear();
            activeScene = pendingScene = null;
            Time.time = 0;
            Time.timeScale = 1;
            quit = false;
            Input.down.Clear();
            PlayerPrefs.DeleteAll();
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float Repeat(float t, float length) { return t - Floor(t / length) * length; }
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

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Vector4 operator *(Vector4 v, float d)
        {
            return new Vector4(v.x * d, v.y * d, v.z * d, v.w * d);
        }

        public override string ToString()
        {
            return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ", " + w.ToString("0.00") + ")";
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color black = new Color { a = 1 };
    }

    /// <summary>Kept in a plain file, one "kind:key TAB value" a line, written at each change.</summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                return values ?? (values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>());
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Writes the file on every set, while Unity writes preferences on PlayerPrefs.Save or
            // on quit.
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue("i:" + key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue("s:" + key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set("i:" + key, value.ToString()); }
        public static void SetString(string key, string value) { Set("s:" + key, value); }

        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            File.Delete(path);
        }
    }

    public static class QualitySettings
    {
        public static readonly string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level;

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
            Console.WriteLine("[quality] " + names[index]);
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Application
    {
        /// <summary>Sends OnApplicationQuit to the active behaviours; the host ends when it sees quit.</summary>
        public static void Quit()
        {
            foreach (Component c in Engine.Components(true))
            {
                Engine.Call(c, "OnApplicationQuit");
            }
            Console.WriteLine("[app] quit");
            // Only prints and sets the flag, so frames still run if the host keeps calling them,
            // while Unity's player closes.
            Engine.quit = true;
        }
    }

    public class AudioClip : Object { }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public AudioClip clip;

        public void Play() { }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Vector4 GetVector(string name) { return vectors.GetValueOrDefault(name); }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public float GetFloat(string name) { return floats.GetValueOrDefault(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, through the builder registered under that name.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        /// <summary>
        /// Behaves the same as LoadScene and returns nothing, unlike Unity's LoadSceneAsync, which
        /// returns an AsyncOperation and loads over several frames.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) { Engine.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
