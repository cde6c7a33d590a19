// Stand-in for Unity's platform services (UnityEngine) and the phone they run on: Debug, Application,
// PlayerPrefs kept in a file, Resources read from files, the project's tag and layer settings, the
// Android bridge by reflection, screen and device figures, quality levels, GUI labels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public class Logger { public bool logEnabled = true; }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();
        public static bool isDebugBuild { get; set; } = true;

        static void Write(LogType type, object message)
        {
            if (!unityLogger.logEnabled) return;
            var text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
            Application.RaiseLog(text, type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        public static string identifier => ProjectSettings.Get("Android");
        public static string version => ProjectSettings.Get("bundleVersion");
        public static string productName => ProjectSettings.Get("productName");
        public static string companyName => ProjectSettings.Get("companyName");
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", companyName, productName);

        public static SystemLanguage systemLanguage { get; set; } = CultureInfo.CurrentCulture.Name switch
        {
            "zh-TW" or "zh-HK" or "zh-Hant" => SystemLanguage.ChineseTraditional,
            var n when n.StartsWith("zh") => SystemLanguage.ChineseSimplified,
            var n when n.StartsWith("fr") => SystemLanguage.French,
            var n when n.StartsWith("de") => SystemLanguage.German,
            var n when n.StartsWith("ja") => SystemLanguage.Japanese,
            var n when n.StartsWith("es") => SystemLanguage.Spanish,
            _ => SystemLanguage.English,
        };

        public static readonly List<string> openedUrls = new List<string>();
        public static void OpenURL(string url) { openedUrls.Add(url); Console.WriteLine("[url] " + url); }
        // As Unity does on quitting, PlayerPrefs are written to disk.
        public static void Quit() { PlayerPrefs.Save(); Host.quitRequested = true; }
    }

    // The project's settings files (ProjectSettings/*.asset next to the game), read once.
    internal static class ProjectSettings
    {
        static readonly string dir = Path.Combine(AppContext.BaseDirectory, "ProjectSettings");
        static Dictionary<string, string> values;
        static List<string> tags, layers;

        static IEnumerable<string> Lines(string file) => File.ReadLines(Path.Combine(dir, file));
        static List<string> List(string file, string key) =>
            Lines(file).SkipWhile(l => l.Trim() != key + ":").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-"))
                .Select(l => l.Trim().TrimStart('-').Trim()).ToList();

        internal static string Get(string key)
        {
            values ??= Lines("ProjectSettings.asset").Select(l => l.Trim().Split(':', 2)).Where(p => p.Length == 2 && p[1].Trim() != "")
                .GroupBy(p => p[0]).ToDictionary(g => g.Key, g => g.First()[1].Trim());
            return values.TryGetValue(key, out var v) ? v : "";
        }

        static readonly string[] builtInTags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
        internal static bool HasTag(string tag) => builtInTags.Contains(tag) || (tags ??= List("TagManager.asset", "tags")).Contains(tag);
        static List<string> Layers => layers ??= List("TagManager.asset", "layers");
        internal static int Layer(string name) => string.IsNullOrEmpty(name) ? -1 : Layers.IndexOf(name);
        internal static string LayerName(int layer) => layer >= 0 && layer < Layers.Count ? Layers[layer] : "";
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) => ProjectSettings.Layer(layerName);
        public static string LayerToName(int layer) => ProjectSettings.LayerName(layer);
    }

    // Kept in memory, written to a plain file under persistentDataPath on Save and read at start.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, string> Prefs => prefs ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => Unescape(p[1]))
            : new Dictionary<string, string>();

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n");
        static string Unescape(string s) => System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value);

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static void DeleteAll() => Prefs.Clear();
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "\t" + Escape(p.Value)));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    // Files under Resources/ next to the game: .txt gives a TextAsset, .mat a blank Material.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if ((type == typeof(TextAsset) || type == typeof(Object)) && File.Exists(file + ".txt")) asset = new TextAsset(File.ReadAllText(file + ".txt"));
            else if ((type == typeof(Material) || type == typeof(Object)) && File.Exists(file + ".mat")) asset = new Material((Shader)null);
            if (asset != null) asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    public class AndroidJavaException : Exception { public AndroidJavaException(string message) : base(message) { } }

    // Finds the stand-in class whose full name is the Java class name ('$' for a nested class) and
    // calls its static members by reflection.
    public class AndroidJavaClass : IDisposable
    {
        readonly Type type;
        public AndroidJavaClass(string className)
        {
            var name = className.Replace('$', '+');
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        object Call(string methodName, object[] args)
        {
            var m = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
                ?? throw new AndroidJavaException($"java.lang.NoSuchMethodError: no static method \"{methodName}\" in {type.FullName}");
            var ps = m.GetParameters();
            return m.Invoke(null, args.Select((a, i) => Convert.ChangeType(a, ps[i].ParameterType, CultureInfo.InvariantCulture)).ToArray());
        }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Convert.ChangeType(Call(methodName, args), typeof(T), CultureInfo.InvariantCulture);
        public T GetStatic<T>(string fieldName) =>
            (T)Convert.ChangeType((type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)
                ?? throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName)).GetValue(null), typeof(T), CultureInfo.InvariantCulture);
        public void Dispose() { }
    }

    // The phone: a high-end device with a 1080x1920 screen; a host may change the figures.
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class SystemInfo
    {
        public static int processorFrequency { get; set; } = 2840;
        public static int systemMemorySize { get; set; } = 8192;
        public static string deviceModel { get; set; } = "Phone stand-in";
        public static string operatingSystem { get; set; } = "Android OS 11 / API-30";
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = 3;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
    }

    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    // Nothing is drawn: the labels of this frame are kept for the host to print.
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) => Host.guiLabels.Add(text);
        public static void Label(Rect position, string text) => Host.guiLabels.Add(text);
    }
}
