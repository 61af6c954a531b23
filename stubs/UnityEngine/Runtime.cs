// Stand-in for Unity's runtime services: Time (simulated), Input (fed by the host), Debug (to
// standard error), Application, Screen, PlayerPrefs (a file under persistentDataPath) and the
// inspector attributes, which have no effect here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Time
    {
        /// <summary>
        /// The step is fixed at a thirtieth of a second, so time and deltaTime follow the frame
        /// count alone; Unity measures deltaTime from the real time between frames.
        /// </summary>
        internal const float Step = 1f / 30f;
        internal static int Frames;
        public static int frameCount { get { return Frames; } }
        public static float time { get { return Frames * Step; } }
        public static float deltaTime { get { return Step; } }
        internal static void Advance() { Frames++; }
    }

    /// <summary>
    /// Only None and Escape exist here; Unity's KeyCode has many more keys, with Escape also at 27.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public sealed class Input
    {
        internal static KeyCode Down;
        public static bool GetKeyDown(KeyCode key) { return Down == key && key != KeyCode.None; }
        /// <summary>A key pressed by the host is down until the end of the next frame.</summary>
        internal static void EndFrame() { Down = KeyCode.None; }
    }

    public sealed class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("warning: ", string.Format(format, args)); }
        public static void LogError(object message) { Write("error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("error: ", string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            Host.Exceptions.Add(exception);
            Write("exception: ", exception);
        }

        /// <summary>
        /// Messages go to standard error with a text prefix for their level, where Unity writes
        /// them to its console and player log.
        /// </summary>
        static void Write(string level, object message) { Console.Error.WriteLine(level + message); }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public sealed class Application
    {
        /// <summary>
        /// Always true here, while Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool runInBackground { get; set; }
        public static string bundleIdentifier { get { return "com.braintraining.game"; } }
        /// <summary>
        /// A fixed answer; Unity reports the device's actual network state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>The folder in GAME_DATA_DIR, else one under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".braintraining");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>The language of the machine's culture, as Unity reads the device's.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                var culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && culture.Parent != CultureInfo.InvariantCulture && culture != CultureInfo.InvariantCulture)
                    culture = culture.Parent;
                return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Only logs the address, where Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Unity closes the player itself; here a flag is only set for the host to read.
            Host.QuitRequested = true;
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Fixed portrait size; Unity reports the real display or window size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public sealed class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        static Store _store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (_store == null)
                    _store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
                return _store;
            }
        }

        /// <summary>Forgets what is in memory, so the next read comes from the file.</summary>
        internal static void Reload() { _store = null; }

        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Data.Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { float v; return Data.Floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Data.Strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; }

        static void Remove(string key) { Data.Ints.Remove(key); Data.Floats.Remove(key); Data.Strings.Remove(key); }

        /// <summary>
        /// Only this call writes the file here; Unity also writes prefs to disk when the
        /// application quits.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented)); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
