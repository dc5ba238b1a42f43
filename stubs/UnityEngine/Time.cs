// Stand-in for the Unity engine (UnityEngine.dll): Time, following the real clock; the player loop in EngineHost
// advances it once a frame. Not the engine; only what the game's scripts call.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        const float MaximumDeltaTime = 1f / 3f;

        static Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrame;
        static float s_Time;
        static float s_DeltaTime;
        static float s_UnscaledDeltaTime;
        static float s_LevelLoadTime;
        static int s_FrameCount;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;
        internal static bool s_InFixedUpdate;

        internal static void BeginFrame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            s_UnscaledDeltaTime = (float)(now - s_LastFrame);
            s_LastFrame = now;
            // The cap is a fixed 1/3 second here, while Unity exposes it as the settable
            // Time.maximumDeltaTime.
            s_DeltaTime = System.Math.Min(s_UnscaledDeltaTime, MaximumDeltaTime) * s_TimeScale;
            s_Time += s_DeltaTime;
            s_FrameCount++;
        }

        internal static void LevelLoaded()
        {
            s_LevelLoadTime = s_Time;
        }

        public static float time
        {
            // This always returns the frame clock, even while s_InFixedUpdate is set, whereas
            // Unity returns the fixed-step time when read inside FixedUpdate.
            get { return s_Time; }
        }

        public static float deltaTime
        {
            get { return s_InFixedUpdate ? s_FixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_Clock.Elapsed.TotalSeconds; }
        }

        public static float timeSinceLevelLoad
        {
            get { return s_Time - s_LevelLoadTime; }
        }

        internal static int frameCount
        {
            get { return s_FrameCount; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }
    }
}
