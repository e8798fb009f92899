/*
 * Drives rewarded video ads through a second ad SDK using static flags that the SDK callbacks set
 * and Update consumes. Start initializes the SDK and raises bClose, so the first Update starts a
 * load. Each load builds a fresh RewardVideoAd with a listener whose OnAdLoaded sets isLoaded, and
 * only then does ShowRewardVideoAd play it. OnRewarded raises bReward, which Update turns into one
 * AdManager.instance.ShowAdBack call; OnAdClosed raises bClose, so the next Update loads a
 * replacement. Because the flags are static, every GDTManager shares them and the first Update to
 * run consumes them.
 */
using UnityEngine;
using Tencent.GDT;


public class GDTManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it is null for code that runs before this
    /// component's Start.
    /// </summary>
    public static GDTManager instance;
    /// <summary>
    /// Not changed here, so SetVideoMuted receives !true, i.e. false, and ads play with sound.
    /// </summary>
    private bool volumeOn = true;
    public static bool bReward = false;
    public static bool bClose = false;
   
    //广告接口
    private RewardVideoAd rewardVideoAd;
    /// <summary>
    /// Static so the nested listener, which holds no manager reference, can set it.
    /// </summary>
    private static bool isLoaded; // 广告加载成功的标志
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        GDTSDKManager.Init("YOUR_APP_ID");
        // Routes the first load through the same Update path used after an ad closes.
        bClose = true;

    }
    
    // Update is called once per frame
    private void Update()
    {
      if(bReward)
      {
            bReward = false;
            AdManager.instance.ShowAdBack();
      }
      if(bClose)
      {
            bClose = false;
            LoadRewardVideoAd();
      }      
    }
    
    //加载广告
    public void LoadRewardVideoAd()
    {
        // Cleared before the new ad exists, so ShowRewardVideoAd refuses until this load's
        // OnAdLoaded fires.
        isLoaded = false;
        rewardVideoAd = new RewardVideoAd("YOUR_PLACEMENT_ID");
        rewardVideoAd.SetListener(new ExampleRewardVideoADListener());
        rewardVideoAd.SetVideoMuted(!volumeOn);
        rewardVideoAd.LoadAd();
    }
   
    //显示广告
    public bool ShowRewardVideoAd()
    {
        //播放广告
        if (rewardVideoAd == null || !isLoaded)
        {
            string msg = "请先加载广告";
            // This message overwrites the first whenever isLoaded is false, so the first is logged
            // only when rewardVideoAd is null but isLoaded is true.
            if (isLoaded == false)
            {
                msg = "等待广告加载完成";
            }

            UnityEngine.Debug.LogError(msg);
            return false;
        }

        UnityEngine.Debug.LogError("rewardad ecpmlevel=" + rewardVideoAd.GetECPMLevel());
        rewardVideoAd.ShowAD();       
        return true;
    }

    //广告回调类
    /// <summary>
    /// 激励视频广告回调示例
    /// </summary>
    private sealed class ExampleRewardVideoADListener : IRewardVideoAdListener
    {
        private string tagForLog = "unit gdt";

        /// <summary>
        /// 视频广告加载完成，广告素材已经缓存成功，可以调用ShowAD来展示广告了
        /// </summary>
        public void OnAdLoaded()
        {
            // Lets ShowRewardVideoAd proceed; nothing here starts the show.
            isLoaded = true; // 标志置为true
            string message = "OnAdLoaded";
            ToastPlugin.ToastHelper.ShowToast(message);
            Debug.unityLogger.Log(tagForLog, message);
        }

        /// <summary>
        /// 视频素材缓存成功，可用于全屏广告展示（调用ShowAD）时不再有 loading。
        /// 仅视频素材类广告会触发该回调。
        ///
        /// 全屏视频广告在调用 LoadAD 接口成功后，会进行视频素材预加载（PreLoad），预加载完成后触发该回调。
        /// </summary>
        public void OnVideoCached()
        {
            string message = "OnVideoCached";
            ToastPlugin.ToastHelper.ShowToast(message);
            Debug.unityLogger.Log(tagForLog, message);
        }

        /// <summary>
        /// 广告曝光时回调
        /// </summary>
        public void OnAdShown()
        {
            string message = "OnAdShown";
            ToastPlugin.ToastHelper.ShowToast(message);
            Debug.unityLogger.Log(tagForLog, message);
        }

        /// <summary>
        /// 广告曝光成功并得到曝光上报的回调
        /// 用来告诉接入方，ADN广告曝光成功的消息触达到了腾讯广告SDK
        /// </summary>
        public void OnAdExposured()
        {
            string message = "OnAdExposured";
            ToastPlugin.ToastHelper.ShowToast(message);
            Debug.unityLogger.Log(tagForLog, message);
        }

        /// <summary>
        /// 激励视频广告奖励回调，通知游戏发放奖励
        /// </summary>
        public void OnRewarded()
        {
            string message = "OnRewarded";
            ToastPlugin.ToastHelper.ShowToast(message);
            Debug.unityLogger.Log(tagForLog, message);
            // Only raises the static flag; ShowAdBack is called on the next GDTManager.Update, not
            // inside this callback.
            bReward = true;
        }

        /// <summary>
        /// 广告被点击
        /// </summary>
        public void OnAdClicked()
        {
            string message = "OnAdClicked";
            ToastPlugin.ToastHelper.ShowToast(message);
            Debug.unityLogger.Log(tagForLog, message);
        }

        /// <summary>
        /// 广告的视频播放完成时回调
        /// 可用来判断视频是否播放完毕
        /// </summary>
        public void OnVideoCompleted()
        {
            string message = "OnVideoCompleted";
            ToastPlugin.ToastHelper.ShowToast(message);
            Debug.unityLogger.Log(tagForLog, message);
        }

        /// <summary>
        /// 广告关闭时回调
        /// 激励视频广告页面即将关闭回调
        ///
        /// 广告可能是自动关闭的，也可能是用户主动关闭的，该回调用于通知用户视频广告已经被关闭
        ///
        /// 用户观看激励视频广告完成后点击了关闭或者主动调用了Close方法
        /// </summary>
        public void OnAdClosed()
        {
            string message = "OnAdClosed";
            ToastPlugin.ToastHelper.ShowToast(message);
            Debug.unityLogger.Log(tagForLog, message);
            // Starts no load itself; the next Update sees the flag and calls LoadRewardVideoAd.
            GDTManager.bClose = true;
        }

        /// <summary>
        /// 广告错误时回调
        /// 加载广告时出现错误，可能有网络问题或者参数有误
        /// 展示广告素材时出现错误，可能已经缓存的素材不完整等
        /// </summary>
        /// <param name="error"></param>
        public void OnError(AdError error)
        {
            // Sets no flag, so after a load error isLoaded stays false and ShowRewardVideoAd keeps
            // returning false until another load is started.
            int errorCode = error.GetErrorCode();
            string errorMsg = error.GetErrorMsg();
            string message = "OnError" + errorMsg;
            ToastPlugin.ToastHelper.ShowToast(message);
            Debug.unityLogger.Log(tagForLog, message);
        }
    }
}
