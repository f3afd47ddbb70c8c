// Stand-in for the Unity engine: Texture, Texture2D and RenderTexture, which keep their size (the pixels are blank).
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        // The image last loaded, while no pixel has been written since; EncodeToPNG gives it back.
        byte[] m_Png;

        // A blank art placeholder (the engine's asset loading makes these).
        internal Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            m_Width = Math.Max(1, width);
            m_Height = Math.Max(1, height);
        }

        // Takes the size of a PNG or JPEG image; false for data that is neither, as in the engine.
        public bool LoadImage(byte[] data)
        {
            int width, height;
            if (ImageFiles.ReadPngSize(data, out width, out height))
            {
                m_Width = width;
                m_Height = height;
                m_Png = (byte[])data.Clone();
                return true;
            }
            if (ImageFiles.ReadJpegSize(data, out width, out height))
            {
                m_Width = width;
                m_Height = height;
                m_Png = null;
                return true;
            }
            return false;
        }

        // Reads from RenderTexture.active, whose pixels are blank.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            m_Png = null;
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            return m_Png != null ? (byte[])m_Png.Clone() : ImageFiles.BlankPng(m_Width, m_Height);
        }

        public byte[] EncodeToJPG()
        {
            throw new NotSupportedException("The engine stand-in encodes textures as PNG only (EncodeToPNG).");
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        // Depth and format change nothing: no pixels are drawn.
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = Math.Max(1, width);
            m_Height = Math.Max(1, height);
        }
    }
}
