// Stand-in for the Unity engine (not the engine): Time, advanced by the host's frame loop. Inside
// FixedUpdate, time and deltaTime are those of the fixed step, as in the engine.
namespace UnityEngine
{
    public static class Time
    {
        static double now, fixedNow, levelStart;
        static float frameDelta, realFrameDelta;
        static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return realFrameDelta; } }
        public static float timeSinceLevelLoad { get { return (float)((inFixedStep ? fixedNow : now) - levelStart); } }

        internal static void Reset()
        {
            now = fixedNow = levelStart = 0;
            frameDelta = realFrameDelta = 0f;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void LevelLoaded() { levelStart = now; }

        internal static void BeginFrame(float realDelta)
        {
            realFrameDelta = realDelta;
            frameDelta = realDelta * timeScale;
            now += frameDelta;
        }

        // True while another fixed step fits into the time passed so far.
        internal static bool BeginFixedStep()
        {
            if (fixedNow + fixedDeltaTime > now + 1e-7) return false;
            fixedNow += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }

        internal static void EndFixedStep() { inFixedStep = false; }
    }
}
