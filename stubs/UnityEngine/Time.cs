// Stand-in for the Unity engine (UnityEngine): Time, the simulated clock that Engine.RunFrame advances.
// Not the real engine.
namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        internal static double timeD;
        internal static double unscaledTimeD;

        /// <summary>The last frame's length in scaled seconds.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>The last frame's length in real (unscaled) seconds.</summary>
        public static float unscaledDeltaTime { get; internal set; }

        /// <summary>Scaled seconds since the start.</summary>
        public static float time
        {
            get { return (float)timeD; }
        }

        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void ResetState()
        {
            timeD = 0;
            unscaledTimeD = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }
}
