// Stand-in for Unity's assets and rendering components: Resources, Texture2D, Sprite, Material,
// Shader, RenderTexture, Camera, Canvas, CanvasGroup, Renderer, Animator,
// JsonUtility, ColorUtility, Graphics, GUI, WWW. Assets are blank placeholders that keep the name,
// size and bytes the code gives them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>A blank asset of the type, with the name; a GameObject is a placeholder prefab.</summary>
        internal static Object Blank(Type type, string name) { return Blank(type, name, null); }

        private static Object Blank(Type type, string name, string path)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return Prefab(name, path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = new GameObject(name, true, true);
                return GameObject.CanAdd(type) ? prefab.AddComponent(type) : null;
            }
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            // Unlike Unity, whose Load gives null when no asset sits at the path, this stub makes
            // a blank asset for any path and type. It caches that asset under the type name plus
            // the path. A cached entry is reused only while it is still alive.
            if (loaded.TryGetValue(key, out Object o) && o) return o;
            o = Blank(type, Path.GetFileName(path), path);
            loaded[key] = o;
            return o;
        }

        /// <summary>Drops a loaded asset, so the next Load makes it again.</summary>
        public static void UnloadAsset(Object asset)
        {
            foreach (string key in loaded.Where(x => x.Value == asset).Select(x => x.Key).ToList()) loaded.Remove(key);
        }

        /// <summary>
        /// A placeholder prefab. Where the program ships a view of it (Assets/Resources/PATH.json:
        /// the children that the code counts or names, and their component types), it holds them;
        /// a listed child holds just the scripts (the program's, TextMesh Pro's) listed for it.
        /// </summary>
        private static GameObject Prefab(string name, string path)
        {
            GameObject prefab = new GameObject(name, true, true);
            string view = path == null ? null : Path.Combine(Application.dataPath, "Resources", path + ".json");
            if (view == null || !File.Exists(view)) return prefab;
            JsonObject root = JsonNode.Parse(File.ReadAllText(view)).AsObject();
            AddParts(prefab, root);
            foreach (JsonNode child in root["children"]?.AsArray() ?? new JsonArray())
            {
                GameObject part = prefab.transform.Find(child["path"].GetValue<string>()).gameObject;
                part.viewed = true;
                AddParts(part, child.AsObject());
            }
            return prefab;
        }

        private static void AddParts(GameObject g, JsonObject part)
        {
            foreach (JsonNode c in part["components"]?.AsArray() ?? new JsonArray())
            {
                string typeName = c.GetValue<string>();
                Type t = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Resources).Assembly).Assemblies
                    .Select(a => a.GetType(typeName)).FirstOrDefault(x => x != null);
                if (t == null) throw new InvalidOperationException("The view of " + g.name + " names the missing type " + typeName);
                g.AddComponent(t);
            }
        }

        /// <summary>No Resources folder ships: a folder holds no assets.</summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

        /// <summary>
        /// Nothing is unloaded here, unlike Unity, which frees the assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] png;

        public Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Keeps the bytes and takes the size from the PNG header (or a JPEG's frame).</summary>
        public bool LoadImage(byte[] data) { return ImageConversion.LoadImage(this, data); }
        public byte[] EncodeToPNG() { return ImageConversion.EncodeToPNG(this); }
        /// <summary>
        /// No pixels are copied, unlike Unity, which reads them from the active render target. It
        /// only drops the kept bytes, so EncodeToPNG then gives a blank image of the texture's
        /// size.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { png = null; }
        /// <summary>
        /// Apply does nothing in these overloads, unlike Unity, which uploads the pixels to the
        /// GPU. Any makeNoLongerReadable argument is ignored.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Unity decodes the whole image into pixels. This stub reads only the size and keeps
            // the bytes, and it returns false on anything under 24 bytes.
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                tex.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                tex.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                tex.png = data;
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                // For a JPEG it scans the markers for a start-of-frame segment (C0 to C2) and
                // takes the height, then the width, from that segment's header. Other segments are
                // skipped by their stored length.
                for (int i = 2; i + 8 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte marker = data[i + 1];
                    int length = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC2)
                    {
                        tex.height = (data[i + 5] << 8) | data[i + 6];
                        tex.width = (data[i + 7] << 8) | data[i + 8];
                        tex.png = data;
                        return true;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }

        /// <summary>The bytes it was loaded from, else a blank (transparent) PNG of its size.</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            // Unity encodes the current pixels as a PNG. Here a texture loaded from JPEG bytes
            // gives those JPEG bytes back unchanged.
            return tex.png ?? BlankPng(Math.Max(1, tex.width), Math.Max(1, tex.height));
        }

        internal static byte[] BlankPng(int width, int height)
        {
            MemoryStream output = new MemoryStream();
            output.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(output, "IHDR", header);
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            Chunk(output, "IDAT", raw.ToArray());
            Chunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        private static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteInt(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc(body));
            s.Write(crc, 0, 4);
        }

        private static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        /// <summary>
        /// Nothing is pooled or freed. GetTemporary always makes a new texture, unlike Unity, which
        /// reuses temporary textures from a pool.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }

        public Sprite() { texture = new Texture2D(1, 1); rect = new Rect(0, 0, 1, 1); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : string.Empty };
        }
    }

    public struct Bounds
    {
        /// <summary>
        /// The center is dropped, unlike Unity's Bounds, which keeps it; only the size is stored.
        /// </summary>
        public Bounds(Vector3 center, Vector3 size) { this.size = size; }
        public Vector3 size { get; set; }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material() { }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> p in source.values) values[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        private T Get<T>(string n) { return values.TryGetValue(n, out object v) && v is T t ? t : default(T); }
        public void SetFloat(string n, float v) { values[n] = v; }
        public float GetFloat(string n) { return Get<float>(n); }
        public void SetColor(string n, Color v) { values[n] = v; }
        public Color GetColor(string n) { return values.ContainsKey(n) ? Get<Color>(n) : Color.white; }
        public void SetTexture(string n, Texture v) { values[n] = v; }

        internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public Color backgroundColor { get; set; } = Color.black;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [Flags]
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        private float alphaValue = 1f;
        public float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// Unity applies MovePosition during the next physics step. This stub sets the transform's
        /// position at once.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Nothing is copied or drawn in either overload.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    public static class ColorUtility
    {
        /// <summary>Parses #RGB, #RRGGBB, #RGBA and #RRGGBBAA, and the named colours Unity knows.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            if (string.IsNullOrEmpty(htmlString)) return false;
            if (htmlString[0] != '#')
            {
                switch (htmlString.ToLowerInvariant())
                {
                    case "red": color = Color.red; return true;
                    case "cyan": color = Color.cyan; return true;
                    case "blue": color = Color.blue; return true;
                    case "darkblue": color = new Color(0, 0, 160 / 255f); return true;
                    case "lightblue": color = new Color(173 / 255f, 216 / 255f, 230 / 255f); return true;
                    case "purple": color = new Color(128 / 255f, 0, 128 / 255f); return true;
                    case "yellow": color = new Color(1, 1, 0); return true;
                    case "lime": color = new Color(0, 1, 0); return true;
                    case "fuchsia": case "magenta": color = Color.magenta; return true;
                    case "white": color = Color.white; return true;
                    case "silver": color = new Color(192 / 255f, 192 / 255f, 192 / 255f); return true;
                    case "grey": case "gray": color = new Color(128 / 255f, 128 / 255f, 128 / 255f); return true;
                    case "black": color = Color.black; return true;
                    case "orange": color = new Color(1, 165 / 255f, 0); return true;
                    case "brown": color = new Color(165 / 255f, 42 / 255f, 42 / 255f); return true;
                    case "maroon": color = new Color(128 / 255f, 0, 0); return true;
                    case "green": color = new Color(0, 128 / 255f, 0); return true;
                    case "olive": color = new Color(128 / 255f, 128 / 255f, 0); return true;
                    case "navy": color = new Color(0, 0, 128 / 255f); return true;
                    case "teal": color = new Color(0, 128 / 255f, 128 / 255f); return true;
                    case "aqua": color = Color.cyan; return true;
                    default: return false;
                }
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4) hex = string.Concat(hex.Select(c => new string(c, 2)));
            if ((hex.Length != 6 && hex.Length != 8) || !hex.All(Uri.IsHexDigit)) return false;
            byte Part(int i) { return Convert.ToByte(hex.Substring(i * 2, 2), 16); }
            color = new Color32(Part(0), Part(1), Part(2), hex.Length == 8 ? Part(3) : (byte)255);
            return true;
        }
    }

    /// <summary>JSON of the public and [SerializeField] fields, as Unity's serializer writes them.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            return ToNode(obj, obj.GetType()).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            object target = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonObject node = JsonNode.Parse(json) as JsonObject;
            if (node != null) Fill(objectToOverwrite, node);
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized));
            }
            return list;
        }

        private static JsonNode ToNode(object value, Type type)
        {
            if (value == null)
            {
                // Unity writes a null array or class field as an empty array or as an object
                // holding default values. This stub writes JSON null for those, and writes an
                // empty string only for a null string.
                return type == typeof(string) ? JsonValue.Create(string.Empty) : null;
            }
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)) return JsonValue.Create(value);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JsonArray array = new JsonArray();
                foreach (object item in (System.Collections.IEnumerable)value) array.Add(ToNode(item, element));
                return array;
            }
            // Unity serializes nested objects only when their class is marked [Serializable]. This
            // stub writes the public and [SerializeField] fields of any class, whatever its
            // attributes.
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in Fields(type)) o[f.Name] = ToNode(f.GetValue(value), f.FieldType);
            return o;
        }

        private static void Fill(object target, JsonObject node)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (node.TryGetPropertyValue(f.Name, out JsonNode v)) f.SetValue(target, FromNode(v, f.FieldType));
            }
        }

        private static object FromNode(JsonNode node, Type type)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type == typeof(string)) return node.GetValue<string>();
            if (type.IsPrimitive || type == typeof(decimal)) return node.AsValue().Deserialize(type);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonNode item in node.AsArray()) list.Add(FromNode(item, element));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object o = Activator.CreateInstance(type, true);
            Fill(o, node.AsObject());
            return o;
        }
    }

    /// <summary>Reads a local file (file:// or a path); anything else has no bytes.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
        }

        public string url { get; }
        public byte[] bytes { get; }
        /// <summary>
        /// Unity's WWW loads in the background. Here the read is done in the constructor, so the
        /// request is always finished and a coroutine never waits on it.
        /// </summary>
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }

        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            // The threeD, stream and audioType arguments are ignored. The clip takes its name from
            // the URL's file name without its extension.
            return AudioClip.FromFile(Path.GetFileNameWithoutExtension(url), bytes);
        }

        public void Dispose() { }
    }
}
