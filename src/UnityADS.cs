/*
 * Plays Unity rewarded video ads. Start picks the game ID from GameData.bPay, sets the static
 * Instance and initializes Advertisement with test mode off. ShowUnityADS requests the
 * "rewardedVideo" placement only when it is ready, and HandleShowResult sends the outcome on: a
 * finished view goes to AdManager, while a skip or failure pops a red message.
 */
using System;
using UnityEngine;
// 请先导入命名空间，否则无法正常使用广告功能 
using UnityEngine.Advertisements;
using Random = UnityEngine.Random;

public class UnityAds : MonoBehaviour
{
    public static UnityAds Instance;
    /// <summary>
    /// 游戏的唯一标识。
    /// 当GameData.bPay为true时，在Start方法中替换为正式包的ID。
    /// </summary>
    private string gameId = "YOUR_TEST_GAME_ID";

    private void Start()
    {
        if (GameData.bPay)//如果是正式包
        {
            gameId = "YOUR_RELEASE_GAME_ID";//设置广告ID
        }
        // Instance stays null until Start runs, so callers must not use it earlier.
        UnityAds.Instance = this;
        // 初始化Unity广场广告。参数1： 标志Unity广告的唯一标识，参数2： 是否打开测试模式
        Advertisement.Initialize(gameId, false);
    }



    /// <summary>
    /// 展示广告。返回false表示广告尚未准备好。
    /// </summary>
    /// <returns></returns>
    public bool ShowUnityADS()
    {
        // 判断是否可以播放视频：参数 "rewardedVideo" 是UnityAds后台约定的参数。
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // 显示视频的一些参数，有一个回调：用来处理有无看视频后的逻辑处理
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            // 显示广告视频：参数1（必填）：视频类型，参数2（非必填）：视频显示的一些参数，比如有个回调处理
            Advertisement.Show("rewardedVideo", options);
            // True only means playback was requested; the reward arrives later through
            // HandleShowResult.
            return true;
        }
        return false;
    }

    /// <summary>
    /// 广告回调逻辑处理
    /// </summary>
    /// <param name="result"></param>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched ad reaches AdManager.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                //显示广告成功后，通知广告管理器
                AdManager.instance.ShowAdBack();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                PopWordUI.Instance.Pop("跳过广告", Color.red);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                PopWordUI.Instance.Pop("播放失败", Color.red);
                break;
        }
    }
}
