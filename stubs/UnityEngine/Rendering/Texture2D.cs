// Stand-in for UnityEngine's Texture2D (the Unity engine is not available here): an RGBA pixel buffer that encodes to a real PNG.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        // RGBA, 4 bytes a pixel, rows from the bottom up as in Unity.
        private byte[] pixels;

        public Texture2D(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
            pixels = new byte[width * height * 4];
        }

        // Copies the pixels of RenderTexture.active; nothing is rendered, so they are opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Only the rect's size is used. Unity reads the region of the render target that the
            // rect's position picks, but here that position is ignored and every copied pixel is
            // black.
            int w = (int)source.width;
            int h = (int)source.height;
            var copy = (byte[])pixels.Clone();
            for (int y = 0; y < h; y++)
            {
                int ty = destY + y;
                if (ty < 0 || ty >= textureHeight) continue;
                for (int x = 0; x < w; x++)
                {
                    int tx = destX + x;
                    if (tx < 0 || tx >= textureWidth) continue;
                    int i = (ty * textureWidth + tx) * 4;
                    copy[i] = 0;
                    copy[i + 1] = 0;
                    copy[i + 2] = 0;
                    copy[i + 3] = 255;
                }
            }
            pixels = copy;
        }

        /// <summary>
        /// Empty here, unlike Unity, where Apply uploads pixel changes to the GPU; this class keeps
        /// only the byte buffer, which EncodeToPNG reads directly.
        /// </summary>
        public void Apply()
        {
        }

        // An 8-bit RGBA PNG of the pixel buffer.
        public byte[] EncodeToPNG()
        {
            using var output = new MemoryStream();
            output.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)textureWidth);
            WriteBigEndian(header, 4, (uint)textureHeight);
            header[8] = 8;  // bit depth
            header[9] = 6;  // colour type: RGBA
            header[10] = 0; // deflate
            header[11] = 0; // adaptive filtering
            header[12] = 0; // no interlace
            WriteChunk(output, "IHDR", header);

            int stride = textureWidth * 4;
            var raw = new byte[(stride + 1) * textureHeight];
            for (int row = 0; row < textureHeight; row++)
            {
                // PNG rows go top down; the buffer's rows go bottom up.
                int sourceRow = textureHeight - 1 - row;
                raw[row * (stride + 1)] = 0; // filter: none
                System.Array.Copy(pixels, sourceRow * stride, raw, row * (stride + 1) + 1, stride);
            }
            using (var compressed = new MemoryStream())
            {
                using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                {
                    zlib.Write(raw, 0, raw.Length);
                }
                WriteChunk(output, "IDAT", compressed.ToArray());
            }

            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        private static void WriteChunk(Stream output, string type, byte[] data)
        {
            var length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            output.Write(length, 0, 4);

            var typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) typeAndData[i] = (byte)type[i];
            System.Array.Copy(data, 0, typeAndData, 4, data.Length);
            output.Write(typeAndData, 0, typeAndData.Length);

            var crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(typeAndData));
            output.Write(crc, 0, 4);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint[] crcTable;

        private static uint Crc32(byte[] data)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data)
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
