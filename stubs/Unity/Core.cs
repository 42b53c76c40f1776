// Stand-in for the rest of UnityEngine that the game calls: Time, Input, Debug, PlayerPrefs,
// Application, JsonUtility, Resources and its assets, audio state, 2D trigger colliders,
// particles and attributes. Nothing is drawn or heard; the state is what the host shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public static class Time
    {
        internal const float FrameLength = 1f / 64f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Input
    {
        internal static bool pressPending, releasePending, down, up;
        internal static void BeginFrame()
        {
            down = pressPending; up = releasePending;
            pressPending = releasePending = false;
        }
        internal static void EndFrame() { down = up = false; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tiles-game");
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            internal set { dataPath = value; PlayerPrefs.Reload(); }
        }
        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    /// <summary>Kept in PlayerPrefs.json in the persistent data folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                return values;
            }
        }
        internal static void Reload() => values = null;
        /// <summary>
        /// The whole file is written on every change, where Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; File.WriteAllText(FilePath, JsonConvert.SerializeObject(values)); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && !(v is string) ? Convert.ToInt32(v) : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out var v) && !(v is string) ? Convert.ToSingle(v) : 0f;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }

    /// <summary>Public and [SerializeField] fields only, as Unity's JsonUtility; handed to Json.NET.</summary>
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var members = new List<MemberInfo>();
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                        members.Add(f);
                return members;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        /// <summary>
        /// Json.NET reads and writes shapes that JsonUtility refuses, such as dictionaries and
        /// top-level arrays, so JSON that loads here may fail in Unity.
        /// </summary>
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }
    public class Sprite : Object { }
    public class Material : Object { }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>Loads from the game's Resources folder, copied beside the program at build time. An
    /// asset is named by its path there, so the host can show which one an image holds.</summary>
    public static class Resources
    {
        internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!cache.TryGetValue(path, out var asset))
            {
                foreach (var ext in new[] { ".json", ".txt", ".bytes", ".png", ".wav" })
                {
                    string file = Path.Combine(root, path + ext);
                    if (File.Exists(file)) { asset = Read(file, ext); asset.name = path; break; }
                }
                cache[path] = asset;
            }
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        static Object Read(string file, string ext)
        {
            switch (ext)
            {
                // An image loads as an empty Sprite whatever type is asked for, where Unity's
                // untyped Load gives a Texture2D.
                case ".png": return new Sprite();
                case ".wav":
                    byte[] wav = File.ReadAllBytes(file);
                    // RIFF header: byte rate at 28, data chunk size at 40.
                    return new AudioClip { length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28) };
                // Each asset here fills only bytes or only text, where a Unity TextAsset gives
                // both.
                case ".bytes": return new TextAsset { bytes = File.ReadAllBytes(file) };
                default: return new TextAsset { text = File.ReadAllText(file) };
            }
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        float playStart = -1f, pausedAt;
        public bool isPlaying => playStart >= 0 && Time.time >= playStart && !AudioListener.pause;

        /// <summary>Seconds into the clip; advances with time while playing.</summary>
        public float time
        {
            get => playStart >= 0 ? Math.Max(0, Time.time - playStart) : pausedAt;
            set { if (playStart >= 0) playStart = Time.time - value; else pausedAt = value; }
        }
        public void Play() => PlayDelayed(0);
        public void PlayDelayed(float delay) => playStart = Time.time + delay - (playStart < 0 ? pausedAt : 0);
        public void Pause() { if (playStart >= 0) { pausedAt = time; playStart = -1; } }
        public void Stop() { playStart = -1; pausedAt = 0; }
    }

    public class Collider : Behaviour { }

    public class Collider2D : Behaviour
    {
        internal virtual bool Overlaps(Collider2D other) => false;
    }

    /// <summary>An axis-aligned box of the given size, centred on the object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D b)) return false;
            Vector3 p = transform.position, q = b.transform.position;
            // This ignores rotation, scale and offset, which a Unity BoxCollider2D applies to its
            // box.
            return Math.Abs(p.x - q.x) * 2 < size.x + b.size.x && Math.Abs(p.y - q.y) * 2 < size.y + b.size.y;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set and nothing is emitted, where in Unity a system that does
        /// not loop stops playing when its duration and particles end.
        /// </summary>
        public void Play() => isPlaying = true;
    }
    public class ParticleSystemRenderer : Component
    {
        public Material material;
    }
}
