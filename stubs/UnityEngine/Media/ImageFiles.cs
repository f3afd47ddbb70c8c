// Stand-in for the Unity engine: the PNG and JPEG file handling behind Texture2D (sizes and blank PNG files).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Reads width and height from PNG and JPEG headers and builds blank RGBA PNG files. Each chunk
    /// is written as its length, type, body and a CRC worked out over the type and body.
    /// </summary>
    internal static class ImageFiles
    {
        static readonly byte[] s_PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] s_CrcTable;

        public static bool ReadPngSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 24)
                return false;
            for (int i = 0; i < s_PngSignature.Length; i++)
            {
                if (data[i] != s_PngSignature[i])
                    return false;
            }
            // The first chunk is IHDR: width and height, big-endian.
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
                return false;
            width = ReadInt32(data, 16);
            height = ReadInt32(data, 20);
            return width > 0 && height > 0;
        }

        public static bool ReadJpegSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
                return false;
            int pos = 2;
            while (pos + 9 < data.Length)
            {
                if (data[pos] != 0xFF)
                    return false;
                byte marker = data[pos + 1];
                if (marker == 0xFF)
                {
                    pos++;
                    continue;
                }
                int length = (data[pos + 2] << 8) | data[pos + 3];
                // Start-of-frame markers carry the size; C4, C8 and CC are other tables.
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (data[pos + 5] << 8) | data[pos + 6];
                    width = (data[pos + 7] << 8) | data[pos + 8];
                    return width > 0 && height > 0;
                }
                pos += 2 + length;
            }
            return false;
        }

        // A valid PNG file of the given size, every pixel transparent black.
        public static byte[] BlankPng(int width, int height)
        {
            var file = new MemoryStream();
            file.Write(s_PngSignature, 0, s_PngSignature.Length);

            var header = new byte[13];
            WriteInt32(header, 0, width);
            WriteInt32(header, 4, height);
            header[8] = 8;   // bits per channel
            header[9] = 6;   // RGBA
            WriteChunk(file, "IHDR", header);

            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 4];   // filter byte 0, then the row's pixels
                for (int y = 0; y < height; y++)
                    zlib.Write(row, 0, row.Length);
            }
            WriteChunk(file, "IDAT", pixels.ToArray());
            WriteChunk(file, "IEND", new byte[0]);
            return file.ToArray();
        }

        static void WriteChunk(Stream file, string type, byte[] body)
        {
            var head = new byte[8];
            WriteInt32(head, 0, body.Length);
            for (int i = 0; i < 4; i++)
                head[4 + i] = (byte)type[i];
            file.Write(head, 0, 8);
            file.Write(body, 0, body.Length);

            uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
            crc = Crc(crc, body, 0, body.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            WriteInt32(tail, 0, (int)crc);
            file.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte[] bytes, int offset, int count)
        {
            if (s_CrcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                s_CrcTable = table;
            }
            for (int i = offset; i < offset + count; i++)
                crc = s_CrcTable[(crc ^ bytes[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static int ReadInt32(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        static void WriteInt32(byte[] data, int offset, int value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }
    }
}
