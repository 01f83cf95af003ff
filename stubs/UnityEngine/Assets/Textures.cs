// Stand-in for Unity's TextAsset, Texture, Texture2D, Sprite and UnityEngine.Sprites.DataUtility (engine not available here): images decoded with StbImageSharp.
using System;
using System.Text;
using StbImageSharp;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's texture and sprite types: LoadImage decodes through StbImageSharp into a
    /// bottom-up RGBA buffer, and a sprite derives its bounds, vertices and UVs from its rect,
    /// pivot and pixels per unit.
    /// </summary>
    public enum TextureFormat
    {
        RGB24 = 3, RGBA32 = 4
    }

    public enum SpriteMeshType
    {
        FullRect = 0, Tight = 1
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes { get { return m_bytes; } }

        // Text decodes as UTF-8 and drops a leading byte order mark.
        public string text { get { return Texts.Decode(m_bytes); } }
    }

    internal static class Texts
    {
        internal static string Decode(byte[] b)
        {
            if (b == null)
            {
                return "";
            }
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }
    }

    public class Texture : Object
    {
        internal int m_width, m_height;

        public int width { get { return m_width; } }

        public int height { get { return m_height; } }
    }

    public class Texture2D : Texture
    {
        // RGBA, 4 bytes a pixel, row 0 at the bottom as in Unity.
        byte[] m_pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// This stub ignores the format and mipChain arguments and always holds 4-byte RGBA pixels
        /// without mipmaps, unlike Unity, which allocates the requested format and mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            m_width = Math.Max(w, 0);
            m_height = Math.Max(h, 0);
            m_pixels = new byte[m_width * m_height * 4];
        }

        // Decodes PNG/JPG (and what else StbImageSharp reads); the texture takes the image's size.
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }

        /// <summary>
        /// markNonReadable is ignored in this stub, unlike Unity, where true drops the CPU-side
        /// copy of the pixels after upload.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            ImageResult img;
            try
            {
                img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            Resize(img.Width, img.Height);
            int row = img.Width * 4;
            for (int y = 0; y < img.Height; y++)
            {
                Buffer.BlockCopy(img.Data, (img.Height - 1 - y) * row, m_pixels, y * row, row);
            }
            return true;
        }
    }

    public class Sprite : Object
    {
        Texture2D m_texture;
        Rect m_rect;
        Vector2 m_pivot;
        float m_ppu;

        Sprite() { }

        // pivot is normalized (0..1 of the rect).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0,
            SpriteMeshType meshType = SpriteMeshType.Tight)
        {
            if (texture == null)
            {
                return null;
            }
            Sprite s = new Sprite();
            s.m_texture = texture;
            s.m_rect = rect;
            s.m_pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.m_ppu = pixelsPerUnit;
            return s;
        }

        public Texture2D texture { get { return m_texture; } }

        public Rect rect { get { return m_rect; } }

        public float pixelsPerUnit { get { return m_ppu; } }

        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(m_rect.width / m_ppu, m_rect.height / m_ppu, 0f);
                Vector3 center = new Vector3((m_rect.width * 0.5f - m_pivot.x) / m_ppu, (m_rect.height * 0.5f - m_pivot.y) / m_ppu, 0f);
                return new Bounds(center, size);
            }
        }

        // The quad over the whole rect, in units relative to the pivot: bottom-left, top-left, top-right, bottom-right.
        public Vector2[] vertices
        {
            get
            {
                float x0 = -m_pivot.x / m_ppu, y0 = -m_pivot.y / m_ppu;
                float x1 = x0 + m_rect.width / m_ppu, y1 = y0 + m_rect.height / m_ppu;
                return new Vector2[] { new Vector2(x0, y0), new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x1, y0) };
            }
        }

        // Two clockwise triangles, as Unity winds sprite meshes.
        public ushort[] triangles { get { return new ushort[] { 0, 1, 2, 2, 3, 0 }; } }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        // (xMin, yMin, xMax, yMax) of the sprite's rect in texture UV space.
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            Texture2D t = sprite.texture;
            if (t == null || t.width == 0 || t.height == 0)
            {
                return new Vector4(0, 0, 1, 1);
            }
            Rect r = sprite.rect;
            return new Vector4(r.xMin / t.width, r.yMin / t.height, r.xMax / t.width, r.yMax / t.height);
        }
    }
}
