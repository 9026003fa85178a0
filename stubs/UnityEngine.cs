// Stand-in for the Unity engine: the types the scripts use, a plain scene, and Engine.Frame, the
// engine's frame loop, for the console host and the tests. PlayerPrefs last in a JSON file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public enum KeyCode { None, H }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static KeyCode released;
        public static bool GetKeyUp(KeyCode key) => key == released;
    }

    public static class PlayerPrefs
    {
        static string FilePath => Application.dataPath + "/PlayerPrefs.json";
        static Dictionary<string, int> Read() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => Read().GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(prefs));
        }
        public static void DeleteAll() => File.Delete(FilePath);
    }

    public static class Application
    {
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/');
        public static string productName = "Pool";
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            // Builds a fresh object by name through Resources.Load instead of cloning the original
            // as Unity does, so changes made to the original are not copied.
            var copy = Resources.Load<GameObject>(original.name);
            Engine.Roots.Add(copy);
            return copy;
        }

        /// <summary>
        /// Tears the object down at once, sending OnDestroy immediately; Unity defers destruction
        /// to the end of the frame.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            gameObject.transform.SetParent(null);
            Engine.Roots.Remove(gameObject);
            foreach (var component in gameObject.components.ToArray()) component.Send("OnDestroy");
            foreach (var child in gameObject.transform.children.ToArray()) Destroy(child.gameObject);
        }
    }

    public class Texture : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Roots.Add(this);
        }

        /// <summary>
        /// Only flips the flag here; Unity also sends OnDisable and OnEnable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            component.Send("Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal void Send(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this); else Engine.Roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this); else Engine.Roots.Add(gameObject);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            // These coroutines are not tied to their MonoBehaviour, so destroying or deactivating
            // the object does not stop them, unlike in Unity.
            Engine.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => Engine.Coroutines.Remove(coroutine);
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float wakeTime;

        internal void Step()
        {
            if (routine.MoveNext()) wakeTime = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            else Engine.Coroutines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AndroidJavaObject
    {
        readonly Type type;
        /// <summary>
        /// Resolves the name to a loaded .NET type, and CallStatic invokes its static method
        /// instead of a Java class's.
        /// </summary>
        public AndroidJavaObject(string className) => type = Engine.FindType(className) ?? throw new TypeLoadException(className);
        public void CallStatic(string method, params object[] args) => type.GetMethod(method).Invoke(null, args);
        public T CallStatic<T>(string method, params object[] args) => (T)type.GetMethod(method).Invoke(null, args);
    }

    // Art is a blank texture of the asked name. A prefab is built from the MonoBehaviour class of its
    // name, each widget field on a blank child, with Resources/<name>.json applied when present.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Any path gives a blank texture here; Unity gives null when no asset exists at that
            // path.
            if (typeof(T) == typeof(Texture)) return (T)(Object)new Texture { name = path };
            var type = Engine.FindType(path);
            if (type == null || !type.IsSubclassOf(typeof(MonoBehaviour))) return null;
            var prefab = new GameObject(path);
            Engine.Roots.Remove(prefab);
            var behaviour = prefab.AddComponent(type);
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.FieldType != typeof(GameObject) && !field.FieldType.IsSubclassOf(typeof(Component))) continue;
                var child = new GameObject(field.Name);
                child.transform.SetParent(prefab.transform);
                field.SetValue(behaviour, field.FieldType == typeof(GameObject) ? child
                    : field.FieldType == typeof(Transform) ? child.transform : child.AddComponent(field.FieldType));
            }
            var json = Application.dataPath + "/Resources/" + path + ".json";
            if (File.Exists(json)) JsonConvert.PopulateObject(File.ReadAllText(json), behaviour);
            return (T)(Object)prefab;
        }
    }

    public static class Engine
    {
        public static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        internal static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);

        // One frame of dt seconds, with key released in it.
        public static void Frame(float dt, KeyCode key = KeyCode.None)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Input.released = key;
            foreach (var root in Roots.ToArray()) Run(root);
            foreach (var coroutine in Coroutines.ToArray())
                if (Time.time >= coroutine.wakeTime) coroutine.Step();
            Input.released = KeyCode.None;
        }

        static void Run(GameObject gameObject)
        {
            if (!gameObject.activeSelf) return;
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray())
            {
                if (!behaviour.started) behaviour.Send("Start");
                behaviour.started = true;
                behaviour.Send("Update");
            }
            foreach (var child in gameObject.transform.children.ToArray()) Run(child.gameObject);
        }

        public static void Quit()
        {
            foreach (var root in Roots.ToArray()) Object.Destroy(root);
            Coroutines.Clear();
        }
    }
}
