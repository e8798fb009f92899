// Stand-in for the GDT SDK demo's helpers that SplashExample uses (placement ids, log tag, the Android ad container).
using UnityEngine;

namespace Tencent.GDT
{
    public static class Constants
    {
        public const string splashPosId = "YOUR_SPLASH_POS_ID";
        public const string splashVideoPosId = "YOUR_SPLASH_VIDEO_POS_ID";
        public const string tagForLog = "gdt splash";
    }

    public static class AndroidDemoUtils
    {
        /// <summary>
        /// There is no Android view to hold a splash here, so there is no container: null.
        /// </summary>
        public static AndroidJavaObject NewAdContainer()
        {
            return null;
        }

        public static void ShowView(AndroidJavaObject view, bool visible)
        {
        }
    }
}
