// Stand-in for the Unity engine, not Unity: only the members that this project calls, under Unity's own names.
// It renders nothing: each GUI call is recorded as one line of text in Host.Log.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
        public float xMax => x + width;
        public float yMax => y + height;
        public bool Contains(Vector2 point) => point.x >= x && point.x < xMax && point.y >= y && point.y < yMax;
        public override string ToString() => $"({x}, {y}, {width}, {height})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color clear => new Color(0, 0, 0, 0);
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public enum FilterMode { Point }
    public enum TextureWrapMode { Repeat }
    public enum KeyCode { None, M }

    public class Object
    {
        public string name;
        internal bool m_destroyed;
        /// <summary>
        /// Only sets a flag that Host reads on its next Frame, unlike Unity, which destroys the
        /// object itself.
        /// </summary>
        public static void Destroy(Object obj) => obj.m_destroyed = true;
    }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        readonly Color[] m_pixels;
        public Texture2D(int width, int height) => (this.width, this.height, m_pixels) = (width, height, new Color[width * height]);
        public void SetPixel(int x, int y, Color color) => m_pixels[y * width + x] = color;
        public Color GetPixel(int x, int y) => m_pixels[y * width + x];
        /// <summary>
        /// An empty body: SetPixel stores pixels at once here, where Unity needs Apply to upload
        /// them.
        /// </summary>
        public void Apply() { }
    }

    public class GameObject : Object
    {
        public T AddComponent<T>() where T : MonoBehaviour
        {
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            Host.Add(component);
            return component;
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool m_started;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static bool enabled = true;

        static void Log(string call, Rect position, string rest) => Host.Log.Add($"{call} {position} {rest}");
        public static void DrawTexture(Rect position, Texture image) => Log("DrawTexture", position, $"{image.name} a={color.a}");
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend = true) =>
            Log("DrawTextureWithTexCoords", position, $"{image.name} uv {texCoords} a={color.a}");
        public static void Box(Rect position, string text) => Log("Box", position, text);
        public static void Label(Rect position, string text) => Log("Label", position, text);

        public static string TextArea(Rect position, string text)
        {
            Log("TextArea", position, text);
            return text;
        }

        /// <summary>
        /// Returns true in the frame of a click inside the rect; Unity returns true when the mouse
        /// is released over it.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Log("Button", position, enabled ? text : text + " (disabled)");
            return enabled && Host.Clicked(position);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 400 by 300 here, where Unity reports the real screen size.
        /// </summary>
        public static int width => 400;
        public static int height => 300;
    }

    public static class Input
    {
        public static Vector3 mousePosition => new Vector3(Host.Pointer.x, Screen.height - Host.Pointer.y, 0);
        public static bool GetMouseButtonUp(int button) => button == 0 && Host.Clicking;
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? Host.WheelTurn : 0;
        public static bool GetKeyDown(KeyCode key) => key == Host.Key;
    }
}
