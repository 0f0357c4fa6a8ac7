// Stand-in for the Unity engine's Material, Shader, Texture, Texture2D and Sprite: holders that
// keep what is set (shader properties by name, pixels) and answer it back; nothing is drawn.
using System.Collections.Immutable;

namespace UnityEngine
{
    public enum FilterMode
    {
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public class Shader : Object
    {
        Shader()
        {
        }

        // Any name is found: the stand-in has no shader files, only names.
        public static Shader Find(string name)
        {
            var shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        // The property tables are immutable: Object.Instantiate copies a material's fields, and the
        // copy must not write into the original's table.
        ImmutableDictionary<string, Color> m_Colors = ImmutableDictionary<string, Color>.Empty;
        ImmutableDictionary<string, float> m_Floats = ImmutableDictionary<string, float>.Empty;
        ImmutableDictionary<string, Texture> m_Textures = ImmutableDictionary<string, Texture>.Empty;
        ImmutableDictionary<string, Vector2> m_Offsets = ImmutableDictionary<string, Vector2>.Empty;

        // The renderer that made this material as its own instance (Renderer.material).
        internal Renderer m_InstanceOwner;

        Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            // the default of "_Color" in Unity's shaders
            m_Colors = m_Colors.SetItem("_Color", Color.white);
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Colors = source.m_Colors;
            m_Floats = source.m_Floats;
            m_Textures = source.m_Textures;
            m_Offsets = source.m_Offsets;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            m_Colors = m_Colors.SetItem(name, value);
        }

        // An unset property answers black with zero alpha, like Unity.
        public Color GetColor(string name)
        {
            return m_Colors.TryGetValue(name, out Color value) ? value : default(Color);
        }

        public void SetFloat(string name, float value)
        {
            m_Floats = m_Floats.SetItem(name, value);
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures = m_Textures.SetItem(name, value);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_Offsets = m_Offsets.SetItem(name, value);
        }
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        protected Texture()
        {
        }

        public virtual int width
        {
            get { return m_Width; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels = new Color[0];
        // The texture that may write m_Pixels in place; a copy made by Object.Instantiate shares the
        // array until its first write, when it takes its own.
        Texture2D m_PixelsOwner;

        Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
            m_PixelsOwner = this;
        }

        // Out-of-range coordinates are clamped, as with Unity's default wrap on a readable texture.
        int Index(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return y * m_Width + x;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (m_Pixels.Length == 0)
                return;
            if (!ReferenceEquals(m_PixelsOwner, this))
            {
                m_Pixels = (Color[])m_Pixels.Clone();
                m_PixelsOwner = this;
            }
            m_Pixels[Index(x, y)] = color;
        }

        // Nothing is uploaded: the pixels are already where SetPixel wrote them.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }
    }

    public class Sprite : Object
    {
        // Public so that the host can make placeholder art (Unity makes sprites with Sprite.Create).
        public Sprite()
        {
        }
    }
}
