// Stand-in for Unity's Time (UnityEngine): game time advanced by EngineHost.Step (deltaTime = dt * timeScale).
namespace UnityEngine
{
    public static class Time
    {
        static float timeValue, deltaValue, realtime;
        static int frames;
        internal static float levelLoadTime;

        public static float time { get { return timeValue; } }
        public static float deltaTime { get { return deltaValue; } }
        /// <summary>
        /// Counts only stepped frame time, not the wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return realtime; } }
        public static float timeSinceLevelLoad { get { return timeValue - levelLoadTime; } }
        public static int frameCount { get { return frames; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void BeginFrame(float dt)
        {
            if (dt < 0f) dt = 0f;
            frames++;
            deltaValue = dt * timeScale;
            timeValue += deltaValue;
            realtime += dt;
        }

    }
}
