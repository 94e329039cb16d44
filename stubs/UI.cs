// Stand-in for UnityEngine.UI: the controls hold their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition = new Vector2(0, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    // Stand-in for Unity's scene manager: the active scene is the one the host loaded.
    public struct Scene
    {
        public string name { get; private set; }
        public Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;
        public static Scene GetActiveScene() { return activeScene; }
    }
}
