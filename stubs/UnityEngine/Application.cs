// Stand-in for the Unity engine: Application, Screen and SystemInfo (the device the game runs on).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static void LoadLevel(int index) => World.pendingLoad = index;
        public static void LoadLevel(string name) => World.pendingLoad = name;
        public static int loadedLevel => World.loadedLevel;
        public static void Quit() => World.Quit();
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        // As in a desktop player (the F9 key's), a relative file name goes under the current folder, where
        // Takescreenshot looks for the next free name.
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            var path = filename;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, Png.Blank(Screen.width * Math.Max(1, superSize), Screen.height * Math.Max(1, superSize)));
        }
        public static RuntimePlatform platform => EngineHost.Platform;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
    }

    public static class Screen
    {
        internal static int w = 640, h = 960;
        public static int width => w;
        public static int height => h;
    }

    public static class SystemInfo
    {
        // Stable for one player: derived from where its PlayerPrefs live.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(PlayerPrefs.Path)))).ToLowerInvariant();
    }
}
