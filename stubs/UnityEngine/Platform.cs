// Stand-in for the Unity engine: Time, Screen, Application, PlayerPrefs, Debug, Handheld and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    // Simulated time: advanced only by Engine.Frame.
    public static class Time
    {
        public static float time => (float)Engine.now;
        /// <summary>
        /// Follows the simulated clock, the same as time; in Unity it is real wall-clock time since
        /// startup, unaffected by pauses and time scale.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.now;
        public static float deltaTime => Engine.delta;
        public static float fixedDeltaTime => Engine.FixedStep;
        public static int frameCount => Engine.frame;
    }

    public static class Screen
    {
        public static int sleepTimeout;
        public static ScreenOrientation orientation;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
        public static int width = 960, height = 640;
    }

    public static class Application
    {
        public static string persistentDataPath => Engine.PersistentDataPath;
        public static RuntimePlatform platform => Engine.Platform;
        public static string loadedLevelName => Engine.levelName;
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
    }

    // Kept in a file under persistentDataPath, read back on first use.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        static Dictionary<string, object> Values
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (values != null && f == file) return values;
                file = f;
                values = new Dictionary<string, object>();
                if (File.Exists(f))
                    foreach (var p in File.ReadAllLines(f).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    {
                        var v = Uri.UnescapeDataString(p[2]);
                        values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : v;
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        /// <summary>
        /// SetInt writes a console line on every call, which Unity does not; SetString logs
        /// nothing.
        /// </summary>
        public static void SetInt(string key, int value) { Debug.Log("[Engine] PlayerPrefs " + key + " = " + value); Values[key] = value; }
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save()
        {
            var v = Values;
            Debug.Log("[Engine] PlayerPrefs saved to " + file);
            File.WriteAllLines(file, v.Select(kv => (kv.Value is int ? "i\t" : "s\t") + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value.ToString())));
        }

        internal static void Flush() { if (values != null) Save(); }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; Unity gives false in a player built without the development option.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
    }

    // The device: vibrating only records.
    public static class Handheld
    {
        public static int VibrateCount { get; private set; }
        public static void Vibrate()
        {
            VibrateCount++;
            Debug.Log("Handheld.Vibrate");
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
    }
}
