// Stand-in for the Unity engine: Time (frame clocks driven by Host.Step).
namespace UnityEngine
{
    public static class Time
    {
        static double scaledClock, unscaledClock;
        static float scale = 1f;

        public static float deltaTime { get; private set; } = 1f / 60f;
        public static float unscaledDeltaTime { get; private set; } = 1f / 60f;
        public static float time { get { return (float)scaledClock; } }
        public static float unscaledTime { get { return (float)unscaledClock; } }
        /// <summary>A simulated clock: the sum of the frames' unscaled lengths (deterministic in tests).</summary>
        public static float realtimeSinceStartup { get { return (float)unscaledClock; } }
        public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * scale;
            unscaledClock += seconds;
            scaledClock += deltaTime;
        }

        internal static void ResetClocks()
        {
            scaledClock = unscaledClock = 0;
            scale = 1f;
            deltaTime = unscaledDeltaTime = 1f / 60f;
        }
    }
}
