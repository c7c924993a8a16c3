// Stand-in for the Unity engine (not rebuilt): value types, time, input, resources, the
// application and the other static services the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Max(0, Math.Min(1, t));
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };
        public int value;
        public static int NameToLayer(string name)
        {
            int n;
            // Unity returns -1 for a layer name that is not defined. This stub instead registers
            // the name, numbering from the table's size plus 7, so the first unknown name gets 8
            // and the next gets 9.
            if (!layers.TryGetValue(name, out n)) { n = layers.Count + 7; layers[name] = n; }
            return n;
        }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public override int GetHashCode() { return value; }
        public override bool Equals(object o) { return o is LayerMask m && m.value == value; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message?.ToString() ?? "Null"); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return Engine.realTime; } }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>
        /// Only button 0 is ever reported, while Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.input.down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.input.up; }
        public static int touchCount { get { return Engine.input.touches; } }
        public static Touch GetTouch(int index)
        {
            if (index >= Engine.input.touches) throw new ArgumentException("Index out of bounds.");
            // Every touch index below touchCount gets the same single input position here.
            return new Touch { position = Engine.input.position };
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
        static readonly Type[] art = { typeof(Sprite), typeof(Material), typeof(AudioClip) };

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            var prefab = Engine.Prefab(path);
            if (prefab != null)
            {
                if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            // An untyped load of art takes its type from the folder (e.g. "Material/...").
            var artType = type == typeof(Object) ? art.FirstOrDefault(a => path.StartsWith(a.Name + "/"))
                                                 : art.FirstOrDefault(a => type.IsAssignableFrom(a));
            // Unity gives null for a missing asset, but here any path of an art type yields a
            // placeholder. Placeholders are cached per type and path, so repeated loads return the
            // same object.
            if (artType != null)
            {
                Object o;
                string key = artType.Name + ":" + path;
                if (!placeholders.TryGetValue(key, out o))
                {
                    o = (Object)Activator.CreateInstance(artType, true);
                    o.name = path;
                    placeholders[key] = o;
                }
                return o;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // Scriptable assets come from JSON files under Folder, not from Unity's built
                // asset data.
                string file = Path.Combine(Folder, path + ".json");
                if (!File.Exists(file)) return null;
                var asset = (ScriptableObject)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                using (var doc = JsonDocument.Parse(File.ReadAllText(file))) Fill(asset, doc.RootElement);
                (asset as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                return asset;
            }
            return null;
        }

        static void Fill(object target, JsonElement json)
        {
            foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                JsonElement v;
                if (json.TryGetProperty(f.Name, out v)) f.SetValue(target, Read(f.FieldType, v));
            }
        }

        static object Read(Type t, JsonElement v)
        {
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.Null ? null : v.GetString();
            if (t == typeof(int)) return v.GetInt32();
            if (t == typeof(float)) return v.GetSingle();
            if (t == typeof(bool)) return v.GetBoolean();
            if (typeof(Object).IsAssignableFrom(t)) return Load(v.GetString(), t);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var e in v.EnumerateArray()) list.Add(Read(t.GetGenericArguments()[0], e));
                return list;
            }
            var inst = Activator.CreateInstance(t, true);
            Fill(inst, v);
            return inst;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Engine.AllObjects().Where(type.IsInstanceOfType).ToArray();
        }
    }

    public static class Application
    {
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                // Unity picks a platform folder, but this stub uses GAME_DATA_DIR or a folder
                // under the user profile, and creates it on every read.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tapfloor");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Nothing is opened; the address is only logged.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("url " + url); }
        public static void CaptureScreenshot(string fileName)
        {
            // No renderer: the screenshot is a blank 1x1 PNG.
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
            File.WriteAllBytes(Path.Combine(persistentDataPath, fileName), png);
        }
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }
    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    public enum AndroidActivityIndicatorStyle { DontShow, Large, InversedLarge, Small, InversedSmall }
    public static class Handheld
    {
        /// <summary>
        /// All three of these methods do nothing in this stub.
        /// </summary>
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    /// <summary>Reads a local file (a path or a file:// address) at once.</summary>
    public sealed class WWW : YieldInstruction, IDisposable
    {
        public readonly string text;
        public readonly string error;
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) text = File.ReadAllText(path);
            else { text = ""; error = "not found: " + url; }
        }
        // The file is read whole at once; nothing stays held to release.
        public void Dispose() { }
    }

    /// <summary>Unity's own preference store (the game mostly uses PreviewLabs'); kept in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }
}
