// Stand-in for the Unity engine, the host of the game's scripts: objects and components, the
// transform tree, cloning, the frame loop with its triggers and coroutines, and the host services
// (Screen, Time, Input, Debug, Application, PlayerPrefs, Resources). Only what the scripts and the
// host example use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>
        /// Clones the whole GameObject of original under parent; references inside the clone point at
        /// the clone's own parts.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            MapClones(source, clones);
            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                for (Type type = pair.Key.GetType(); type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every field is copied, private and non-serialized ones too. Arrays and
                        // any other object that is neither an engine object nor a generic list
                        // stay shared with the original. Unity copies only serialized fields and
                        // gives the clone its own serialized arrays.
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), clones));
                    }
                }
                if (pair.Value is GameObject go)
                {
                    GameObject.all.Add(go);
                }
            }
            GameObject clone = (GameObject)clones[source];
            clone.name = source.name + "(Clone)";
            clone.transform.parentTra = null;
            clone.transform.SetParent(parent, false);
            foreach (MonoBehaviour behaviour in clones.Values.OfType<MonoBehaviour>())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    PlayerLoop.Awake(behaviour);
                }
            }
            return (T)clones[original];
        }

        static void MapClones(GameObject go, Dictionary<Object, Object> clones)
        {
            clones[go] = (Object)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
            foreach (Component component in go.components)
            {
                clones[component] = (Object)RuntimeHelpers.GetUninitializedObject(component.GetType());
            }
            foreach (Transform child in go.transform.children)
            {
                MapClones(child.gameObject, clones);
            }
        }

        static object Remap(object value, Dictionary<Object, Object> clones)
        {
            if (value is Object o && clones.TryGetValue(o, out Object clone))
            {
                return clone;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, clones));
                }
                return copy;
            }
            if (value is Events.UnityEvent e)
            {
                return new Events.UnityEvent { target = (Object)Remap(e.target, clones), methodName = e.methodName };
            }
            return value;
        }

        /// <summary>
        /// Destroys a GameObject at the end of the frame, or t seconds of game time later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a GameObject can be passed here and a component throws InvalidCastException,
            // whereas Unity's Destroy also removes a single component.
            PlayerLoop.destroys.Add(((GameObject)obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            PlayerLoop.DestroyNow((GameObject)obj);
        }

        /// <summary>
        /// The components of type T on objects active in the hierarchy, in the order their objects were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        /// <summary>
        /// Any string can be set as a tag here; Unity throws for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes and no Awake runs now; the next frame wakes the object's
            // scripts. Unity wakes them as soon as an object first becomes active, and also sends
            // OnEnable and OnDisable.
            activeSelf = value;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// A RectTransform added to a new object takes the place of its Transform.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                PlayerLoop.Awake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        public void SendMessage(string methodName)
        {
            // A name that no script has is silently ignored, while Unity by default logs an error
            // that the message has no receiver.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                PlayerLoop.Call(behaviour, methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>
    /// World position is the parent's plus the local one; rotation composes but does not move children.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTra;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentTra;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTra?.children.Remove(this);
            parentTra = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => parentTra == null ? localPosition : parentTra.position + localPosition;
            set => localPosition = parentTra == null ? value : value - parentTra.position;
        }

        public Quaternion rotation
        {
            get => parentTra == null ? localRotation : parentTra.rotation * localRotation;
            set => localRotation = parentTra == null ? value : Quaternion.Inverse(parentTra.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles => localRotation.eulerAngles;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine to its first yield; the frame loop steps it once a frame after that.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                PlayerLoop.coroutines.Add((this, routine));
            }
            return new Coroutine();
        }
    }

    public class Coroutine
    {
    }

    public class WaitForEndOfFrame
    {
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public class Camera : Component
    {
    }

    /// <summary>
    /// A sphere trigger: two active colliders that come within their radii send OnTriggerEnter.
    /// </summary>
    public class Collider : Component
    {
        /// <summary>
        /// Any two colliders trigger here and no OnTriggerExit is ever sent. Unity needs one of the
        /// pair to be a trigger and one to have a Rigidbody, and sends OnTriggerExit when they
        /// part.
        /// </summary>
        public float radius = 0.5f;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    /// <summary>
    /// The frame loop; the host calls RunFrame once a frame.
    /// </summary>
    public static class PlayerLoop
    {
        static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();

        public static void RunFrame()
        {
            Each(Awake);
            Each(b =>
            {
                if (awoken.Contains(b) && started.Add(b))
                {
                    Call(b, "Start");
                }
            });
            Each(b => Call(b, "FixedUpdate"));
            CheckTriggers();
            Each(b => Call(b, "Update"));
            foreach (var coroutine in coroutines.ToList())
            {
                // The value a routine yields is ignored, so every yield, WaitForEndOfFrame
                // included, waits exactly one frame. Unity resumes WaitForEndOfFrame later in the
                // same frame and honours other wait objects.
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy || !coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
            foreach (var destroy in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(destroy);
                DestroyNow(destroy.target);
            }
            Time.time += Time.deltaTime;
        }

        static void Each(Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    action(behaviour);
                }
            }
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (awoken.Add(behaviour))
            {
                Call(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Calls a method by name, private ones too, as Unity finds its messages.
        /// </summary>
        internal static void Call(object target, string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void CheckTriggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius)
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Call(m, "OnTriggerEnter", b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Call(m, "OnTriggerEnter", a));
                    }
                }
            }
        }

        /// <summary>
        /// A destroyed GameObject takes its children along and leaves its parent.
        /// </summary>
        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            go.transform.parentTra?.children.Remove(go.transform);
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            GameObject.all.Remove(go);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This is fixed at 0.02 seconds, and time moves only when RunFrame ends; in Unity
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static int sleepTimeout;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Input
    {
        /// <summary>
        /// Set by the host as the pointer moves.
        /// </summary>
        public static Vector3 mousePosition;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English,
    }

    public static class Application
    {
        /// <summary>
        /// Only Chinese or English is reported here, while Unity reports the device's own language,
        /// such as French.
        /// </summary>
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
    }

    /// <summary>
    /// Int and float keys kept in the file PlayerPrefs.txt in the current folder: Save writes it, the
    /// first read loads it.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    foreach (string line in File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0])
                    {
                        string[] words = line.Split('\t');
                        values[words[0]] = words[1] == "f" ? (object)float.Parse(words[2], CultureInfo.InvariantCulture) : int.Parse(words[2]);
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out object value) && value is int i ? i : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out object value) && value is float f ? f : 0f;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => values = new Dictionary<string, object>();

        public static void Save()
        {
            // Nothing reaches the file unless Save is called, and DeleteAll clears only memory
            // until then. Unity also writes the preferences when the application quits.
            File.WriteAllLines(FileName, Values.Select(p => p.Key + (p.Value is float f ? "\tf\t" + f.ToString(CultureInfo.InvariantCulture) : "\ti\t" + p.Value)));
        }
    }

    /// <summary>
    /// Loads what the host registered under a path (prefabs), else a TextAsset from the Resources
    /// folder beside the program.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static void Register(string path, Object obj)
        {
            registered[path] = obj;
        }

        public static Object Load(string path)
        {
            if (registered.TryGetValue(path, out Object obj))
            {
                return obj;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object obj = Load(path);
            return obj as T ?? (obj as GameObject)?.GetComponent<T>();
        }
    }
}
