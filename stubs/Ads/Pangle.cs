// Stand-in for the Pangle (ByteDance.Union) rewarded-video SDK: an ad loads at once and, when shown, is watched to the end.
namespace ByteDance.Union
{
    public enum AdOrientation
    {
        Vertical,
    }

    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }

        /// <summary>
        /// No device permissions to ask for here.
        /// </summary>
        public static void RequestPermissionIfNecessary()
        {
        }
    }

    /// <summary>
    /// What an ad request asks for; made with AdSlot.Builder. Nothing here depends on its
    /// settings, so the builder keeps none of them.
    /// </summary>
    public sealed class AdSlot
    {
        public sealed class Builder
        {
            public Builder SetCodeId(string codeId)
            {
                return this;
            }

            public Builder SetSupportDeepLink(bool support)
            {
                return this;
            }

            public Builder SetUserID(string userId)
            {
                return this;
            }

            public Builder SetMediaExtra(string mediaExtra)
            {
                return this;
            }

            public Builder SetOrientation(AdOrientation orientation)
            {
                return this;
            }

            public AdSlot Build()
            {
                return new AdSlot();
            }
        }
    }

    public sealed class AdNative
    {
        /// <summary>
        /// The ad loads at once: the listener hears of it before this returns.
        /// </summary>
        public void LoadRewardVideoAd(AdSlot slot, IRewardVideoAdListener listener)
        {
            listener.OnRewardVideoAdLoad(new RewardVideoAd());
            listener.OnRewardVideoCached();
        }
    }

    /// <summary>
    /// A loaded ad; the game shows each one once.
    /// </summary>
    public sealed class RewardVideoAd
    {
        private IRewardAdInteractionListener listener;

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// Plays the video to the end: shown, completed, reward verified, closed.
        /// </summary>
        public void ShowRewardVideoAd()
        {
            if (listener == null)
            {
                return;
            }
            listener.OnAdShow();
            listener.OnVideoComplete();
            listener.OnRewardVerify(true, 0, "");
            listener.OnAdClose();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The express kind of rewarded ad; only ever handed to a listener, never loaded here.
    /// </summary>
    public sealed class ExpressRewardVideoAd
    {
    }

    public interface IRewardVideoAdListener
    {
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdClose();
        void OnVideoComplete();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }
}
