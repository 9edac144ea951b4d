// Stand-in for the Unity engine: Application, Debug, PlayerPrefs, Screen, SleepTimeout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// Paths resolve from the folder holding Game.sln, the platform comes from the host OS, and
    /// prefs and logs stay in memory or go to the console.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        static string s_Root;
        static string s_Persistent;

        // The repository root: the folder holding Game.sln, found upwards from the current directory or the program.
        internal static string RootPath
        {
            get
            {
                if (s_Root == null)
                {
                    s_Root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory();
                }
                return s_Root;
            }
        }

        static string FindRoot(string dir)
        {
            for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
            }
            return null;
        }

        public static string dataPath { get { return Path.Combine(RootPath, "Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(RootPath, "Assets", "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                if (s_Persistent == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_PATH");
                    s_Persistent = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "GameClient", "persistent");
                    Directory.CreateDirectory(s_Persistent);
                }
                return s_Persistent;
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                // The OS maps to a player value, never an editor one, and any OS other than
                // Windows or macOS reports Linux.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isMobilePlatform { get { return false; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate = -1;

        public static void Quit() { Engine.Running = false; }

        /// <summary>
        /// The address is only logged here, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        // Any scene name can be loaded: an unregistered one loads empty.
        public static bool CanStreamedLevelBeLoaded(string levelName) { return !string.IsNullOrEmpty(levelName); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed, writable fields here, unlike Unity, where they are read-only
        /// and report the window.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
