// Stand-in for Unity's services and small types (UnityEngine): Debug (to Host.Log), Application,
// PlayerPrefs (a file under persistentDataPath), SystemInfo, Screen, the attributes and enums the
// scripts name, immediate-mode GUI/GL/Gizmos (nothing is drawn), UnityWebRequest.EscapeURL, and
// the empty UnityEngine.UI / UnityEngine.EventSystems namespaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        [ThreadStatic] static bool s_InHandler;

        internal static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type + ": ";
            Host.Log.WriteLine(prefix + text);
            if (s_InHandler) return;
            s_InHandler = true;
            try { Application.Raise(text, stackTrace, type); }
            finally { s_InHandler = false; }
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, exception.StackTrace ?? ""); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string text, string stack, LogType type)
        { logMessageReceived?.Invoke(text, stack, type); }

        // As on Android: <data>/files, so that CFilePath's files (kept in its parent) stay in Host.DataPath.
        public static string persistentDataPath { get { return Directory.CreateDirectory(Path.Combine(Host.DataPath, "files")).FullName; } }
        public static string dataPath { get { return persistentDataPath; } }
        /// <summary>
        /// Fixed values here: platform is always Android and isEditor always false, whatever the
        /// machine; Unity reports the real ones.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Taken from the host assembly's version (three parts), not from the player settings as in
        /// Unity.
        /// </summary>
        public static string version { get { return typeof(Host).Assembly.GetName().Version.ToString(3); } }
        public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { Host.Quit(); }
        /// <summary>
        /// Only prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("[url] " + url); }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> s_Loaded;
        static string s_File;

        static Dictionary<string, object> Prefs
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Loaded != null && s_File == file) return s_Loaded;
                s_File = file;
                s_Loaded = new Dictionary<string, object>();
                if (File.Exists(file))
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                            foreach (JsonProperty v in p.Value.EnumerateObject())
                                s_Loaded[p.Name] = v.Name == "int" ? (object)v.Value.GetInt32() : v.Value.GetString();
                return s_Loaded;
            }
        }

        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save()
        {
            if (s_Loaded == null) return;
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (var p in s_Loaded)
                    {
                        w.WriteStartObject(p.Key);
                        if (p.Value is int i) w.WriteNumber("int", i);
                        else w.WriteString("string", (string)p.Value);
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                Directory.CreateDirectory(Path.GetDirectoryName(s_File));
                File.WriteAllBytes(s_File, stream.ToArray());
            }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is the memory the .NET runtime says its GC may use, in MiB, which need not match
        /// the device RAM that Unity reports.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Korean = 23 }
    public enum LogType { Error, Warning = 2, Log, Exception }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum KeyCode { Escape = 27 }

    // Immediate-mode GUI: the game never runs an OnGUI pass here, so nothing is laid out or drawn.
    public class GUIStyle
    {
        public GUIStyle(string name) { }
        public static implicit operator GUIStyle(string name) { return new GUIStyle(name); }
        public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
        public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
    }
    public class GUIContent
    {
        public GUIContent(string text) { }
    }
    public sealed class GUILayoutOption { }
    public static class GUILayout
    {
        /// <summary>
        /// Always false here, so code behind such a button never runs; Unity returns true on the
        /// frame it is clicked.
        /// </summary>
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
    }
    public static class GUILayoutUtility
    {
        /// <summary>
        /// A fixed 1×1 rectangle at the origin, whatever the content; Unity lays the rectangle out.
        /// </summary>
        public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return new Rect(0, 0, 1, 1); }
    }
    public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Used = 12 }
    public sealed class Event
    {
        // Unity has no current event outside an OnGUI pass.
        public static Event current { get { return null; } }
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
        public int clickCount { get; set; }
        public void Use() { type = EventType.Used; }
    }

    public static class GL
    {
        public const int LINES = 1;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void MultMatrix(Matrix4x4 m) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.Networking
{
    public static class UnityWebRequest
    {
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}

namespace UnityEngine.UI { }
namespace UnityEngine.EventSystems { }
