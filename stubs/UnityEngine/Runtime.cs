// Stand-in for the Unity engine: Application, Time, Screen, PlayerPrefs, Resources, Debug and the OnGUI buttons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform => Engine.Platform;
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath => Path.GetFullPath(Path.Combine(Engine.DataPath, "persistent"));
        public static int loadedLevel => Engine.Scenes.IndexOf(Engine.LoadedScene);
        public static string loadedLevelName => Engine.LoadedScene;
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
        public static void LoadLevel(int index) => Engine.LoadLevel(Engine.Scenes[index]);
        public static AsyncOperation LoadLevelAsync(string name) => Engine.LoadLevelAsync(name);
        public static AsyncOperation LoadLevelAsync(int index) => Engine.LoadLevelAsync(Engine.Scenes[index]);
        public static void Quit()
        {
            // The first call only sets Engine.QuitRequested and prints "quit", and later calls
            // return at once. Nothing here closes the player, whereas Unity's player shuts down
            // (the editor ignores the call).
            if (Engine.QuitRequested) return;
            Engine.QuitRequested = true;
            Engine.Print("quit");
        }

        // The renderer is not rebuilt: a screenshot is a blank placeholder image (a 1x1 PNG) at that path.
        public static void CaptureScreenshot(string filename, int superSize = 0)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Engine.DataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.Step;
        public static float time => Engine.Now;
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain fields with fixed starting values that code can overwrite. In Unity they
        /// are read-only and report the real window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // A line is printed only when Engine.LogEnabled is set, and it carries the "log: "
            // prefix. Unity's Debug.Log always writes to the console.
            if (Engine.LogEnabled) Engine.Print("log: " + message);
        }
    }

    public static class PlayerPrefs
    {
        internal static SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        static string File => Path.Combine(Engine.DataPath, "PlayerPrefs.txt");

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        // One line a key: KEY, its type (int, float, string) and value, tab-separated.
        public static void Save()
        {
            Directory.CreateDirectory(Engine.DataPath);
            System.IO.File.WriteAllLines(File, values.Select(p =>
                $"{p.Key}\t{Kind(p.Value)}\t{Convert.ToString(p.Value, CultureInfo.InvariantCulture).Replace("\n", "\\n")}"));
        }

        internal static void Load()
        {
            values.Clear();
            Directory.CreateDirectory(Path.Combine(Engine.DataPath, "persistent"));
            if (!System.IO.File.Exists(File)) return;
            foreach (var line in System.IO.File.ReadAllLines(File))
            {
                var p = line.Split('\t');
                if (p.Length < 3) continue;
                string v = string.Join("\t", p.Skip(2)).Replace("\\n", "\n");
                values[p[0]] = p[1] == "int" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : p[1] == "float" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
            }
        }

        static string Kind(object v) => v is int ? "int" : v is float ? "float" : "string";
        internal static string Show(object v) => Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string name, string text) { this.name = name; this.text = text; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (Engine.Resources.TryGetValue(path, out var o) && type.IsInstanceOfType(o)) return o;
            string file = Path.Combine(Engine.ResourcesPath, path);
            string name = Path.GetFileName(path);
            if (type.IsAssignableFrom(typeof(TextAsset)) && System.IO.File.Exists(file + ".txt"))
                return new TextAsset(name, System.IO.File.ReadAllText(file + ".txt"));
            if (type.IsAssignableFrom(typeof(Texture2D)) && System.IO.File.Exists(file + ".png"))
                return new Texture2D(name);
            if (type.IsAssignableFrom(typeof(AudioClip)) && System.IO.File.Exists(file + ".wav"))
                return AudioClip.FromWav(name, System.IO.File.ReadAllBytes(file + ".wav"));
            return null;
        }
    }

    // OnGUI: a button returns true once when the host's `gui LABEL` pressed it, or when the left button is released
    // over its rect (GUI rects count y from the top); the labels of each frame are kept.
    public static class GUI
    {
        internal static string pressed;
        static List<string> drawing = new List<string>();
        internal static List<string> LastFrame = new List<string>();

        internal static void Clear() { pressed = null; drawing.Clear(); LastFrame = new List<string>(); }
        internal static void BeginFrame() => drawing = new List<string>();
        internal static void EndFrame() { LastFrame = drawing; pressed = null; }

        public static bool Button(Rect position, string text)
        {
            drawing.Add("button: " + text);
            if (Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) return true;
            if (pressed == null || pressed != text) return false;
            pressed = null;
            return true;
        }

        public static void Label(Rect position, string text) => drawing.Add("label: " + text);
    }
}
