// Stand-in for the Unity player loop: the host builds a scene, loads it and steps frames.
// Awake/OnEnable, Start, FixedUpdate with the physics step, Update, coroutines, Invoke,
// the animators' events and the pending Destroys run in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour owner; public string method; public double due;
            public Pending(MonoBehaviour owner, string method, double due) { this.owner = owner; this.method = method; this.due = due; }
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool loaded;
        static double fixedTime;
        internal static int frame;

        /// <summary>The fixed step the host runs frames at.</summary>
        public const float Step = 0.02f;

        /// <summary>Every exception a script threw; the engine logs it and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Clears the scene and the engine's state, ready for a new scene.</summary>
        public static void Reset()
        {
            roots.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); Errors.Clear(); Debug.Messages.Clear();
            Physics2D.overlaps.Clear();
            loaded = false; fixedTime = 0; frame = 0;
            Time.Reset();
            Input.Reset();
        }

        /// <summary>Loads the built scene: every script wakes before any Start.</summary>
        public static void Load(string sceneName)
        {
            SceneManagement.SceneManager.activeScene = new SceneManagement.Scene(sceneName);
            loaded = true;
            foreach (var go in roots.ToList()) Refresh(go);
        }

        /// <summary>An object by its path from a root, inactive ones too, for the host.</summary>
        public static GameObject Locate(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            var root = roots.FirstOrDefault(r => r.name == parts[0]);
            if (root == null || parts.Length == 1) return root;
            var t = root.transform.Find(parts[1]);
            return t != null ? t.gameObject : null;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += Step) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.Advance(Step);
            foreach (var b in Active()) if (!b.started && b.enableCalled) { b.started = true; Call(b, "Start"); }
            double fixedDelta = Time.fixedDeltaTime;
            while (fixedTime + fixedDelta <= Time.timeD + 1e-6)
            {
                fixedTime += fixedDelta;
                float delta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Active()) if (b.started) Call(b, "FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = delta;
            }
            // No LateUpdate is called in this frame loop, unlike Unity, which calls LateUpdate on
            // every enabled script after Update each frame.
            foreach (var b in Active()) if (b.started) Call(b, "Update");
            foreach (var p in invokes.Where(p => p.due <= Time.timeD + 1e-6).ToList())
            {
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method);
            }
            foreach (var c in coroutines.ToList())
                if (!c.done && c.owner && c.owner.gameObject.activeInHierarchy && frame > c.waitFrame && Time.timeD >= c.waitUntil - 1e-6)
                    Resume(c);
            coroutines.RemoveAll(c => c.done || !c.owner);
            foreach (var a in SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Animator>()).ToList())
                if (a.enabled && a.gameObject.activeInHierarchy) a.Advance(Time.deltaTime);
            Input.EndFrame();
            DestroyPending();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            var all = new List<GameObject>();
            foreach (var root in roots.ToList()) Walk(root.transform, all);
            return all;
        }

        static void Walk(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (var c in t.children.ToList()) Walk(c, all);
        }

        static List<MonoBehaviour> Active()
        {
            return SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        /// <summary>Brings the scripts of an object and its children in line with their activity.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!loaded || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.destroyed || b.gameObject != go) continue;
                var mb = b as MonoBehaviour;
                if (active && !b.awoken) { b.awoken = true; if (mb != null) Call(mb, "Awake"); }
                if (!go.activeInHierarchy) active = false;
                if (active && b.enabled && !b.enableCalled)
                {
                    b.enableCalled = true;
                    if (mb != null) Call(mb, "OnEnable");
                }
                else if ((!active || !b.enabled) && b.enableCalled)
                {
                    b.enableCalled = false;
                    if (mb != null)
                    {
                        if (!active) StopCoroutines(mb);
                        Call(mb, "OnDisable");
                    }
                }
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        /// <summary>Calls a script's message by name, private ones too; a throw is logged.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var type = b.GetType();
            string key = type.FullName + "." + name + "/" + args.Length;
            if (!methods.TryGetValue(key, out var m))
            {
                m = null;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m == null && args.Length > 0)
                {
                    Call(b, name);
                    return;
                }
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                var converted = args.Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray();
                var result = m.Invoke(b, converted);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (c.owner == owner) c.done = true;
        }

        static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            // Any yielded value other than WaitForSeconds only waits for the next frame here,
            // unlike Unity, where yielding a Coroutine waits until that coroutine ends and
            // WaitForFixedUpdate waits for the physics step.
            var wait = c.routine.Current as WaitForSeconds;
            c.waitFrame = frame;
            c.waitUntil = Time.timeD + (wait != null ? wait.seconds : 0);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
        }

        static void DestroyPending()
        {
            while (true)
            {
                var due = destroys.FirstOrDefault(d => d.Value <= Time.timeD + 1e-6);
                if (due.Key is null) return;
                destroys.Remove(due);
                if (!due.Key) continue;
                if (due.Key is GameObject go) DestroyObject(go);
                else if (due.Key is Component c) DestroyComponent(c);
            }
        }

        static void DestroyObject(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                go.active = false;
                Refresh(go);
            }
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (mb.awoken) Call(mb, "OnDestroy");
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            else roots.Remove(go);
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.destroyed = true;
                foreach (var c in t.gameObject.components) { c.destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb); }
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                StopCoroutines(mb);
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        /// <summary>Copies an object with its children and components; references inside the copy point into it.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var clone = CopyTree(original, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            clone.transform.localPosition = position;
            clone.transform.localRotation = rotation;
            clone.name = original.name + "(Clone)";
            Refresh(clone);
            return clone;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            bool ui = original.transform is RectTransform;
            var copy = new GameObject(original.name, ui ? new[] { typeof(RectTransform) } : new Type[0]);
            roots.Remove(copy);
            if (parent == null) roots.Add(copy);
            else { copy.transform.parentTransform = parent; parent.children.Add(copy.transform); }
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.active = original.active;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (var c in original.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in original.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Copies what Unity serialises: public and [SerializeField] fields of scripts, all state of engine parts.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform) return;
            bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Behaviour) && f.FieldType == typeof(bool) && f.Name != "isEnabled") continue;
                    if (!engine && t.Assembly != typeof(Engine).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    var value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
                    // Array and list fields are copied by reference, so the clone shares them with
                    // the original, unlike Unity, whose Instantiate gives the clone its own copies
                    // of serialised arrays and lists. Public fields of any type are copied too,
                    // where Unity skips types it cannot serialise.
                    f.SetValue(to, value);
                }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int waitFrame;
        internal double waitUntil;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
