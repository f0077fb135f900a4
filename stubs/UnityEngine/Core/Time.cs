// Stand-in for the Unity engine (UnityEngine): Time, the clock the frame loop advances.
namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta, scaledTime, realTime, fixedTimeValue;
        internal static bool inFixedStep;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime * timeScale : frameDelta * timeScale; } }
        public static float unscaledDeltaTime { get { return frameDelta; } }
        public static float time { get { return inFixedStep ? fixedTimeValue : scaledTime; } }
        public static float fixedTime { get { return fixedTimeValue; } }
        public static float unscaledTime { get { return realTime; } }
        /// <summary>
        /// Real time here is the sum of the frame deltas passed to BeginFrame, not the wall clock
        /// Unity reads.
        /// </summary>
        public static float realtimeSinceStartup { get { return realTime; } }
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;

        internal static void BeginFrame(float dt)
        {
            frameDelta = dt;
            scaledTime += dt * timeScale;
            fixedTimeValue = scaledTime;
            realTime += dt;
            frameCount++;
        }
        internal static void ResetClock()
        {
            frameDelta = scaledTime = realTime = fixedTimeValue = levelLoadTime = 0f;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; inFixedStep = false;
        }
    }
}
