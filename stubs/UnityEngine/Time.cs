// Stand-in for Unity's Time: simulated frame time, advanced by Application.RunFrame at 1/targetFrameRate a frame.
namespace UnityEngine
{
    public class Time
    {
        internal static double s_Time;
        static double s_UnscaledTime;
        static float s_DeltaTime;
        static float s_UnscaledDeltaTime;
        static float s_TimeScale = 1f;
        const float FixedDeltaTime = 0.02f;
        static int s_FrameCount;

        /// <summary>
        /// Seconds of scaled time since the start (stops while timeScale is 0).
        /// </summary>
        public static float time
        {
            get { return (float)s_Time; }
        }

        public static float deltaTime
        {
            get { return s_DeltaTime; }
        }

        public static float unscaledTime
        {
            get { return (float)s_UnscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        /// <summary>
        /// Fixed at 0.02 with no setter here; Unity lets fixedDeltaTime be set.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return FixedDeltaTime; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void Advance()
        {
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            s_FrameCount++;
            s_UnscaledDeltaTime = 1f / fps;
            s_DeltaTime = s_UnscaledDeltaTime * s_TimeScale;
            s_UnscaledTime += s_UnscaledDeltaTime;
            s_Time += s_DeltaTime;
        }
    }
}
