// Stand-in for the Unity engine (UnityEngine): Debug, Time, Application, Screen.
using System;

namespace UnityEngine
{
    // Every line goes to Host.Output: Log as is, LogWarning with "Warning: ", LogError and
    // exceptions with "Error: ".
    public static class Debug
    {
        public static void Log(object message) { Write(Str(message)); }
        public static void LogWarning(object message) { Write("Warning: " + Str(message)); }
        public static void LogError(object message) { Write("Error: " + Str(message)); }
        public static void LogException(Exception e) { Write("Error: " + e.GetType().Name + ": " + e.Message + Where(e)); }
        /// <summary>
        /// Draws nothing here, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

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
        internal static double timeD;
        /// <summary>
        /// A fixed step times timeScale, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime { get { return Host.FrameTime * timeScale; } }
        public static int frameCount { get; internal set; }
        internal static void Reset()
        {
            timeScale = 1; timeD = 0;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>
        /// Only logs a line, where Unity would quit the player or open the link.
        /// </summary>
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
    }
}
