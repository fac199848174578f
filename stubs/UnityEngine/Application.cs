// Stands in for the Unity engine: Application (paths, platform, levels, log callbacks, Quit), Time, Debug and Screen.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback logCallback;
        internal static string dataPathValue = Directory.GetCurrentDirectory().Replace('\\', '/') + "/Data";
        internal static string persistentDataPathValue;
        internal static string loadedLevelNameValue = "";
        internal static int loadedLevelValue;

        /// <summary>
        /// Always WindowsPlayer, whatever machine runs this stub, just as isEditor and
        /// isMobilePlatform are always false; Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string dataPath { get { return dataPathValue; } }
        public static string persistentDataPath
        {
            get
            {
                if (persistentDataPathValue == null)
                {
                    // A folder under the system temp path named by the process id and made on
                    // first read; Unity uses a fixed per-product folder that outlives the process.
                    persistentDataPathValue = Path.Combine(Path.GetTempPath(), "unity-data-" + Environment.ProcessId).Replace('\\', '/');
                    Directory.CreateDirectory(persistentDataPathValue);
                }
                return persistentDataPathValue;
            }
        }
        public static string temporaryCachePath { get { return persistentDataPath + "/Cache"; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string loadedLevelName { get { return loadedLevelNameValue; } }
        public static int loadedLevel { get { return loadedLevelValue; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        public static void LoadLevel(int index) { string n = Engine.SceneName(index); if (n != null) Engine.RequestLevel(n); else Debug.LogError("Level " + index + " couldn't be loaded."); }
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { logCallback = handler; }
        public static void Quit() { Engine.RequestQuit(); }

        internal static void Report(string condition, string stackTrace, LogType type)
        {
            LogCallback cb = logCallback;
            if (cb == null) return;
            logCallback = null;
            try { cb(condition, stackTrace, type); } catch (Exception e) { Console.Error.WriteLine(e); }
            finally { if (logCallback == null) logCallback = cb; }
        }
    }

    /// <summary>
    /// Time moves only by the step the Engine passes in, scaled by timeScale, and maximumDeltaTime
    /// never caps it as Unity caps deltaTime; smoothDeltaTime equals deltaTime, and
    /// realtimeSinceStartup follows simulated unscaled time, not the wall clock.
    /// </summary>
    public static class Time
    {
        internal static double timeD, unscaledD, levelLoadTime;
        internal static int frame;
        static float delta, unscaledDelta;

        public static float time { get { return (float)timeD; } }
        public static float deltaTime { get { return delta; } }
        public static float smoothDeltaTime { get { return delta; } }
        public static float unscaledTime { get { return (float)unscaledD; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float realtimeSinceStartup { get { return (float)unscaledD; } }
        public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadTime); } }
        public static int frameCount { get { return frame; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        internal static void BeginFrame(float step)
        {
            frame++;
            unscaledDelta = step;
            delta = step * timeScale;
            unscaledD += step;
            timeD += delta;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void Log(object message, Object context) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error); }
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
            Application.Report(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void Break() { }
        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Report(text, "", type);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 at 320 dpi, and SetResolution ignores its arguments, where Unity
        /// changes the resolution.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static void SetResolution(int w, int h, bool full) { }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Profiler
    {
        public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
    }

}
