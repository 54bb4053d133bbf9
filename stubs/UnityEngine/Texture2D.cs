// Stand-in for the Unity engine: UnityEngine.Texture2D, a picture whose pixels are kept in memory (blank until set, or read from a PNG file) and can be saved as PNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color[] m_Pixels;
        public readonly TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipmap argument is ignored and no mip levels are kept, whereas Unity builds a mip
        /// chain for the texture when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture size must not be negative");
            m_Width = width;
            m_Height = height;
            this.format = format;
            m_Pixels = new Color[width * height];
        }

        internal override void OnCopied() { m_Pixels = (Color[])m_Pixels.Clone(); }

        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }

        /// <summary>The pixels of a block, row by row from the bottom.</summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            Color[] res = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(m_Pixels, (y + j) * m_Width + x, res, j * blockWidth, blockWidth);
            return res;
        }

        public void SetPixels(Color[] colors)
        {
            // Only an array of exactly width*height colors is taken, so a longer one throws here.
            // Unity accepts any array of at least width*height colors.
            if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, m_Pixels, m_Pixels.Length);
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped to the edge here, whatever wrapMode
            // says; Unity clamps or repeats them according to the texture's wrap mode.
            x = Math.Clamp(x, 0, Math.Max(m_Width - 1, 0));
            y = Math.Clamp(y, 0, Math.Max(m_Height - 1, 0));
            return m_Pixels.Length == 0 ? new Color(0f, 0f, 0f, 0f) : m_Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color;
        }

        /// <summary>Nothing to upload: the pixels are already in use.</summary>
        public void Apply() { }

        public void Apply(bool updateMipmaps) { }

        /// <summary>Copies screen pixels into the texture at (destX, destY). Nothing is rendered here, so the screen reads as black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Only the source width and height are used here, and source.x, source.y and
            // RenderTexture.active are ignored. Unity reads that rectangle from the active render
            // target.
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, new Color(0f, 0f, 0f, 1f));
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }

        /// <summary>The pixels as a PNG file (8-bit RGBA, top row first).</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)m_Width);
            WriteBE(ihdr, 4, (uint)m_Height);
            ihdr[8] = 8;  // bit depth
            ihdr[9] = 6;  // RGBA
            WriteChunk(png, "IHDR", ihdr);
            MemoryStream raw = new MemoryStream();
            for (int y = m_Height - 1; y >= 0; y--)
            {
                raw.WriteByte(0); // no filter
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels[y * m_Width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>A texture of a PNG file's pixels (8 bits a channel, not interlaced); null for a file it cannot read.</summary>
        internal static Texture2D FromPng(byte[] png)
        {
            if (png == null || png.Length < 33 || png[0] != 0x89 || png[1] != (byte)'P' || png[2] != (byte)'N' || png[3] != (byte)'G') return null;
            int width = 0, height = 0, depth = 0, colorType = 0, interlace = 0;
            byte[] palette = null, alpha = null;
            MemoryStream idat = new MemoryStream();
            for (int at = 8; at + 8 <= png.Length;)
            {
                int len = (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
                string type = System.Text.Encoding.ASCII.GetString(png, at + 4, 4);
                int data = at + 8;
                if (len < 0 || data + len > png.Length) return null;
                if (type == "IHDR")
                {
                    width = (png[data] << 24) | (png[data + 1] << 16) | (png[data + 2] << 8) | png[data + 3];
                    height = (png[data + 4] << 24) | (png[data + 5] << 16) | (png[data + 6] << 8) | png[data + 7];
                    depth = png[data + 8];
                    colorType = png[data + 9];
                    interlace = png[data + 12];
                }
                else if (type == "PLTE") palette = png.AsSpan(data, len).ToArray();
                else if (type == "tRNS") alpha = png.AsSpan(data, len).ToArray();
                else if (type == "IDAT") idat.Write(png, data, len);
                else if (type == "IEND") break;
                at = data + len + 4;
            }
            int channels = colorType switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            if (depth != 8 || interlace != 0 || channels == 0 || width <= 0 || height <= 0 || (colorType == 3 && palette == null)) return null;
            int stride = width * channels;
            byte[] raw = new byte[(stride + 1) * height];
            try
            {
                idat.Position = 0;
                using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
                {
                    int got = 0, n;
                    while (got < raw.Length && (n = z.Read(raw, got, raw.Length - got)) > 0) got += n;
                    if (got < raw.Length) return null;
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
            Texture2D tex = new Texture2D(width, height);
            byte[] prev = new byte[stride], cur = new byte[stride];
            for (int y = 0; y < height; y++)
            {
                int filter = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int add;
                    switch (filter)
                    {
                        case 1: add = a; break;
                        case 2: add = b; break;
                        case 3: add = (a + b) / 2; break;
                        case 4:
                            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                            add = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                            break;
                        default: add = 0; break;
                    }
                    cur[i] = (byte)(cur[i] + add);
                }
                for (int x = 0; x < width; x++)
                {
                    int o = x * channels;
                    Color32 c32;
                    switch (colorType)
                    {
                        case 0: c32 = new Color32(cur[o], cur[o], cur[o], 255); break;
                        case 2: c32 = new Color32(cur[o], cur[o + 1], cur[o + 2], 255); break;
                        case 3:
                            int k = cur[o];
                            c32 = k * 3 + 2 < palette.Length
                                ? new Color32(palette[k * 3], palette[k * 3 + 1], palette[k * 3 + 2], alpha != null && k < alpha.Length ? alpha[k] : (byte)255)
                                : new Color32(0, 0, 0, 255);
                            break;
                        case 4: c32 = new Color32(cur[o], cur[o], cur[o], cur[o + 1]); break;
                        default: c32 = new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]); break;
                    }
                    // PNG rows run top down; texture rows bottom up
                    tex.m_Pixels[(height - 1 - y) * width + x] = c32;
                }
                byte[] t = prev; prev = cur; cur = t;
            }
            return tex;
        }

        private static void WriteBE(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteBE(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            WriteBE(crc, 0, Crc32(body));
            s.Write(crc, 0, 4);
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }
}
