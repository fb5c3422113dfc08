// Stand-in for the Unity engine (UnityEngine): Debug, Time, Application, Screen.
using System;

namespace UnityEngine
{
    // Every line goes to Host.Output: Log as is, LogWarning with "Warning: ", LogError and
    // exceptions with "Error: ".
    public static class Debug
    {
        public static void Log(object message) { Write(Str(message)); }
        public static void Log(object message, Object context) { Write(Str(message)); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: " + Str(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write("Error: " + Str(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Write("Error: " + e.GetType().Name + ": " + e.Message + Where(e)); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + Str(message)); }

        static string Str(object o) { return o == null ? "Null" : o.ToString(); }
        static string Where(Exception e)
        {
            var st = new System.Diagnostics.StackTrace(e, false);
            for (int i = 0; i < st.FrameCount; i++)
            {
                var m = st.GetFrame(i).GetMethod();
                if (m != null && m.DeclaringType != null && m.DeclaringType.Assembly != typeof(Debug).Assembly)
                {
                    System.Type t = m.DeclaringType;
                    string n = m.Name;
                    if (t.Name.StartsWith("<") && t.DeclaringType != null) { n = t.Name.Substring(1, Math.Max(0, t.Name.IndexOf('>') - 1)); t = t.DeclaringType; }
                    return " (at " + t.Name + "." + n + ")";
                }
            }
            return "";
        }
        static void Write(string line)
        {
            Action<string> o = Host.Output;
            if (o != null) o(line); else Console.WriteLine(line);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = Host.FrameTime;
        public static float maximumDeltaTime = 0.3333333f;
        internal static double timeD, unscaledD;
        internal static bool inFixed;
        public static float deltaTime { get { return Host.FrameTime * timeScale; } }
        public static float fixedTime { get { return (float)timeD; } }
        public static float unscaledDeltaTime { get { return Host.FrameTime; } }
        public static float fixedUnscaledDeltaTime { get { return Host.FrameTime; } }
        public static float time { get { return (float)timeD; } }
        public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadTime); } }
        internal static double levelLoadTime;
        public static float unscaledTime { get { return (float)unscaledD; } }
        public static float realtimeSinceStartup { get { return (float)unscaledD; } }
        public static int frameCount { get; internal set; }
        internal static void Reset()
        {
            timeScale = 1; fixedDeltaTime = Host.FrameTime; timeD = 0; unscaledD = 0; levelLoadTime = 0;
            frameCount = 0; inFixed = false;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        public static string productName = "Game";
        public static string identifier = "com.game";
        public static string persistentDataPath = "/tmp";
        public static void Quit() { Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static float dpi = 160;
        public static bool fullScreen = true;
    }
}
