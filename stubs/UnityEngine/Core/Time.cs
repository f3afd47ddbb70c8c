// Stand-in for the Unity engine: Time, driven by StandInHost.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;

        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_Time;
        internal static float s_UnscaledTime;
        internal static float s_LevelLoadTime;
        internal static int s_FrameCount;

        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float time { get { return s_Time; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        /// <summary>
        /// Here this is the sum of host frame steps and holds still within a frame, while Unity's
        /// value is real elapsed time.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float step)
        {
            if (step < 0f) step = 0f;
            s_FrameCount++;
            s_UnscaledDeltaTime = step;
            s_DeltaTime = step * s_TimeScale;
            s_UnscaledTime += step;
            s_Time += s_DeltaTime;
        }

        internal static void ResetAll()
        {
            s_TimeScale = 1f;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_Time = 0f;
            s_UnscaledTime = 0f;
            s_LevelLoadTime = 0f;
            s_FrameCount = 0;
        }
    }
}
