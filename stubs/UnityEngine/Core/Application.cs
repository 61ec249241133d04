// Stands in for the Unity engine: Application settings; Quit raises a flag the host's loop reads.
namespace UnityEngine
{
    public static class Application
    {
        internal static bool _quit;
        internal static string _dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin");
        /// <summary>
        /// Points at a folder under the system temp directory, created on each read, instead of a
        /// per-app folder chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(_dataPath); return _dataPath; } }
        public static string version { get; internal set; } = "1.0.0";
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { _quit = true; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in Device";
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
