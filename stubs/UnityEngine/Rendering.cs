// Stand-in for the Unity engine's rendering, animation and UI: no renderer is rebuilt; these hold
// what the scripts set and read, and Gizmos prints what it would draw.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera, while this one does not check
        /// that the camera is enabled.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // A plain orthographic mapping: an 800x600 screen shows 20x15 world units around the camera.
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position + new Vector3((position.x - 400) / 40, (position.y - 300) / 40, 0), Vector3.forward);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public void Release()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) => Draw("Cube", center, size);
        public static void DrawWireCube(Vector3 center, Vector3 size) => Draw("WireCube", center, size);
        public static void DrawSphere(Vector3 center, float radius) => Draw("Sphere", center, radius);
        public static void DrawWireSphere(Vector3 center, float radius) => Draw("WireSphere", center, radius);
        static void Draw(string shape, Vector3 center, object size) => Debug.Log($"Gizmos.Draw{shape} {center} {size} {color}");
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field here that neither clamps to a range nor raises an event, unlike Unity's
        /// Slider.
        /// </summary>
        public float value;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    // Listeners added at run time are not copied with a clone, as in Unity.
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Dropdown : Behaviour
    {
        /// <summary>
        /// Setting value invokes no listener here, unlike Unity's Dropdown, whose value setter
        /// raises onValueChanged.
        /// </summary>
        public int value;
        public Text captionText;
        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray()) call(arg0);
        }
    }
}
