// Stand-in for the Unity engine: art assets (Texture, Texture2D, Material) that hold values and draw nothing; a blank PNG writer.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        /// <summary>
        /// Every texture reports 256 by 256 here, whatever it holds; in Unity, width and height
        /// give the real pixel size of its image.
        /// </summary>
        internal int w = 256, h = 256;
        public int width => w;
        public int height => h;
    }

    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    // A minimal valid PNG of one flat colour (black), as a screenshot or encoded texture stands in for.
    internal static class Png
    {
        static uint[] table;
        static uint Crc(byte[] b, int off, int len)
        {
            if (table == null)
            {
                table = new uint[256];
                for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; table[n] = c; }
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = off; i < off + len; i++) crc = table[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[8 + data.Length];
            for (int i = 0; i < 4; i++) buf[i] = (byte)type[i];
            Array.Copy(data, 0, buf, 4, data.Length);
            Be(s, (uint)data.Length);
            s.Write(buf, 0, 4 + data.Length);
            Be(s, Crc(buf, 0, 4 + data.Length));
        }
        static void Be(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        internal static byte[] Blank(int width, int height)
        {
            width = Math.Max(1, width); height = Math.Max(1, height);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            Be(ihdr, (uint)width); Be(ihdr, (uint)height);
            ihdr.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray());
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) zs.Write(row, 0, row.Length);
            }
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
    }
}
