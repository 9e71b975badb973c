// Stand-in for the Unity engine: the world and its frame loop. Engine is not a Unity class: it is how the
// host program (the example, the tests) does the engine's part: levels, assets, keys and frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// 12: Wrong type: a message declared as IEnumerator, such as a coroutine Start, throws here
    /// when bound to Action, unlike Unity, which runs it as a coroutine.
    /// </summary>
    public static class Engine
    {
        // The host's builder for each level name, called by Application.LoadLevel.
        public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
        public static bool HasQuit { get; private set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        internal static float time;
        internal static string levelToLoad;
        internal static bool quitAsked;

        // An object outside the scene (a prefab, an item, a skill): never updated, never found.
        public static GameObject Asset(string name) => new GameObject(name, true);

        // Empties the world and reads the PlayerPrefs file again: a new run of the game.
        public static void Reset(string prefsFile)
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear(); held.Clear(); pressed.Clear();
            time = 0; Time.frameCount = 0; Time.timeScale = 1f; Time.deltaTime = 0;
            levelToLoad = null; quitAsked = false; HasQuit = false;
            Application.loadedLevelName = null;
            PlayerPrefs.Load(prefsFile);
        }

        // The key is down from the next frame until released, pressed on that frame only.
        public static void Press(KeyCode key)
        {
            held.Add(key);
            pressed.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        public static void Frame(float seconds)
        {
            if (HasQuit) return;
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            List<MonoBehaviour> running = behaviours.FindAll(b => b.gameObject.activeInHierarchy);
            foreach (MonoBehaviour b in running)
                if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in running)
                if (b.gameObject.activeInHierarchy) Send(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (time >= co.resumeAt && !co.Step()) coroutines.Remove(co);
            }
            pressed.Clear();
            EndFrame();
        }

        static void EndFrame()
        {
            foreach (Object o in toDestroy.ToArray()) Remove((GameObject)o);
            toDestroy.Clear();
            if (levelToLoad != null)
            {
                string level = levelToLoad;
                levelToLoad = null;
                foreach (GameObject go in objects.ToArray())
                    if (!go.Root.kept) Remove(go);
                Application.loadedLevelName = level;
                Levels[level]();
            }
            if (quitAsked)
            {
                foreach (MonoBehaviour b in behaviours.ToArray()) Send(b, "OnApplicationQuit");
                PlayerPrefs.Save();
                HasQuit = true;
            }
        }

        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            behaviours.RemoveAll(b => b.gameObject == null);
            coroutines.RemoveAll(co => co.owner.gameObject == null);
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Calls the message by name, public or private, as the engine does.
        internal static void Send(MonoBehaviour b, string message)
        {
            if (message == "Awake") b.awoken = true;
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[(type, message)] = m;
            }
            m?.CreateDelegate<Action>(b)();
        }
    }
}
