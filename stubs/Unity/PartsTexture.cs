// Stand-in for UnityEngine.Texture2D (Unity is not on this machine): nothing is rendered, so the
// texture is one colour (opaque black); EncodeToPNG writes a valid PNG of its size.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Object
    {
        public int width;
        public int height;
        public TextureFormat format;

        /// <summary>
        /// mipChain is ignored in this stub; in Unity it decides whether the texture gets a mipmap
        /// chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        // There is no frame buffer to read; the texture stays one colour.
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Apply does nothing in this stub; in Unity it uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int bytesPerPixel = alpha ? 4 : 3;
            byte[] row = new byte[1 + width * bytesPerPixel]; // filter byte 0, then black pixels
            if (alpha)
            {
                for (int i = 4; i < row.Length; i += 4) row[i] = 255;
            }
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }

            var ihdr = new byte[13];
            WriteInt(ihdr, 0, width);
            WriteInt(ihdr, 4, height);
            ihdr[8] = 8;                      // bit depth
            ihdr[9] = (byte)(alpha ? 6 : 2);  // colour type: RGBA or RGB
            // compression, filter and interlace methods stay 0

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var header = new byte[8];
            WriteInt(header, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, header, 4);
            s.Write(header, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(header, 4, 4, 0xFFFFFFFFu);
            crc = Crc32(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            WriteInt(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static uint[] crcTable;

        static uint Crc32(byte[] data, int start, int count, uint crc)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
