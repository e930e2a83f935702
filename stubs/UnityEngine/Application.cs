// Stand-in for Unity's app services: Application, Debug, StackTraceUtility, Screen, SystemInfo, Caching, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// This is fixed to Android whatever the host runs, unlike Unity, which reports the
        /// platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// This is settable in this stub, while Unity's Application.version is read-only.
        /// </summary>
        public static string version { get; set; } = "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string dataPath => Folder("data");
        public static string streamingAssetsPath => Folder("StreamingAssets");
        public static string persistentDataPath => Folder("files");
        public static string temporaryCachePath => Folder("cache");
        public static void Quit() => Host.RequestQuit();

        internal static string Folder(string name)
        {
            string path = Path.Combine(Host.DataFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }

        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        internal static void Reset()
        {
            logMessageReceived = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            version = "1.0.0";
            targetFrameRate = -1;
            runInBackground = false;
        }
    }

    public static class Debug
    {
        static readonly object sLock = new object();
        public static bool isDebugBuild { get; set; } = true;

        /// <summary>
        /// Log and LogWarning hand listeners an empty stack trace, and every overload ignores
        /// context, where Unity passes a stack trace for these too.
        /// </summary>
        public static void Log(object message) => Write(LogType.Log, message, "");
        public static void Log(object message, Object context) => Write(LogType.Log, message, "");
        public static void LogWarning(object message) => Write(LogType.Warning, message, "");
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, "");
        public static void LogError(object message) => Write(LogType.Error, message, StackTraceUtility.ExtractStackTrace());
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message?.ToString() ?? "Null";
            lock (sLock)
            {
                Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
                if (type == LogType.Exception && stackTrace.Length > 0) Console.WriteLine(stackTrace);
            }
            Application.Raise(text, stackTrace, type);
        }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() => new StackTrace(1, true).ToString();
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable here, while Unity's Screen.width and Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 400f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            dpi = 400f;
            orientation = ScreenOrientation.LandscapeLeft;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => RuntimeInformation.OSArchitecture + " " + Environment.MachineName;
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency
        {
            get
            {
                try
                {
                    foreach (string line in File.ReadLines("/proc/cpuinfo"))
                        if (line.StartsWith("cpu MHz")) return (int)double.Parse(line.Substring(line.IndexOf(':') + 1), CultureInfo.InvariantCulture);
                }
                catch (Exception) { }
                return 0;
            }
        }
        public static string graphicsDeviceName => "Null Device";
        public static int graphicsMemorySize => 0;
    }

    public static class Caching
    {
        static string Folder => Path.Combine(Host.DataFolder, "UnityCache");
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        public static bool ready => true;
        public static long spaceOccupied
        {
            get
            {
                long total = 0;
                if (Directory.Exists(Folder)) foreach (string f in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories)) total += new FileInfo(f).Length;
                return total;
            }
        }
        public static bool CleanCache()
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            return true;
        }
    }

    // Kept as JSON in the data folder, each value tagged with its type ("i:", "f:", "s:"); each change is written at once.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues;
        static string sFile;
        static readonly object sLock = new object();

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Host.DataFolder, "playerprefs.json");
                if (sValues == null || sFile != file)
                {
                    sFile = file;
                    sValues = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return sValues;
            }
        }

        static void Set(string key, string tagged) { lock (sLock) { Values[key] = tagged; Save(); } }
        static string Get(string key, string tag)
        {
            lock (sLock) return Values.TryGetValue(key, out string v) && v.StartsWith(tag) ? v.Substring(2) : null;
        }

        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "i:") is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, "f:") is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
        public static bool HasKey(string key) { lock (sLock) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (sLock) { Values.Remove(key); Save(); } }
        public static void Save() { lock (sLock) File.WriteAllText(Path.Combine(Host.DataFolder, "playerprefs.json"), JsonSerializer.Serialize(Values)); }

        internal static void Reset() { lock (sLock) { sValues = null; sFile = null; } }
    }
}
