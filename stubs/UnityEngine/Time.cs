// Stand-in for the Unity engine: Time, advancing by a fixed step each frame.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static float s_Time;
        static float s_UnscaledTime;
        static int s_FrameCount;
        static float s_TimeScale = 1f;

        /// <summary>
        /// deltaTime and time grow by the fixed Engine.FrameTime each frame, unlike Unity, where
        /// they follow real frame time.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime * s_TimeScale; } }
        public static float time { get { return s_Time; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

        internal static void Advance()
        {
            s_FrameCount++;
            s_Time += deltaTime;
            s_UnscaledTime += Engine.FrameTime;
        }

        internal static void Reset()
        {
            s_Time = 0f;
            s_UnscaledTime = 0f;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            s_Clock.Restart();
        }
    }
}
