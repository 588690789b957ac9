// Stand-in for the Unity engine: the frame loop, keys, time, screen, logging, URLs and resources.
// Engine is the engine's own part, called only by the Player and the tests: it builds assets
// off-scene, registers them for Resources.Load, presses and releases keys and runs one frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_scene = new List<GameObject>();
        static readonly List<GameObject> s_destroy = new List<GameObject>();
        internal static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();

        // An asset is off-scene: AddComponent on it runs no Awake, and it gets no Update.
        public static GameObject NewAsset(string name) { return new GameObject(name, false); }

        public static void Register(string path, Object asset) { s_resources[path] = asset; }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.s_held.Add(key);
            else Input.s_held.Remove(key);
        }

        // Start and Update, then OnGUI, then the destruction asked for during the frame.
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.s_down = new HashSet<KeyCode>(Input.s_held.Except(Input.s_last));
            Input.s_up = new HashSet<KeyCode>(Input.s_last.Except(Input.s_held));
            MonoBehaviour[] behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.m_bStarted && IsRunning(b)))
            {
                b.m_bStarted = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(IsRunning)) b.Send("Update");
            foreach (MonoBehaviour b in behaviours.Where(b => b.m_bStarted && IsRunning(b))) b.Send("OnGUI");
            while (s_destroy.Count > 0)
            {
                GameObject[] destroy = s_destroy.ToArray();
                s_destroy.Clear();
                foreach (GameObject go in destroy) DestroyTree(go, true);
            }
            Input.s_last = new HashSet<KeyCode>(Input.s_held);
        }

        // Clears the scene, resources, keys and time, so a new scene starts as the first did.
        public static void Reset()
        {
            foreach (GameObject go in s_scene.Where(go => go.transform.parent is null).ToArray()) DestroyTree(go, true);
            s_scene.Clear();
            s_destroy.Clear();
            s_resources.Clear();
            Input.s_held.Clear();
            Input.s_last.Clear();
            Input.s_down.Clear();
            Input.s_up.Clear();
            Time.time = 0f;
            Random.s_random = new System.Random(0);
        }

        internal static void Enter(GameObject go)
        {
            go.m_bInScene = true;
            s_scene.Add(go);
        }

        internal static void Destroy(GameObject go) { s_destroy.Add(go); }

        static MonoBehaviour[] Behaviours()
        {
            return s_scene.SelectMany(go => go.m_components.OfType<MonoBehaviour>()).ToArray();
        }

        static bool IsRunning(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

        static void DestroyTree(GameObject go, bool bDetach)
        {
            if (go.m_bDestroyed) return;
            if (go.activeInHierarchy)
            {
                foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().Where(b => b.enabled)) b.Send("OnDisable");
            }
            foreach (Transform child in go.transform) DestroyTree(child.gameObject, false);
            go.m_bDestroyed = true;
            s_scene.Remove(go);
            if (bDetach) go.transform.SetParentLocal(null);
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist here, numbered from zero in this order, unlike Unity's KeyCode,
        /// which names every key and gives each its own fixed value.
        /// </summary>
        Return, KeypadEnter, Space, UpArrow, DownArrow, LeftArrow, RightArrow, Q, E, W, S, A, D, Mouse0,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> s_last = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> s_up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Each frame lasts exactly one sixtieth of a second in this stub, whereas Unity's
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 960 by 640 here; Unity reports the size of the actual window or display.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
    }

    public static class Application
    {
        // No browser opens: the URL is written as a line.
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Engine.s_resources.TryGetValue(path, out Object asset);
            return asset;
        }
    }
}
