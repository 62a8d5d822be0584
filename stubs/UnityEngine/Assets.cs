// Stand-in for Unity's assets, Resources, WWW and ScreenCapture (UnityEngine). Unity cannot run
// here and there is no renderer: textures know their size (from the PNG header) and hold blank
// pixels, fonts are named placeholders, prefabs are read from a plain text format.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) { Resize(width, height); }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels: " + colors.Length + " colours for " + pixels.Length + " pixels");
            pixels = (Color[])colors.Clone();
        }

        /// <summary>No GPU here: nothing to upload.</summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture;
    }

    public sealed class Font : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class Material : Object
    {
    }

    public sealed class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Reads Resources/&lt;path&gt; beside the running assembly: .txt, .png, .ttf and .prefab.
    /// Anything missing gives null, as in Unity.</summary>
    public static class Resources
    {
        /// <summary>
        /// Only an exact type match finds anything here, so Load with typeof(Object) or
        /// typeof(Texture) gives null, where Unity returns the asset at that path whose type
        /// derives from the one asked. Each call also reads the file again and returns a new
        /// object, where Unity hands back the one loaded asset.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset) && File.Exists(file + ".txt")) return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
            if (type == typeof(Font) && File.Exists(file + ".ttf")) return new Font { name = name };
            if (type == typeof(GameObject) && File.Exists(file + ".prefab")) return Prefab.Read(file + ".prefab");
            if ((type == typeof(Texture2D) || type == typeof(Sprite)) && File.Exists(file + ".png"))
            {
                Texture2D texture = Png.ReadTexture(File.ReadAllBytes(file + ".png"));
                texture.name = name;
                if (type == typeof(Texture2D)) return texture;
                return new Sprite { name = name, texture = texture };
            }
            return null;
        }
    }

    /// <summary>
    /// The prefab format of this stand-in: one GameObject a line, two spaces of indent per child
    /// level, "Name: Component, Component" with the components' type names.
    /// </summary>
    static class Prefab
    {
        internal static GameObject Read(string file)
        {
            List<GameObject> levels = new List<GameObject>();
            GameObject root = null;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length == 0) continue;
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string[] parts = line.Trim().Split(new[] { ':' }, 2);
                GameObject go = new GameObject(parts[0].Trim(), true);
                string components = parts.Length > 1 ? parts[1] : string.Empty;
                foreach (string typeName in components.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    go.AddComponent(FindType(typeName));
                }
                if (depth == 0) root = go;
                else go.transform.SetParent(levels[depth - 1].transform);
                if (levels.Count > depth) levels.RemoveRange(depth, levels.Count - depth);
                levels.Add(go);
            }
            return root;
        }

        static Type FindType(string name)
        {
            // The scripts' assemblies and what they reference (NGUI may not be loaded yet).
            IEnumerable<System.Reflection.Assembly> loaded = AppDomain.CurrentDomain.GetAssemblies();
            foreach (System.Reflection.Assembly assembly in loaded.Concat(loaded.SelectMany(a => a.GetReferencedAssemblies()).Select(System.Reflection.Assembly.Load)))
            {
                Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name) ?? assembly.GetType("UnityEngine.UI." + name);
                if (type != null) return type;
            }
            throw new InvalidOperationException("prefab names an unknown component type: " + name);
        }
    }

    /// <summary>PNG size from the header, and a blank PNG for screenshots.</summary>
    static class Png
    {
        static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        internal static bool IsPng(byte[] data)
        {
            return data != null && data.Length >= 24 && data.Take(8).SequenceEqual(signature);
        }

        internal static Texture2D ReadTexture(byte[] data)
        {
            if (!IsPng(data)) throw new InvalidDataException("not a PNG file");
            return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
        }

        static int BigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        internal static byte[] Blank(int width, int height)
        {
            MemoryStream png = new MemoryStream();
            png.Write(signature, 0, signature.Length);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) zlib.Write(row, 0, row.Length);
            }
            Chunk(png, "IDAT", compressed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, data.Length);
            stream.Write(length, 0, 4);
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            stream.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            WriteBigEndian(crc, 0, (int)Crc32(body));
            stream.Write(crc, 0, 4);
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        static void WriteBigEndian(byte[] data, int offset, int value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }
    }

    /// <summary>Only file:// URLs, read at once when constructed; no network here.</summary>
    public sealed class WWW
    {
        public readonly byte[] bytes = new byte[0];
        public readonly string text = string.Empty;
        public readonly string error;

        public WWW(string url)
        {
            const string scheme = "file://";
            if (!url.StartsWith(scheme))
            {
                error = "only file:// URLs can be read here: " + url;
                return;
            }
            string path = url.Substring(scheme.Length);
            if (!File.Exists(path))
            {
                error = "Couldn't open file " + path;
                return;
            }
            bytes = File.ReadAllBytes(path);
            text = Encoding.UTF8.GetString(bytes);
        }

        /// <summary>Sizes the texture from the PNG header; anything else leaves it as it is.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            // Unity decodes the pixels and accepts JPEG too, and fills the texture with a small
            // question-mark image when it cannot read the data; here PNG data gives only the size.
            if (!Png.IsPng(bytes)) return;
            Texture2D loaded = Png.ReadTexture(bytes);
            texture.Resize(loaded.width, loaded.height);
        }
    }

    /// <summary>No renderer here: the screenshot is a blank PNG of the screen's size.</summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(folder);
            // The file exists as soon as this returns, while Unity writes it after the frame has
            // rendered, so code that checks for it at once finds it here but not in Unity.
            File.WriteAllBytes(filename, Png.Blank(Screen.width, Screen.height));
        }
    }
}
