// Stand-in for the Unity engine, which can't run here: only the members the game's scripts call,
// with the engine behaviour they rely on. Engine.cs is the host's side of it (the player's).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // A prefab is built afresh by its factory, then placed, then woken.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return instantiate(original, copy => copy.transform.SetParent(parent));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return instantiate(original, copy =>
            {
                copy.transform.SetParent(parent);
                copy.transform.position = position;
            });
        }

        static T instantiate<T>(T original, Action<GameObject> place) where T : Object
        {
            GameObject prefab = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = null;
            // Changes made to the prefab at run time never reach the copy, whereas Unity clones
            // the original as it stands.
            Engine.build(() => place(copy = prefab.factory()));
            return (T)(original is Component ? copy.GetComponent(original.GetType()) : (Object)copy);
        }

        /// <summary>
        /// The object counts as destroyed, and equal to null, at once; Unity's Destroy takes effect
        /// at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj) => obj.destroy();
        public static void Destroy(Object obj, float t) => Engine.destroyLater(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? (target as Component).gameObject).persistent = true;
        }

        internal virtual void destroy() => destroyed = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> factory;
        internal bool persistent;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (live)
                Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent, unlike Unity's SetActive.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that was never defined gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(obj => obj.tag == tag && obj.activeInHierarchy).ToArray();
        }

        internal override void destroy()
        {
            if (destroyed)
                return;
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (Component component in components)
                component.destroyed = true;
            foreach (Transform child in transform.children)
                child.gameObject.destroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Inactive objects are searched too, while Unity by default skips components on inactive
        /// objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null)
                    found = child.GetComponentInChildren<T>();
            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(System.Collections.IEnumerator routine) => Engine.startCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position { get; set; }
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    /// <summary>
    /// Record equality compares exactly, while Unity's Vector3 == treats vectors within a small
    /// tolerance as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z);

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at one step, where Unity's value varies with the frame time.
        /// </summary>
        public static float deltaTime => Engine.STEP;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public enum SystemLanguage { English, Vietnamese, Unknown }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Any language other than Vietnamese or English gives Unknown here, while Unity reports
        /// many more languages.
        /// </summary>
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "vi" => SystemLanguage.Vietnamese,
            "en" => SystemLanguage.English,
            _ => SystemLanguage.Unknown
        };

        // There is no browser: the URL is kept for the player to print.
        public static void OpenURL(string url) => Engine.urls.Add(url);
        public static void Quit() => Engine.quit = true;
    }

    // Kept in a plain text file, one key=value a line: the file PLAYERPREFS_FILE names, else
    // .playerprefs in the user's home folder.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();

        static string path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");

        internal static void load()
        {
            values = File.Exists(path)
                ? File.ReadAllLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
                : new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            values[key] = value;
            // Each set rewrites the file at once, while Unity writes PlayerPrefs on Save or on
            // quitting.
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The type is ignored and a path with no prefab throws, where Unity returns null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) => Engine.prefabs[path];
        public static void UnloadUnusedAssets() { }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    // A named blank placeholder.
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            // isPlaying stays true until Stop, whereas in Unity it turns false when the clip ends.
            isPlaying = true;
            Engine.sounds.Add(clip.name);
        }

        public void Stop() => isPlaying = false;
    }

    public class Animator : Component
    {
        // Not Unity's: the values set, for the player's screen.
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetInteger(string name, int value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Text : Component
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    // A load happens at the end of the step it is asked in.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.Networking
{
    // Named by RateBoxController; nothing in it is called.
    internal class Unused { }
}
