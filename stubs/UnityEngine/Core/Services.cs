// Stand-in for Unity's Time, Application, Screen, Input, Debug (engine not available here): values set or driven by EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_time, s_deltaTime, s_smoothDeltaTime, s_realtime;
        internal static int s_frameCount;

        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float smoothDeltaTime { get { return s_smoothDeltaTime; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            s_frameCount++;
            // realtimeSinceStartup advances only by the dt passed to Advance, not by wall-clock
            // time as in Unity, though it still ignores timeScale.
            s_realtime += dt;
            s_deltaTime = dt * timeScale;
            s_time += s_deltaTime;
            s_smoothDeltaTime = s_frameCount == 1 ? s_deltaTime : s_smoothDeltaTime + (s_deltaTime - s_smoothDeltaTime) * 0.2f;
        }

        internal static void Clear()
        {
            s_time = s_deltaTime = s_smoothDeltaTime = s_realtime = 0f;
            s_frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Application
    {
        public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsPath; } }
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static bool isPlaying { get { return true; } }
        public static bool runInBackground { get; set; }

        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return EngineHost.ScreenWidth; } }
        public static int height { get { return EngineHost.ScreenHeight; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class Input
    {
        internal static Vector3 s_mouse;
        internal static bool s_held, s_down, s_up;
        internal static readonly Queue<KeyValuePair<Vector3, bool>> s_pending = new Queue<KeyValuePair<Vector3, bool>>();

        public static Vector3 mousePosition { get { return s_mouse; } }
        /// <summary>
        /// acceleration is a fixed value in this stub; Unity reads it from the device's
        /// accelerometer.
        /// </summary>
        public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }

        /// <summary>
        /// Only button 0 can ever report as held, pressed or released here; Unity also reports the
        /// right (1) and middle (2) mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }

        // One queued SetMouse state is applied per frame, so a press and a release show as two frames.
        internal static void NextFrame()
        {
            bool was = s_held;
            if (s_pending.Count > 0)
            {
                KeyValuePair<Vector3, bool> p = s_pending.Dequeue();
                s_mouse = p.Key;
                s_held = p.Value;
            }
            s_down = s_held && !was;
            s_up = !s_held && was;
        }

        internal static void Clear()
        {
            s_pending.Clear();
            s_mouse = Vector3.zero;
            s_held = s_down = s_up = false;
        }
    }

    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }
}
