// Stand-in for Unity's runtime services: Time, Input, Debug, Application, Screen, PlayerPrefs
// (in memory), Resources (what the host registered; a blank placeholder for missing art) and
// the inspector attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        public static float time { get { return (float)timeD; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            timeD += deltaTime;
        }

        internal static void Reset() { timeD = 0; deltaTime = 0; timeScale = 1; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        /// <summary>The host presses a key for the next frame.</summary>
        public static void Press(KeyCode key) { down.Add(key); }

        /// <summary>The host holds a key down or lets it go.</summary>
        public static void Hold(KeyCode key, bool hold)
        {
            if (hold) { if (held.Add(key)) down.Add(key); }
            else held.Remove(key);
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }

        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { down.Clear(); held.Clear(); }
    }

    public static class Debug
    {
        /// <summary>Everything logged, for the host; a message repeated in a row prints once.</summary>
        public static readonly List<string> Messages = new List<string>();
        public static Action<string> Output = Console.WriteLine;

        static void Write(string line)
        {
            if (Messages.Count == 0 || Messages[Messages.Count - 1] != line) Output(line);
            Messages.Add(line);
        }

        public static void LogError(object message) { Write("[error] " + message); }
        public static void LogException(Exception e) { Engine.Errors.Add(e); Write("[exception] " + e); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Always false in this stub, whereas Unity reports true when the game runs inside the
        /// editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        /// <summary>Set by the host.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool HasQuit { get; set; }

        /// <summary>
        /// Quit only sets HasQuit and OpenURL only records the address, where Unity closes the
        /// player and opens the address.
        /// </summary>
        public static void Quit() { HasQuit = true; }
        public static void OpenURL(string url) { OpenedURLs.Add(url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, while Unity reports the current window or display size; the
        /// camera tests compute their expected limits from these two numbers.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost with the process, unlike Unity, which
        /// writes them to persistent storage.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host registers a prefab; it leaves the scene and never wakes.</summary>
        public static void Add(string path, GameObject prefab)
        {
            Engine.roots.Remove(prefab);
            assets[path] = prefab;
        }

        public static void Clear() { assets.Clear(); }

        public static T Load<T>(string path) where T : Object
        {
            // A GameObject path that was never registered gives a new Placeholder object named
            // after the last path segment, stored under that path; Unity's Resources.Load returns
            // null for a missing path.
            if (!assets.TryGetValue(path, out var asset) && typeof(T) == typeof(GameObject))
            {
                var blank = new GameObject(path.Split('/').Last(), typeof(Placeholder));
                Add(path, blank);
                asset = blank;
            }
            return asset as T;
        }
    }

    /// <summary>An effect with no art: gone after about a second, as its animation would be.</summary>
    public class Placeholder : MonoBehaviour
    {
        void Start() { Destroy(gameObject, 1f); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
