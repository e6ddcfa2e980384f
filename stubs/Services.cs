// Plain stand-in for the Unity engine (headless): audio as plain data, Resources, PlayerPrefs, JsonUtility, Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class AudioClip : Object { }

    // Records what it is asked to do; Play and PlayOneShot print the clip's name.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, time;
        public bool loop;
        public void Play() { Engine.Log($"{name}: plays {(clip != null ? clip.name : "nothing")}{(loop ? " (loop)" : "")}"); }
        public void Stop() { time = 0; }
        /// <summary>
        /// Empty in this stub, unlike Unity, where Pause halts playback so that a later Play
        /// resumes from the same point.
        /// </summary>
        public void Pause() { }
        public void PlayOneShot(AudioClip c) => Engine.Log($"{name}: plays one shot {(c != null ? c.name : "nothing")}");
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public TextAsset(string text) { this.text = text; }
    }

    // Text assets are files under Engine.ResourcesPath; clips, sprites and materials are blank assets named
    // after the path's last part; game objects are the templates of Engine.Prefabs (null when absent).
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (Engine.assets.TryGetValue(key, out var o) && !Object.IsNull(o)) return o;
            string shortName = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset))
            {
                string file = FindFile(path);
                o = file == null ? null : new TextAsset(File.ReadAllText(file)) { name = shortName };
            }
            else if (type == typeof(AudioClip) || type == typeof(Sprite) || type == typeof(Material))
            {
                // Clips, sprites and materials come back for any path in this stub, unlike Unity,
                // whose Resources.Load gives null when no asset exists at that path.
                o = (Object)Activator.CreateInstance(type);
                o.name = shortName;
            }
            else if (Engine.Prefabs.TryGetValue(path, out var build))
            {
                var g = Engine.Prefab(build);
                o = type.IsAssignableFrom(typeof(GameObject)) ? g : g.GetComponent(type);
            }
            if (o != null) Engine.assets[key] = o;
            return o;
        }
        static string FindFile(string path)
        {
            string full = Path.Combine(Engine.ResourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => Path.GetExtension(f) == ".json" ? 0 : Path.GetExtension(f) == ".txt" ? 1 : 2).FirstOrDefault();
        }
    }

    // Kept in a JSON file (FilePath), written on every change.
    public static class PlayerPrefs
    {
        static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> data;
        public static string FilePath { get => path; set { path = value; data = null; } }
        internal static void Reload() => data = null;
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(path) && File.ReadAllText(path).Trim() != "" ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
                return data;
            }
        }
        static void Put(string key, object v) { Data[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void SetInt(string key, int value) => Put(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;
        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, JsonSerializer.Serialize(Data));
        }
    }

    // Public fields and [SerializeField] private ones, as the engine's JSON serializer (no properties).
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Fields } },
        };
        static void Fields(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            foreach (var p in ti.Properties.ToList())
                if (p.AttributeProvider is PropertyInfo || p.AttributeProvider is FieldInfo f && (f.IsNotSerialized || f.IsStatic)) ti.Properties.Remove(p);
            for (Type t = ti.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsDefined(typeof(SerializeField)))
                    {
                        var p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        p.Get = o => f.GetValue(o);
                        p.Set = (o, v) => f.SetValue(o, v);
                        ti.Properties.Add(p);
                    }
        }
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    // Set by the host or the tests; a button's down and up edges last until the end of the next frame.
    public static partial class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; private set; }

        public static void SetButton(string name, bool pressed)
        {
            if (pressed && held.Add(name)) down.Add(name);
            else if (!pressed && held.Remove(name)) up.Add(name);
        }
        // An axis is held as a button while it is off zero, as its keys are.
        public static void SetAxis(string name, float value) { axes[name] = value; SetButton(name, value != 0); }
        public static void SetMouse(Vector3 position, int button, bool pressed) { mousePosition = position; SetButton("mouse" + button, pressed); }

        /// <summary>
        /// A name never set gives false in this stub, unlike Unity, which throws for a button not
        /// defined in its input settings.
        /// </summary>
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        /// <summary>
        /// An axis never set gives 0 in this stub, where Unity throws for an undefined one, and a
        /// set value comes back at once, without the smoothing Unity gives keyboard axes.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static bool GetMouseButtonDown(int button) => GetButtonDown("mouse" + button);
        public static bool GetMouseButtonUp(int button) => GetButtonUp("mouse" + button);

        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
    }
}
