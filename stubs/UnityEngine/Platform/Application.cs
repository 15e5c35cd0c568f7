// Stand-in for UnityEngine.Application, Screen, Input, KeyCode and Debug. Unity does not run here.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>The app's folders.</summary>
    public static class Application
    {
        /// <summary>The environment variable UNITY_PERSISTENT_DATA_PATH, else a per-user folder; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                        Environment.SpecialFolderOption.Create), "unity-game-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get { return Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory); }
        }

        public static string streamingAssetsPath
        {
            get { return AppContext.BaseDirectory + "StreamingAssets"; }
        }
    }

    /// <summary>The screen size in pixels; the host may set it.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum KeyCode
    {
        None = 0,
        Q = 113,
    }

    /// <summary>Keyboard input; no key is ever pressed here.</summary>
    public static class Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }
    }

    /// <summary>The log: messages go to stdout.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
