// Stand-in for the Unity engine's runtime services: Time (fixed step), Input (set by the host),
// Debug (to stdout), Application, PlayerPrefs (a file), Resources (files of the output's Resources/),
// TextAsset, JsonUtility (handed on to System.Text.Json) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Step = 1f / 60f;

        public static float time { get; private set; }
        /// <summary>
        /// Every frame counts as one fixed step of 1/60 s here, unlike Unity, where deltaTime is
        /// the measured time of the last frame and fixedDeltaTime defaults to 0.02 s.
        /// </summary>
        public static float deltaTime { get { return s_Step; } }
        public static float unscaledDeltaTime { get { return s_Step; } }
        public static float fixedDeltaTime { get { return s_Step; } }
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            time += s_Step;
        }

        internal static void Reset()
        {
            time = 0f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysPrev = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysNow = new HashSet<KeyCode>();
        static readonly bool[] s_Mouse = new bool[3], s_MousePrev = new bool[3], s_MouseNow = new bool[3];
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        // The host's part: what the player holds now.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                s_Keys.Add(key);
            else
                s_Keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool down)
        {
            s_Mouse[button] = down;
        }

        public static void SetAxis(string axis, float value)
        {
            s_Axes[axis] = value;
        }

        internal static void BeginFrame()
        {
            s_KeysPrev.Clear();
            s_KeysPrev.UnionWith(s_KeysNow);
            s_KeysNow.Clear();
            s_KeysNow.UnionWith(s_Keys);
            for (int i = 0; i < 3; i++)
            {
                s_MousePrev[i] = s_MouseNow[i];
                s_MouseNow[i] = s_Mouse[i];
            }
        }

        internal static void Reset()
        {
            s_Keys.Clear();
            s_KeysPrev.Clear();
            s_KeysNow.Clear();
            s_Axes.Clear();
            for (int i = 0; i < 3; i++)
                s_Mouse[i] = s_MousePrev[i] = s_MouseNow[i] = false;
        }

        public static bool GetKey(KeyCode key)
        {
            return s_KeysNow.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !s_KeysNow.Contains(key) && s_KeysPrev.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return s_MouseNow[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_MouseNow[button] && !s_MousePrev[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !s_MouseNow[button] && s_MousePrev[button];
        }

        /// <summary>
        /// Gives the value last set by the host, with no smoothing, and 0 for an axis never set,
        /// unlike Unity, which throws for an axis not set up in its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return s_Axes.TryGetValue(axisName, out float v) ? v : 0f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// DrawLine and DrawRay draw nothing in this stub, unlike Unity, which draws the line in
        /// the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f)
        {
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        internal static bool s_Quit;

        /// <summary>
        /// Fixed at true here, unlike Unity, where it is false in edit mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Only stored here, so nothing paces the frames, and it starts at 0 where Unity's default
        /// is -1.
        /// </summary>
        public static int targetFrameRate { get; set; }

        // Set by the host's --lang option.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // The folder whose Resources/ Resources.Load reads (the output folder; <project>/Assets in the editor).
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        // True once the game has asked to quit; the host ends then.
        public static bool HasQuit { get { return s_Quit; } }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            s_Quit = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_Path;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game_playerprefs");
                return p;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values == null || s_Path != path)
                {
                    s_Path = path;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return s_Values;
            }
        }

        /// <summary>
        /// Writes the file on every change, unlike Unity, which writes to disk only on Save or when
        /// the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
                lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(s_Path, lines);
        }

        // Every saved key and value, for the host's prefs command.
        public static IEnumerable<KeyValuePair<string, string>> All
        {
            get { return Values; }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // Text files come back as TextAsset; art types come back as blank placeholders.
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir))
                return null;
            foreach (string f in Directory.GetFiles(dir, file + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) != file)
                    continue;
                if (type == typeof(Object) || type == typeof(TextAsset))
                    return new TextAsset { name = file, text = File.ReadAllText(f) };
                var placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = file;
                return placeholder;
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json also fills public properties, unlike Unity's JsonUtility, which fills
        /// only serializable fields.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
