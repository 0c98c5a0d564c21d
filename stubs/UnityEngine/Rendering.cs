// Stand-in for the Unity engine (not the engine): renderers, materials, textures, cameras, GUIText
// and the legacy particle emitter. Nothing is drawn; they keep the values the game sets. Written
// from what the game calls and the engine's public documentation.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        [NonSerialized] Material instance;

        // Like the engine, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get { return instance ?? (instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial)); }
            set { instance = value; }
        }

        // The bounds of a unit cube placed by the transform.
        public Bounds bounds
        {
            get
            {
                Box b = new Box(transform.position, transform.rotation, transform.lossyScale);
                return new Bounds(b.center, new Vector3(b.Radius(Vector3.right), b.Radius(Vector3.up), b.Radius(Vector3.forward)) * 2f);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // Pixels are kept row by row from the bottom left, as the engine orders them.
    public class Texture2D : Texture
    {
        [NonSerialized] Color[] pixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public Color32[] GetPixels32() { return Array.ConvertAll(pixels, c => (Color32)c); }
        public void SetPixels32(Color32[] colors) { pixels = Array.ConvertAll(colors, c => (Color)c); }
        public void Apply() { }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get { return Host.Active<Camera>().Find(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }

    // Placed in viewport coordinates by its transform's x and y.
    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
        public Material material { get; set; } = new Material();
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
        public Color color { get { return material.color; } set { material.color = value; } }
    }

    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;
        public bool emit { get; set; } = true;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
        public Vector3 worldVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
    }

    public class Font : Object
    {
    }
}
