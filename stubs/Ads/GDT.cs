// Stand-in for the Tencent GDT ad SDK (rewarded video and splash): an ad loads at once and, when shown, plays to the end.
using UnityEngine;

namespace Tencent.GDT
{
    public static class GDTSDKManager
    {
        public static void Init(string appId)
        {
            Debug.Log("GDT init " + appId);
        }
    }

    public sealed class AdError
    {
        /// <summary>
        /// The code given when an ad is shown with none loaded.
        /// </summary>
        internal const int NoAdLoaded = 5002;
        private int code;
        private string message;

        public AdError(int code, string message)
        {
            this.code = code;
            this.message = message;
        }

        public int GetErrorCode()
        {
            return code;
        }

        public string GetErrorMsg()
        {
            return message;
        }
    }

    public interface IRewardVideoAdListener
    {
        void OnAdLoaded();
        void OnVideoCached();
        void OnAdShown();
        void OnAdExposured();
        void OnRewarded();
        void OnVideoCompleted();
        void OnAdClosed();
        void OnError(AdError error);
    }

    /// <summary>
    /// One rewarded video for a placement. LoadAd loads it at once; ShowAD shows a loaded ad once.
    /// </summary>
    public sealed class RewardVideoAd
    {
        private string placementId;
        private IRewardVideoAdListener listener;
        private bool loaded;

        public RewardVideoAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void SetListener(IRewardVideoAdListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// No sound plays here either way.
        /// </summary>
        public void SetVideoMuted(bool muted)
        {
        }

        public void LoadAd()
        {
            loaded = true;
            if (listener != null)
            {
                listener.OnAdLoaded();
                listener.OnVideoCached();
            }
        }

        /// <summary>
        /// No price level is known without an ad network.
        /// </summary>
        public string GetECPMLevel()
        {
            return "";
        }

        /// <summary>
        /// Plays the loaded video to the end: shown, exposed, rewarded, completed, closed. With no
        /// ad loaded (never loaded, or already shown) the listener gets an error.
        /// </summary>
        public void ShowAD()
        {
            if (listener == null)
            {
                return;
            }
            if (!loaded)
            {
                listener.OnError(new AdError(AdError.NoAdLoaded, "no ad loaded for " + placementId));
                return;
            }
            loaded = false;
            listener.OnAdShown();
            listener.OnAdExposured();
            listener.OnRewarded();
            listener.OnVideoCompleted();
            listener.OnAdClosed();
        }
    }

    public interface ISplashAdListener
    {
        void OnAdLoaded();
        void OnError(AdError error);
        void OnAdExposured();
        void OnAdShown();
        void OnAdClosed();
        void OnAdTick(long leftTimeMs);
    }

    /// <summary>
    /// A splash ad for a position. LoadAd loads it at once; Show shows it for SplashTimeMs,
    /// ticking each second, then closes it.
    /// </summary>
    public sealed class SplashAd
    {
        private const long SplashTimeMs = 5000;
        private string posId;
        private ISplashAdListener listener;
        private bool loaded;

        public SplashAd(string posId)
        {
            this.posId = posId;
        }

        public void SetListener(ISplashAdListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// The longest wait for an ad; loading here never waits.
        /// </summary>
        public void SetFetchDelay(int fetchDelayMs)
        {
        }

        /// <summary>
        /// A custom skip button; the splash here has none to replace.
        /// </summary>
        public void SetSkipView(AndroidJavaObject skipView)
        {
        }

        public void LoadAd()
        {
            loaded = true;
            if (listener != null)
            {
                listener.OnAdLoaded();
            }
        }

        /// <summary>
        /// Caches an ad for a later splash; nothing is kept or reported.
        /// </summary>
        public void Preload()
        {
        }

        /// <summary>
        /// The container is the Android view to show in; there is none here, and none is needed.
        /// </summary>
        public void Show(AndroidJavaObject container)
        {
            if (listener == null)
            {
                return;
            }
            if (!loaded)
            {
                listener.OnError(new AdError(AdError.NoAdLoaded, "no splash ad loaded for " + posId));
                return;
            }
            loaded = false;
            listener.OnAdShown();
            listener.OnAdExposured();
            for (long left = SplashTimeMs - 1000; left >= 0; left -= 1000)
            {
                listener.OnAdTick(left);
            }
            listener.OnAdClosed();
        }
    }
}
