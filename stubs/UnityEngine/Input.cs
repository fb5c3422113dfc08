// Stand-in for the Unity engine (UnityEngine): Input set by the host (axes, buttons, keys, touches), KeyCode, Cursor.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase { Moved = 1, Ended = 3 }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum CursorLockMode { Locked = 1 }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Input
    {
        // A held control: when it went down (the frame in which that shows).
        class Control { public bool held; public int downFrame = -1; }

        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, Control> buttons = new Dictionary<string, Control>();
        static readonly Dictionary<KeyCode, Control> keys = new Dictionary<KeyCode, Control>();
        static readonly List<Touch> touchList = new List<Touch>();

        // ---- Host setters; a press or release shows in the next frame's GetXxxDown/Up ----
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool down) { Set(Get(buttons, name), down); }
        public static void SetKey(KeyCode key, bool down) { Set(Get(keys, key), down); }
        public static void SetTouches(params Touch[] current) { touchList.Clear(); touchList.AddRange(current); }

        internal static void EngineReset()
        {
            axes.Clear();
            buttons.Clear();
            keys.Clear();
            touchList.Clear();
        }

        static Control Get<K>(Dictionary<K, Control> d, K k)
        {
            Control c;
            if (!d.TryGetValue(k, out c)) d[k] = c = new Control();
            return c;
        }

        static void Set(Control c, bool down)
        {
            if (c.held == down) return;
            c.held = down;
            // Time.frameCount counts up as a frame begins, so the next frame is frameCount + 1.
            int next = Time.frameCount + 1;
            if (down) c.downFrame = next;
        }

        static Control Find<K>(Dictionary<K, Control> d, K k) { Control c; return d.TryGetValue(k, out c) ? c : null; }

        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }

        public static bool GetButtonDown(string buttonName) { Control c = Find(buttons, buttonName); return c != null && c.downFrame == Time.frameCount; }

        public static bool GetKeyDown(KeyCode key) { Control c = Find(keys, key); return c != null && c.downFrame == Time.frameCount; }

        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
    }
}
