// Stand-in for UnityEngine.Time (the Unity engine is not available here).
namespace UnityEngine
{
    /// <summary>
    /// Simulated time: every frame is 1/60 s of unscaled time and 1/60 * timeScale of scaled
    /// time; nothing reads the wall clock. Times advance at the end of each Engine.Step, so the
    /// first frame runs at time 0. Inside FixedUpdate, deltaTime is fixedDeltaTime.
    /// </summary>
    public static class Time
    {
        internal const float FrameStep = 1f / 60f;
        internal const double Epsilon = 1e-6;

        internal static double timeD;          // scaled seconds since the start
        internal static double unscaledTimeD;  // unscaled seconds since the start
        internal static bool inFixedStep;
        static float timeScaleField = 1f;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : FrameStep * timeScaleField;

        public static float unscaledDeltaTime => FrameStep;

        public static float fixedDeltaTime { get; set; } = FrameStep;

        public static float timeScale
        {
            get => timeScaleField;
            set => timeScaleField = value < 0f ? 0f : value;
        }

        public static float time => (float)timeD;

        public static float unscaledTime => (float)unscaledTimeD;

        /// <summary>Unscaled simulated time, like unscaledTime.</summary>
        public static float realtimeSinceStartup => (float)unscaledTimeD;

        public static int frameCount { get; internal set; }

        internal static void Advance()
        {
            timeD += FrameStep * timeScaleField;
            unscaledTimeD += FrameStep;
            frameCount++;
        }

        internal static void ResetTime()
        {
            timeD = 0;
            unscaledTimeD = 0;
            frameCount = 0;
            timeScaleField = 1f;
            fixedDeltaTime = FrameStep;
            inFixedStep = false;
        }
    }
}
