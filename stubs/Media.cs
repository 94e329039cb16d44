// Stand-in for Unity's renderers, camera, canvas, audio and Animator. Nothing is drawn or
// heard: each part holds its values. The Animator has no clips: the host attaches events to a
// state (seconds, method, argument) that are sent as the state's clock passes them, as a clip's
// events would be.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public bool HasProperty(string name) { return colors.ContainsKey(name); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors[name]; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        Material own;

        /// <summary>Reading it gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (own == null) own = new Material { colors = new Dictionary<string, Color>(sharedMaterial.colors) };
                return own;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Vector2 size = Vector2.one;
        public Bounds bounds
        {
            get { var s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0)); }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main { get { var go = GameObject.FindWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public class Event
        {
            public float time; public string method; public object argument;
        }

        /// <summary>The host's stand-in for clips: the events of each state.</summary>
        public Dictionary<string, List<Event>> states = new Dictionary<string, List<Event>>();
        /// <summary>The state that plays when the animator first runs.</summary>
        public string entryState;
        public float speed = 1;
        [System.NonSerialized] string current;
        [System.NonSerialized] float clock;
        [System.NonSerialized] int plays;
        [System.NonSerialized] Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void AddEvent(string stateName, float seconds, string method, object argument = null)
        {
            if (!states.TryGetValue(stateName, out var list)) states[stateName] = list = new List<Event>();
            list.Add(new Event { time = seconds, method = method, argument = argument });
        }

        public void Play(string stateName) { Play(stateName, -1, 0); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            current = stateName;
            float length = states.TryGetValue(stateName, out var list) && list.Count > 0 ? list.Max(e => e.time) : 0;
            clock = normalizedTime * length - 1e-6f;
            plays++;
        }

        /// <summary>Also plays the state that the parameter and value name, where the host declared one.</summary>
        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
            if (states.ContainsKey(name + value)) Play(name + value);
        }

        public void SetFloat(string name, float value) { parameters[name] = value; }

        internal void Advance(float deltaTime)
        {
            if (current == null && entryState != null) Play(entryState);
            if (current == null || !states.TryGetValue(current, out var list)) return;
            float from = clock;
            clock += deltaTime * speed;
            int playing = plays;
            foreach (var e in list.Where(e => e.time > from && e.time <= clock).OrderBy(e => e.time).ToList())
            {
                if (plays != playing || !enabled || !gameObject.activeInHierarchy) return;
                gameObject.SendMessage(e.method, e.argument);
            }
        }
    }
}
