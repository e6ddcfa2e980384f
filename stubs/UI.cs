// Plain stand-in for the Unity engine (headless): renderers, camera, canvas and UI widgets as plain data.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
    }

    // Screen and world coordinates are the same here.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var c in Engine.comps)
                    if (c is Camera cam && !cam.destroyed && cam.isActiveAndEnabled) { if (cam.CompareTag("MainCamera")) return cam; any ??= cam; }
                return any;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.Tilemaps
{
    public class TilemapRenderer : Renderer { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        public bool wholeNumbers;
        float m_Value;
        public float value
        {
            get => m_Value;
            set { float v = Mathf.Clamp(value, minValue, maxValue); m_Value = wholeNumbers ? Mathf.Round(v) : v; }
        }
    }

    public class Toggle : Selectable
    {
        // A property, as the engine's: its setter is what the control runs.
        public bool isOn { get; set; }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36;
    }
}

namespace UnityEngine.EventSystems
{
    // Only imported by the game.
    internal static class Imported { }
}

namespace UnityEngine.Events
{
    // Only imported by the game.
    internal static class Imported { }
}

namespace UnityEngine.Serialization
{
    // Only imported by the game.
    internal static class Imported { }
}

namespace DarkTonic.MasterAudio
{
    // Only imported by the game.
    internal static class Imported { }
}
