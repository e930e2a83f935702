// Stand-in for Unity's rendering types: textures, materials, shaders, meshes, renderers, fonts, cameras, GL/Graphics; data holders, drawing does nothing.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    static class RenderStatics
    {
#pragma warning disable CA2255
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook() => Host.Resetting += () =>
        {
            RenderTexture.active = null;
            lock (RenderTexture.sPool) RenderTexture.sPool.Clear();
            Texture2D.sBlack = null;
            UI.Text.sDefaultFont = null;
            EventSystems.EventSystem.current = null;
            GUI.skin = new GUISkin();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
        };
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBA4444 = 13, BGRA32 = 14 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    public class Texture : Object
    {
        static int sNextId;
        readonly int mId = Interlocked.Increment(ref sNextId);
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode { get; set; }
        /// <summary>
        /// Gives a per-texture counter value, not a GPU handle as Unity does.
        /// </summary>
        public IntPtr GetNativeTexturePtr() => new IntPtr(mId);
    }

    public class Texture2D : Texture
    {
        Color[] mPixels;
        internal static Texture2D sBlack;
        public TextureFormat format { get; private set; }
        public bool mipmap { get; private set; }
        public byte[] imageBytes { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            this.width = width; this.height = height; this.format = format; this.mipmap = mipmap;
        }

        public static Texture2D blackTexture => sBlack ??= Filled("black", Color.black);
        static Texture2D Filled(string name, Color c)
        {
            var t = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = name };
            for (int i = 0; i < 16; i++) t.SetPixel(i % 4, i / 4, c);
            return t;
        }

        Color[] Pixels => mPixels != null && mPixels.Length == width * height ? mPixels : (mPixels = new Color[width * height]);
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = c; }
        public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, width * height)); }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        /// <summary>
        /// Leaves the pixels as they were; Unity copies the given rectangle of the active render
        /// target into this texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }

        public bool Resize(int w, int h) { width = w; height = h; mPixels = null; return true; }

        /// <summary>
        /// Only the size is read from the PNG or JPEG header, and the pixels become blank; Unity
        /// decodes the whole image into the texture.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            if (data == null || !ImageSize(data, out int w, out int h)) return false;
            imageBytes = data; width = w; height = h; mPixels = null;
            return true;
        }

        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return true;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) { i++; continue; }
                byte m = d[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = d[i + 5] << 8 | d[i + 6];
                    w = d[i + 7] << 8 | d[i + 8];
                    return true;
                }
                i += 2 + (d[i + 2] << 8 | d[i + 3]);
            }
            return false;
        }

        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable)
        {
            var rects = new Rect[textures.Length];
            int x = padding, y = padding, row = 0, w = 0, h = 0;
            var pos = new (int x, int y)[textures.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                int tw = textures[i]?.width ?? 0, th = textures[i]?.height ?? 0;
                if (x + tw + padding > maximumAtlasSize && x > padding) { x = padding; y += row + padding; row = 0; }
                pos[i] = (x, y);
                x += tw + padding; row = Math.Max(row, th);
                w = Math.Max(w, x); h = Math.Max(h, y + row + padding);
            }
            Resize(Math.Min(w, maximumAtlasSize), Math.Min(h, maximumAtlasSize));
            for (int i = 0; i < textures.Length; i++)
                rects[i] = width == 0 || height == 0 ? new Rect() : new Rect((float)pos[i].x / width, (float)pos[i].y / height,
                    (float)(textures[i]?.width ?? 0) / width, (float)(textures[i]?.height ?? 0) / height);
            return rects;
        }
    }

    public class RenderTexture : Texture
    {
        internal static readonly List<RenderTexture> sPool = new List<RenderTexture>();
        public static RenderTexture active { get; set; }
        public int depth { get; }
        public RenderTextureFormat format { get; }
        bool mCreated;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        public bool Create() { mCreated = true; return true; }
        public bool IsCreated() => mCreated;
        public void Release() { mCreated = false; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            lock (sPool)
            {
                int i = sPool.FindIndex(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
                if (i < 0) return new RenderTexture(width, height, depthBuffer, format) { mCreated = true };
                RenderTexture rt = sPool[i];
                sPool.RemoveAt(i);
                return rt;
            }
        }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) lock (sPool) sPool.Add(temp); }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader, even for a name that exists nowhere; Unity returns null when
        /// no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> mProps = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            shader = source.shader; renderQueue = source.renderQueue; name = source.name;
            foreach (var p in source.mProps) mProps[p.Key] = p.Value;
        }

        T Get<T>(string n) => mProps.TryGetValue(n, out object v) && v is T t ? t : default;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color color { get => mProps.ContainsKey("_Color") ? GetColor("_Color") : Color.white; set => SetColor("_Color", value); }
        public void SetTexture(string n, Texture t) => mProps[n] = t;
        public Texture GetTexture(string n) => Get<Texture>(n);
        public void SetFloat(string n, float f) => mProps[n] = f;
        public float GetFloat(string n) => Get<float>(n);
        public void SetInt(string n, int i) => mProps[n] = (float)i;
        public int GetInt(string n) => (int)Get<float>(n);
        public void SetColor(string n, Color c) => mProps[n] = c;
        public Color GetColor(string n) => Get<Color>(n);
        public void SetMatrix(string n, Matrix4x4 m) => mProps[n] = m;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds();
                var b = new Bounds(vertices[0], Vector3.zero);
                foreach (Vector3 v in vertices) b.Encapsulate(v);
                return b;
            }
        }
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        internal Mesh Copy() => new Mesh { name = name + " Instance", vertices = (Vector3[])vertices.Clone(), uv = (Vector2[])uv.Clone(), triangles = (int[])triangles.Clone() };
    }

    public class MeshFilter : Component
    {
        Mesh mMesh;
        [NonSerialized] bool mOwn;
        public Mesh sharedMesh { get => mMesh; set { mMesh = value; mOwn = false; } }
        public Mesh mesh
        {
            get
            {
                if (!mOwn) { mMesh = mMesh == null ? new Mesh() : mMesh.Copy(); mOwn = true; }
                return mMesh;
            }
            set { mMesh = value; mOwn = true; }
        }
    }

    public class Renderer : Component
    {
        Material mShared;
        [NonSerialized] bool mOwn;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity's isVisible is true only while some camera renders the object; here it needs only
        /// the renderer enabled and the object active in the hierarchy.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode { get; set; } = UnityEngine.Rendering.ShadowCastingMode.On;
        public Material sharedMaterial { get => mShared ??= new Material(Shader.Find("Standard")); set { mShared = value; mOwn = false; } }
        public Material material
        {
            get { if (!mOwn) { mShared = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; mOwn = true; } return mShared; }
            set { mShared = value; mOwn = true; }
        }

        public virtual Bounds bounds
        {
            get
            {
                Matrix4x4 m = World(transform);
                MeshFilter f = GetComponent<MeshFilter>();
                Vector3[] vs = f != null && f.sharedMesh != null ? f.sharedMesh.vertices : new Vector3[0];
                if (vs.Length == 0) return new Bounds(m.MultiplyPoint3x4(Vector3.zero), Vector3.zero);
                var b = new Bounds(m.MultiplyPoint3x4(vs[0]), Vector3.zero);
                foreach (Vector3 v in vs) b.Encapsulate(m.MultiplyPoint3x4(v));
                return b;
            }
        }

        static Matrix4x4 World(Transform t) =>
            t == null ? Matrix4x4.identity : World(t.parent) * Matrix4x4.TRS(t.localPosition, t.localRotation, t.localScale);
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] mPositions = new Vector3[0];
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void SetPosition(int i, Vector3 p) => mPositions[i] = p;
        public void SetPositions(Vector3[] ps) { mPositions = (Vector3[])ps.Clone(); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public struct CharacterInfo
    {
        public int index, size, advance, glyphWidth, glyphHeight;
        public FontStyle style;
    }

    public class Font : Object
    {
        public const int DefaultSize = 14;
        public Font() { }
        public Font(string name) { this.name = name; }
        public bool dynamic => true;
        public int fontSize => DefaultSize;

        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }

        /// <summary>
        /// Always returns true with made-up widths; Unity returns false for a character not yet
        /// requested into the font texture.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            if (size <= 0) size = DefaultSize;
            bool wide = ch >= 0x1100 && !(ch >= 0xD800 && ch <= 0xDFFF);
            float em = ch == ' ' ? 0.3f : wide ? 1f : char.IsUpper(ch) || char.IsDigit(ch) ? 0.6f : 0.5f;
            if (style == FontStyle.Bold || style == FontStyle.BoldAndItalic) em *= 1.1f;
            int adv = Mathf.RoundToInt(size * em);
            info = new CharacterInfo { index = ch, size = size, style = style, advance = adv, glyphWidth = ch == ' ' ? 0 : adv, glyphHeight = ch == ' ' ? 0 : size };
            return true;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public bool richText { get; set; } = true;
        public Color color { get; set; } = Color.white;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
    }

    public class TextGenerator
    {
        public Rect rectExtents { get; internal set; }
        public int lineCount { get; internal set; }
        public int characterCount { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public static Camera main
        {
            get
            {
                // When no camera is tagged MainCamera, this falls back to the first active,
                // enabled camera; Unity returns null then.
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    first ??= c;
                }
                return first;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        float mAlpha = 1f;
        public float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public static class GL
    {
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix() { }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f) { }
        public static void IssuePluginEvent(int eventID) { }
        public static void IssuePluginEvent(IntPtr callback, int eventID) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
        public static void CopyTexture(Texture src, Texture dst) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat = null) { }
    }

    public class GUIStyle
    {
        public FontStyle fontStyle { get; set; }
        public int fontSize { get; set; }
    }

    public class GUISkin : Object
    {
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static string TextArea(Rect position, string text) => text;
        public static void Label(Rect position, string text) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
