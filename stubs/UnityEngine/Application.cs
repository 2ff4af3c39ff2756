// Stand-in for UnityEngine.Application, Screen, SystemInfo: plain settable values for the host and tests.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = Hugarian
    }

    /// <summary>
    /// Unlike Unity, where these values report the running device and cannot be set, every value
    /// here is settable and starts at a fixed default such as Android, English and no network.
    /// </summary>
    public static class Application
    {
        static string persistent = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(persistent); return persistent; }
            set { persistent = value; }
        }
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }

        public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }

        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive); }
    }

    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
    }
}
