/*
 * Loads, shows and reports on Tencent GDT splash ads from a Unity behaviour. LoadSplash or
 * LoadVideoSplash builds a SplashAd for a position id, attaches the nested listener and starts
 * loading. The static isLoaded flag is cleared by those loads and set by the listener's
 * OnAdLoaded. ShowSplashAd waits for that flag, then builds an Android container and shows the ad
 * in it. Callbacks report events as toasts and log lines.
 */
using UnityEngine;
using Tencent.GDT;
using ToastPlugin;

public class SplashExample : MonoBehaviour
{

	private SplashAd ad;
	/// <summary>
	/// Static so the nested listener, which holds no reference to this behaviour, can set it; every
	/// SplashExample instance shares it.
	/// </summary>
	private static bool isLoaded;
	private static AndroidJavaObject container;

	// 使用默认超时策略拉取开屏广告
  public void LoadSplash() {
  	// Cleared before each load, so ShowSplashAd waits for a fresh OnAdLoaded rather than using an
  	// earlier one.
  	isLoaded = false;

  	ad = new SplashAd(Constants.splashPosId);
  	ad.SetListener(new ExampleSplashAdListener());
  	ad.SetFetchDelay(3000); // 请设置为 3000 ~ 5000 的值
  	ad.SetSkipView(null);

	ad.LoadAd();
  }

  // 调用此方法会预加载一条广告并缓存，该接口暂时仅提供给优量汇 SDK 内部开屏频道使用
  // 三方广告渠道无需调用此接口
  public void PreloadSplash() {
  	// Kept local and never stored in ad, so preloading does not enable ShowSplashAd.
  	SplashAd preloadAd = new SplashAd(Constants.splashPosId);
    preloadAd.Preload();
  }

  // 请求视频开屏广告，使用默认的超时时间
  public void LoadVideoSplash() {
  	isLoaded = false;

  	ad = new SplashAd(Constants.splashVideoPosId);
  	ad.SetListener(new ExampleSplashAdListener());
  	ad.SetFetchDelay(3000); // 请设置为 3000 ~ 5000 的值
  	ad.SetSkipView(null);

  	ad.LoadAd();
  }

  public void ShowSplashAd()
  {
  	if(ad == null || isLoaded == false)
  	{
  		string tip = "请先加载广告";
      	// When isLoaded is false, the wait tip replaces the first one even if ad is null; only a
      	// non-null-flag, null-ad case keeps the first tip.
      	if(isLoaded == false)
      	{
      		tip = "等待广告加载完成";
      	}
      	ToastHelper.ShowToast(tip, false);
      	Debug.unityLogger.Log(Constants.tagForLog, tip);
      	return;
  	}

  	// A new container is made on every show and replaces the static one.
  	container = AndroidDemoUtils.NewAdContainer();
  	AndroidDemoUtils.ShowView(container, false);

  	ad.Show(container);
  }

	private class ExampleSplashAdListener : ISplashAdListener
	{
		public void OnAdLoaded() {
			// Sets the shared flag for whichever ad loaded, so any load enables showing.
			isLoaded = true;
			string tip = "OnAdLoaded";
  		ToastHelper.ShowToast(tip, false);
  		Debug.unityLogger.Log(Constants.tagForLog, tip);
    }

    public void OnError(Tencent.GDT.AdError error) {
    	int code = error.GetErrorCode();
    	string msg = error.GetErrorMsg();
  		string tip = "OnError" + msg;
  		ToastHelper.ShowToast(tip, false);
  		Debug.unityLogger.Log(Constants.tagForLog, tip);
    }

    public void OnAdExposured() {
    	string tip = "OnAdExposured";
  		ToastHelper.ShowToast(tip, false);
  		Debug.unityLogger.Log(Constants.tagForLog, tip);
    }

    public void OnAdClicked() {
    	string tip = "OnAdClicked";
  		ToastHelper.ShowToast(tip, false);
  		Debug.unityLogger.Log(Constants.tagForLog, tip);
    }

    public void OnAdShown() {
    	string tip = "OnAdShown";
  		ToastHelper.ShowToast(tip, false);
  		Debug.unityLogger.Log(Constants.tagForLog, tip);
    }

    // 倒计时结束时调用
    public void OnAdClosed() {
    	string tip = "OnAdClosed";
  		ToastHelper.ShowToast(tip, false);
  		Debug.unityLogger.Log(Constants.tagForLog, tip);
    }

    // 倒计时回调，返回广告还将被展示的剩余时间。
    // 通过这个接口，开发者可以自行决定是否显示倒计时提示，或者还剩几秒的时候显示倒计时
    // 单位是毫秒
    // leftTime 剩余展示时间
    public void OnAdTick(long leftTime) {
    	// Only logged, not toasted; leftTime is in milliseconds.
    	string tip = "OnAdTick=" + leftTime;
  		Debug.unityLogger.Log(Constants.tagForLog, tip);
    }

	}
}
