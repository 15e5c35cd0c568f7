// Stand-in for UnityEngine.Resources, Sprite, Texture2D, TextureFormat, AudioClip and
// ScreenCapture: the art is missing, so every load answers a blank asset. Unity does not run here.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;

namespace UnityEngine
{
    /// <summary>Loads assets by path; answers a blank asset of the asked type, the same one for the same path.</summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            Object asset;
            if (loaded.TryGetValue((path, systemTypeInstance), out asset) && asset != null)
            {
                return asset;
            }
            if (systemTypeInstance == typeof(Sprite))
            {
                asset = new Sprite();
            }
            else if (systemTypeInstance == typeof(Texture2D))
            {
                asset = new Texture2D(100, 100, TextureFormat.RGB24, false);
            }
            else if (systemTypeInstance == typeof(AudioClip))
            {
                asset = new AudioClip();
            }
            else
            {
                return null;
            }
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            loaded[(path, systemTypeInstance)] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }
    }

    /// <summary>A 2D image asset; blank, 100 by 100.</summary>
    public class Sprite : Object
    {
        public Rect rect { get { return new Rect(0f, 0f, 100f, 100f); } }
    }

    /// <summary>A sound asset; holds nothing.</summary>
    public class AudioClip : Object
    {
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }

    /// <summary>A texture of a given size whose pixels are all black.</summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            return BlankPng.Encode(width, height);
        }
    }

    /// <summary>Captures the screen to a PNG file: a blank image of Screen.width by Screen.height.</summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, BlankPng.Encode(Screen.width, Screen.height));
        }
    }

    /// <summary>Writes a black RGB PNG of a given size.</summary>
    static class BlankPng
    {
        public static byte[] Encode(int width, int height)
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });

            byte[] header = new byte[13];
            BinaryPrimitives.WriteUInt32BigEndian(header, (uint)width);
            BinaryPrimitives.WriteUInt32BigEndian(header.AsSpan(4), (uint)height);
            header[8] = 8;  // bits per sample
            header[9] = 2;  // RGB
            WriteChunk(png, "IHDR", header);

            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 3];  // filter byte 0, then black pixels
                for (int i = 0; i < height; i++)
                {
                    zlib.Write(row);
                }
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(MemoryStream png, string type, byte[] data)
        {
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                typeAndData[i] = (byte)type[i];
            }
            data.CopyTo(typeAndData, 4);

            byte[] number = new byte[4];
            BinaryPrimitives.WriteUInt32BigEndian(number, (uint)data.Length);
            png.Write(number);
            png.Write(typeAndData);
            BinaryPrimitives.WriteUInt32BigEndian(number, Crc32.HashToUInt32(typeAndData));
            png.Write(number);
        }
    }
}
