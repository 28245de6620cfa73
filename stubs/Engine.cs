// Stand-in for the Unity engine, the host's side (not a Unity API): what the player uses to build
// scenes and prefabs, run the steps and read the sounds played and URLs opened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float STEP = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static readonly List<string> sounds = new List<string>();
        public static readonly List<string> urls = new List<string>();
        public static string activeScene { get; private set; }
        public static bool quit;
        internal static string pendingScene;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static double time;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();

        // Ends whatever runs, reads the PlayerPrefs file again and loads the first scene.
        public static void start(string scene)
        {
            foreach (GameObject obj in objects.ToArray())
                obj.destroy();
            routines.Clear();
            doomed.Clear();
            sounds.Clear();
            urls.Clear();
            keysPressed.Clear();
            quit = false;
            time = 0;
            PlayerPrefs.load();
            load(scene);
        }

        public static GameObject prefab(string name, Func<GameObject> factory)
        {
            return prefabs[name] = new GameObject(name, false) { factory = factory };
        }

        // The key counts as pressed during the next step.
        public static void press(KeyCode key) => keysPressed.Add(key);

        public static void step()
        {
            time += STEP;
            (keysDown, keysPressed) = (keysPressed, new HashSet<KeyCode>());
            foreach (MonoBehaviour script in running())
            {
                if (!script.started && script.awoken)
                {
                    script.started = true;
                    if (call(script, "Start") is IEnumerator routine)
                        startCoroutine(script, routine);
                }
            }
            // FixedUpdate runs exactly once per step here, just before Update; Unity runs it on
            // its own fixed timestep, which can be zero or several times in one frame.
            foreach (string method in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour script in running())
                    if (script.started)
                        call(script, method);
            foreach (var routine in routines.ToArray())
            {
                routines.Remove(routine);
                if (routine.wake > time)
                    routines.Add(routine);
                else if (routine.owner != null)
                    startCoroutine(routine.owner, routine.routine);
            }
            foreach (var item in doomed.Where(item => item.at <= time).ToArray())
            {
                doomed.Remove(item);
                // No OnDestroy message is sent for objects destroyed here or on a scene load,
                // unlike Unity.
                item.obj.destroy();
            }
            keysDown.Clear();
            if (pendingScene != null)
                load(pendingScene);
        }

        // Runs the routine to its next yield: null waits a step, WaitForSeconds its time.
        internal static void startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : STEP / 2)));
        }

        internal static void destroyLater(Object obj, float t) => doomed.Add((obj, time + t));

        // Builds objects, then wakes every script that they hold, its fields already set.
        internal static void build(Action make)
        {
            int from = objects.Count;
            make();
            foreach (GameObject obj in objects.GetRange(from, objects.Count - from))
            {
                foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!script.awoken)
                    {
                        script.awoken = true;
                        call(script, "Awake");
                    }
                }
            }
        }

        // Every object goes but those kept by DontDestroyOnLoad (and what they hold).
        static void load(string scene)
        {
            pendingScene = null;
            foreach (GameObject obj in objects.ToArray())
            {
                Transform root = obj.transform;
                while (root.parent != null)
                    root = root.parent;
                if (!root.gameObject.persistent)
                    obj.destroy();
            }
            activeScene = scene;
            build(scenes[scene]);
        }

        static List<MonoBehaviour> running()
        {
            return objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
        }

        static object call(MonoBehaviour script, string method)
        {
            if (script.destroyed || !script.gameObject.activeInHierarchy)
                return null;
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
