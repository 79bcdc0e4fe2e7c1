// Stands in for Unity's drawable assets, kept as plain data and never drawn: Texture/Texture2D (a real pixel
// array; a blank texture is 2x2 clear pixels), RenderTexture (size and format; GetTemporary/Release),
// Sprite (texture, rect, pivot), Shader (by name), Material (shader and named properties) and Font
// (glyph advances: a CJK character one size wide, others half).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Nothing reaches a GPU in this stub, so Apply, Release and ReleaseTemporary do nothing, and
    /// GetTemporary builds a new texture on every call, where Unity reuses pooled ones.
    /// </summary>
    public enum TextureFormat
    {
        RGB24,
        RGBA32,
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width = 2;
        [SerializeField] protected int m_Height = 2;

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }
    }

    public sealed class Texture2D : Texture
    {
        [SerializeField] private TextureFormat m_Format = TextureFormat.RGBA32;
        private Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Format = textureFormat;
        }

        public TextureFormat format
        {
            get { return m_Format; }
        }

        private Color[] Pixels
        {
            get
            {
                if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height)
                {
                    m_Pixels = new Color[m_Width * m_Height];
                }
                return m_Pixels;
            }
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels.Clone();
        }

        public Color[] GetPixels(int miplevel)
        {
            return GetPixels();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            var result = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; ++row)
            {
                Array.Copy(Pixels, (y + row) * m_Width + x, result, row * blockWidth, blockWidth);
            }
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, m_Width, m_Height, colors);
        }

        public void SetPixels(Color[] colors, int miplevel)
        {
            SetPixels(colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int row = 0; row < blockHeight; ++row)
            {
                Array.Copy(colors, row * blockWidth, Pixels, (y + row) * m_Width + x, blockWidth);
            }
        }

        public Color GetPixelBilinear(float u, float v)
        {
            var fx = Mathf.Clamp01(u) * (m_Width - 1);
            var fy = Mathf.Clamp01(v) * (m_Height - 1);
            int x0 = (int)fx, y0 = (int)fy;
            int x1 = Math.Min(x0 + 1, m_Width - 1), y1 = Math.Min(y0 + 1, m_Height - 1);
            float tx = fx - x0, ty = fy - y0;
            var pixels = Pixels;
            var bottom = Color.Lerp(pixels[y0 * m_Width + x0], pixels[y0 * m_Width + x1], tx);
            var top = Color.Lerp(pixels[y1 * m_Width + x0], pixels[y1 * m_Width + x1], tx);
            return Color.Lerp(bottom, top, ty);
        }

        /// <summary>
        /// Fills the destination block with black instead of reading the active render target as
        /// Unity does; the block is clipped to this texture's size, and source.x and source.y are
        /// unused.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            var width = Math.Min((int)source.width, m_Width - destX);
            var height = Math.Min((int)source.height, m_Height - destY);
            for (int row = 0; row < height; ++row)
            {
                for (int col = 0; col < width; ++col)
                {
                    Pixels[(destY + row) * m_Width + destX + col] = Color.black;
                }
            }
        }

        public void Apply()
        {
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32,
    }

    public class RenderTexture : Texture
    {
        [SerializeField] private RenderTextureFormat m_Format = RenderTextureFormat.ARGB32;

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }

        public RenderTextureFormat format
        {
            get { return m_Format; }
        }

        public static RenderTexture GetTemporary(int width, int height)
        {
            return new RenderTexture(width, height, 0);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }

        public void Release()
        {
        }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, name = texture == null ? "" : texture.name };
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Gives a new shader for any name, where Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            foreach (var property in source.m_Properties)
            {
                m_Properties[property.Key] = property.Value;
            }
        }

        public Shader shader { get; set; }

        private T Get<T>(string name, T fallback)
        {
            object value;
            return m_Properties.TryGetValue(name, out value) && value is T ? (T)value : fallback;
        }

        public Color GetColor(string name)
        {
            return Get(name, Color.white);
        }

        public void SetColor(string name, Color value)
        {
            m_Properties[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            m_Properties[name] = value;
        }

        public void SetVector(string name, Vector4 value)
        {
            m_Properties[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Properties[name] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_Properties[name + "_ST_Offset"] = value;
        }
    }

    public struct CharacterInfo
    {
        public int advance { get; set; }
    }

    public sealed class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size)
        {
        }

        /// <summary>
        /// Returns true for every character with an invented advance, where Unity returns false for
        /// a character not yet in the font texture.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { advance = ch >= '\u2E80' ? size : size / 2 };
            return true;
        }
    }
}
