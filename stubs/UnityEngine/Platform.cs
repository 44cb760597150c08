// Stand-in for UnityEngine's platform services: Screen, Debug, Application, Resources (registry the
// host fills), PlayerPrefs (in memory), ScreenCapture (placeholder PNG), the inspector attributes,
// and an empty SceneManagement namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 960;
        public static int height { get; private set; } = 640;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Debug
    {
        /// <summary>
        /// This is always true, whereas Unity gives true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Out.WriteLine("ERROR: " + message);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

    public static class Application
    {
        /// <summary>
        /// The platform is fixed to Android and isEditor to false, whatever machine runs this.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);
        public static string persistentDataPath
        {
            // The folder sits under the system temp directory and is created on each read. Unity's
            // is a per-application folder that Unity itself prepares.
            get { var p = Path.Combine(Path.GetTempPath(), "quickgolf-data"); Directory.CreateDirectory(p); return p; }
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();

        public static void Add(string folder, Object asset)
        {
            if (!assets.TryGetValue(folder, out var list)) assets[folder] = list = new List<Object>();
            list.Add(asset);
        }

        // A GameObject asset asked as a component type gives that component (e.g. its Transform).
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            if (!assets.TryGetValue(folder, out var list)) return new T[0];
            return list.Select(a => a as T ?? (a as GameObject)?.GetComponent(typeof(T)) as T).Where(a => !(a is null)).ToArray();
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string key, T fallback) => prefs.TryGetValue(key, out var v) && v is T t ? t : fallback;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class ScreenCapture
    {
        // No renderer: writes a 1x1 transparent PNG.
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
}

namespace UnityEngine.SceneManagement
{
    // The game only imports this namespace; no scene loading is needed.
    public static class SceneManager { }
}
