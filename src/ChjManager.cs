/*
 * Loads and shows one rewarded video ad at a time through the ad SDK, keeping the latest loaded ad
 * in rewardAd. Start requests the first load, and the SDK's load callback stores the ad and
 * attaches an interaction listener, after which ShowRewardAd can play it. When the video
 * completes, the listener only sets BReward; the next Update clears that flag and calls
 * AdManager.instance.ShowAdBack once. Closing the ad disposes it and immediately starts loading
 * the next one.
 */
using ByteDance.Union;
using UnityEngine;

public class ChjManager : MonoBehaviour
{
    private AdNative adNative;
    private RewardVideoAd rewardAd;

    /// <summary>
    /// Set in Awake, so GetInstance returns null before any ChjManager has woken, and the last one
    /// to wake afterwards.
    /// </summary>
    private static ChjManager Instance;
    private string information;
    /// <summary>
    /// Raised by OnVideoComplete and consumed by Update, so each completion gives one ShowAdBack
    /// call on a later frame.
    /// </summary>
    public bool BReward;
    public static ChjManager GetInstance()
    {
        return Instance;
    }
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        LoadRewardAd();
    }
    public void LoadRewardAd()
    {
        // 要加载一个新广告，请确保销毁旧广告
        if (rewardAd != null)
        {
            rewardAd.Dispose();
            rewardAd = null;
        }

        string codeId = "YOUR_CODE_ID";
         /* 
          * 当请求广告至返回需要2-3s的时间，请不要连续点击按钮
          * 加载望连广告，获得一个RewardVideoAd的新实例，可以展示。
          * 连续点击加载广告会导致加载超时，只以最后一次点击加载为准。
          * 尽量避免重复加载，反复展示
          */
        AdSlot slot = new AdSlot.Builder()
            .SetCodeId(codeId)
            .SetSupportDeepLink(true)
            //此为游戏开发者的唯一标识，穿山甲将通过此id进行数据分析，定制个性化广告。若不重要，直接传""即可
            .SetUserID(SystemInfo.deviceUniqueIdentifier)
            //透传给三方广告的激励视频参数。
            .SetMediaExtra("media_extra")
            .SetOrientation(AdOrientation.Vertical)
            .Build();
        // The load is asynchronous: rewardAd stays null until OnRewardVideoAdLoad stores the new
        // ad, so ShowRewardAd returns false in the meantime.
        AdNative.LoadRewardVideoAd(slot, new RewardVideoAdListener(this));
    }
    private void Update()
    {
        if(BReward)
        {
            BReward = false;
            AdManager.instance.ShowAdBack();
        }    
    }
    /// <summary>
    /// Returns true as soon as the show call is made; false only means no loaded ad is stored yet.
    /// </summary>
    public bool ShowRewardAd()
    {
        //判断广告是否加载，未加载时进行提示
        if (rewardAd == null)
        {
            Debug.LogError("请先加载广告");
            information = "请先加载广告";
            return false;
        }
        information = "播放广告";
        rewardAd.ShowRewardVideoAd();
        return true;
    }
    /// <summary>
    /// Creates the native loader once and reuses it, but asks for permissions again on every
    /// access.
    /// </summary>
    private AdNative AdNative
    {
        get
        {
            if (adNative == null)
            {
                adNative = SDK.CreateAdNative();
            }
            SDK.RequestPermissionIfNecessary();
            return adNative;
        }
    }

    //------------------------广告回调方法------------------------//

    //广告激励监听
    private sealed class RewardVideoAdListener : IRewardVideoAdListener
    {
        private ChjManager example;

        public RewardVideoAdListener(ChjManager example)
        {
            this.example = example;
        }

        //广告加载失败时的回调
        public void OnError(int code, string message)
        {
            Debug.LogError("OnRewardError: " + message);
            example.information = "OnRewardError: " + message;
        }

        //激励视频广告素材加载到之后的回调，
        //ad包含了广告相关的信息，例如title，description，imageMode等，
        //可以通过这个接口获取广告的视图，设置视频广告的交互回调。
        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            Debug.Log("OnRewardVideoAdLoad");
            example.information = "OnRewardVideoAdLoad";
            // The interaction listener gets the same ChjManager, so its close and completion
            // callbacks act on this manager's fields.
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(example));
            // From here on ShowRewardAd accepts the request.
            example.rewardAd = ad;
        }

        //激励视频广告 Express 广告资源加载完成回调，仅拉取Express广告返回时会被触发
        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
        }

        //激励视频广告素材和视频资源全部缓存到本地回调
        public void OnRewardVideoCached()
        {
            Debug.Log("OnRewardVideoCached");
        }
    }

    private sealed class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        private ChjManager example;
        public RewardAdInteractionListener(ChjManager example)
        {
            this.example = example;
        }

        //视频播放页显示回调
        public void OnAdShow()
        {
            Debug.Log("rewardVideoAd show");
        }

        //视频上的区域被点击回调
        public void OnAdVideoBarClick()
        {
            Debug.Log("rewardVideoAd bar click");
        }

        //视频关闭的回调
        public void OnAdClose()
        {
            Debug.Log("rewardVideoAd close");
            example.information = "rewardVideoAd close";
            // The ad that just closed is disposed here, as LoadRewardAd then finds rewardAd null.
            if (example.rewardAd != null)
            {
                example.rewardAd.Dispose();
            }
            example.rewardAd = null;   // 旧的广告将无法使用，可以使用示例中的此方法、或销毁旧广告
            example.LoadRewardAd();   // 加载新的广告为下一次广告展示做准备
        }

        //视频播放完成回调
        public void OnVideoComplete()
        {
            Debug.Log("rewardVideoAd complete");
            // Only sets the flag; the reward call runs in ChjManager.Update.
            example.BReward = true;
        }

        //视频视频播放失败回调
        public void OnVideoError()
        {
            Debug.LogError("rewardVideoAd error");
        }

        //视频播放完成后，奖励验证回调，rewardVerify：是否有效，rewardAmount：奖励梳理，rewardName：奖励名称
        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            // Only logs; the reward path here is driven by OnVideoComplete, not by this
            // verification result.
            Debug.Log("verify:" + rewardVerify +  " amount:" + rewardAmount +  " name:" + rewardName);
        }
    }

}
