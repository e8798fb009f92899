/*
 * Drives the stage-select screen. It clones seven map tiles into a strip 200 units apart, and the
 * arrows move currentStage within 1..7 and slide the strip to that stage. A gift button switches
 * between a countdown and an open state based on GameData's gift time, and re-registers itself
 * when the countdown ends. Starting a battle needs at least two team slots filled, saves the game,
 * and after a short timer hands the stage to Battlelogic. Awake also quits when the app identifier
 * or signing-certificate hash differs from fixed strings.
 */
using System;
using UnityEngine;

public class PlayUI : UILogicBase
{
    private static PlayUI _instance = null;
    /// <summary>
    /// The stage shown in the strip, kept within 1..7 and starting at GameData's StageID.
    /// </summary>
    private int currentStage;
    public static PlayUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.PlayUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("play/Button").gameObject, GotoBattle);
        mono.AddClick(transform.Find("AnchorTR/Button").gameObject, (o) =>
        {
            GameSetUI.Instance.Open();
        });
        mono.AddClick(transform.Find("AnchorTR/Button1").gameObject, (o) =>
        {
            TujianUI.Instance.Open();
        });
        InitMap();

        // These checks run after the UI is built. A wrong identifier quits and returns before the
        // signature is read.
        if (Application.identifier != "com.pelvavel.xsheroteam")
        {
            Application.Quit();
            return;
        }

        // The computed hash is in colon-separated uppercase hex, matching this string's form. A
        // null result also fails the comparison.
        if (GetSignatureMD5Hash() != "50:9A:CD:99:68:51:D9:B8:1C:58:9B:4D:0D:29:C9:88")
        {
            Application.Quit();
        }
    }

    private void InitMap()
    {
        var go = transform.Find("map/m/map").gameObject;
        // The prototype is enabled so clones start active, and it is hidden again once all tiles
        // exist.
        go.SetActive(true);
        var grid = transform.Find("map/m/Grid");
        for (int i = 1; i <= 7; i++)
        {
            var newgo = UnityEngine.Object.Instantiate(go) as GameObject;
            newgo.transform.parent = grid;
            newgo.transform.localScale = Vector3.one;
            // Tile i sits at x=(i-1)*200, so tile 1 is at 0 and tile 7 at 1200. Its tween drops it
            // 10 units into place.
            newgo.transform.localPosition = new Vector3((i - 1) * 200, 0, 0);
            TweenPosition tw1 = newgo.GetComponent<TweenPosition>();
            tw1.from = new Vector3((i - 1) * 200, 10, 0);
            tw1.to = new Vector3((i - 1) * 200, 0, 0);
            tw1.ResetToBeginning();
            tw1.PlayForward();
            newgo.name = i.ToString();

            UISprite _sp = newgo.GetComponent<UISprite>();
            _sp.spriteName = "map_" + i;
            _sp.MakePixelPerfect();
            // Stages beyond the reached StageID are tinted black.
            if (i > GameData.Instance.StageID)
            {
                _sp.color = Color.black;
            }
        }
        go.SetActive(false);
        currentStage = GameData.Instance.StageID;
        // The first placement jumps straight to the stage without a tween.
        showMap(true);
        mono.AddClick(transform.Find("map/right").gameObject, (o) =>
        {
            if (currentStage < 7)
            {
                currentStage++;
                showMap();
            }
        });
        mono.AddClick(transform.Find("map/left").gameObject, (o) =>
        {
            if (currentStage > 1)
            {
                currentStage--;
                showMap();
            }
        });
        mono.AddClick(transform.Find("AnchorTR/Button2").gameObject,OpenGift);
        UpdateGift();
    }

    private void OpenGift(GameObject go)
    {
        // 不在开放时间
        if (GameData.Instance.GetGiftTime() > 10)
        {
            // A gift time above 10 means the gift is closed; the countdown label flashes instead
            // of the gift panel opening.
            var tw = transform.Find("AnchorTR/Button2/Label").gameObject.GetComponent<TweenColor>();
            tw.ResetToBeginning();
            tw.PlayForward();
        }
        else
        {
            OpenGiftUI.Instance.Open();
        }
    }

    public void UpdateGift()
    {
        // 不在开放时间
        if (GameData.Instance.GetGiftTime() > 10)
        {
            transform.Find("AnchorTR/Button2/light").gameObject.SetActive(false);
            transform.Find("AnchorTR/Button2/Label").gameObject.SetActive(true);
            transform.Find("AnchorTR/Button2/Sprite").gameObject.GetComponent<UISprite>().color = new Color(0.75f, 0.75f, 0.75f);
            var lb = transform.Find("AnchorTR/Button2/Label").gameObject.GetComponent<UILabelTimeUpDownCount>();
            // Counts down from the remaining gift time. The registered callback re-runs UpdateGift
            // when it ends, so the button switches to its open state.
            lb.SetTimeDown(GameData.Instance.GetGiftTime());
            // 倒计时完成回调
            lb.RegiserTimeFunc(UpdateGift);
        }
        else
        {
            transform.Find("AnchorTR/Button2/light").gameObject.SetActive(true);
            transform.Find("AnchorTR/Button2/Label").gameObject.SetActive(false);
            transform.Find("AnchorTR/Button2/Sprite").gameObject.GetComponent<UISprite>().color = Color.white;
        }
    }

    // 滑动关卡
    private void showMap(bool bforce = false)
    {
        Transform m_grid = transform.Find("map/m/Grid");
        if (bforce)
        {
            // Grid x=(currentStage-1)*-200 brings that stage's tile to x=0. For stage 3, -400
            // cancels tile 3's +400.
            m_grid.localPosition = new Vector3((currentStage - 1) * -200, 0, 0);
        }
        else
        {
            // The tween starts from wherever the strip is now, so quick repeated taps continue
            // smoothly from the current spot.
            TweenPosition tw = m_grid.gameObject.GetComponent<TweenPosition>();
            tw.from = m_grid.localPosition;
            tw.to = new Vector3((currentStage - 1) * -200, 0, 0);
            tw.ResetToBeginning();
            tw.PlayForward();
        }
        // 判断可挑战关卡
        if (currentStage > GameData.Instance.StageID)
        {
            // Stages past StageID cannot be played, so the play button is hidden.
            transform.Find("play/Button").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("play/Button").gameObject.SetActive(true);
        }
        // 关卡信息
        SceneConfig config = DataManager.Instance.GetSceneConfig(currentStage);
        transform.Find("map/title").gameObject.GetComponent<UILabel>().text = currentStage + "." + config.Name;
        UILabel stagenumLabel = transform.Find("map/title/Label").gameObject.GetComponent<UILabel>();

        // The current stage shows live progress, earlier stages show full and later stages show
        // zero. With Stagenum 10 and progress 4, the text reads "4/10".
        if (currentStage == GameData.Instance.StageID)
        {
            stagenumLabel.text = Language.GetLanguage(Language.jindu) + "：" + GameData.Instance.StageProgressNum + "/" + config.Stagenum;
        }
        else if (currentStage < GameData.Instance.StageID)
        {
            stagenumLabel.text = Language.GetLanguage(Language.jindu) + "：" + config.Stagenum + "/" + config.Stagenum;
        }
        else if (currentStage > GameData.Instance.StageID)
        {
            stagenumLabel.text = Language.GetLanguage(Language.jindu) + "：0/" + config.Stagenum;
        }
    }
    // 挑战
    private void GotoBattle(GameObject go)
    {
        int teamNum = 0;
        // Slots with a positive id count as filled. With fewer than two, a message and the team
        // guides appear instead of a battle.
        for (int i = 0; i < GameData.Instance.TeamIdList.Length; i++)
        {
            if (GameData.Instance.TeamIdList[i] > 0)
            {
                teamNum++;
            }
        }
        if (teamNum < 2)
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.duiwurenshubuzu2ren), Color.red);
            MainUI.Instance.ShowGuild();
            TeamUI.Instance.showTeamGuild();
        }
        else
        {
            // Saves before the transition effect. The timer fires at 0.4 s, during the 1.1 s
            // effect.
            GameData.Instance.Save();
            ChangeDayEffectUI.Instance.Open(1.1f);
            TimerManager.Instance.Schedule(0.4f, (Timer timer) =>
            {
                // The callback disposes its own timer first, so the panel swap runs only once.
                TimerManager.Instance.Dispose(timer.onTimerTick);
                Battlelogic.Instance.mapID = currentStage;
                MainUI.Instance.CloseUI();
                BattleUI.Instance.Open();
                CloseUI();
            }, true);
        }
    }
    public override void Show()
    {
        if (gameObject == null)
        {
            Open();
            return;
        }
        gameObject.SetActive(true);
    }
    public override void Hide()
    {
        if (gameObject == null)
            return;
        gameObject.SetActive(false);
    }
    // ---------- 签名验证 -------------
    // 获取signature md5
    private string GetSignatureMD5Hash()
    {
        // Reaches the Android API through Unity's JNI bridge, so it only works in an Android
        // player. It asks the package manager for this package's info with the GET_SIGNATURES
        // flag.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentactivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass pm = new AndroidJavaClass("android.content.pm.PackageManager");


        string packageName = currentactivity.Call<string>("getPackageName");
        int GET_SIGNATURES = pm.GetStatic<int>("GET_SIGNATURES");
        var packageManager = currentactivity.Call<AndroidJavaObject>("getPackageManager");

        var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);

        var signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");


        // Only the first signature is hashed; with none, the method returns null.
        if (signatures != null && signatures.Length > 0)
        {
            var ncertificateRaw = signatures[0].Call<byte[]>("toByteArray");
            string signHexMd5 = GetMD5Hash(ncertificateRaw);
            signHexMd5 = signHexMd5.ToUpper();

            var sb = new System.Text.StringBuilder();
            // A colon goes before each even index after the first, so "ab12cd" becomes "AB:12:CD".
            for (int i = 0; i < signHexMd5.Length; ++i)
            {
                if (i > 0 && (i % 2) == 0)
                    sb.Append(':');
                sb.Append(signHexMd5[i]);
            }

            signHexMd5 = sb.ToString();
            return signHexMd5;
        }
        return null;
    }

    /// <summary>
    /// Formats each hash byte as two lowercase hex digits, so the 16-byte MD5 becomes 32
    /// characters. Any failure is rethrown carrying only the message.
    /// </summary>
    private string GetMD5Hash(byte[] bytedata)
    {
        try
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(bytedata);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception ex)
        {
            throw new Exception("GetMD5Hash() fail,error:" + ex.Message);
        }
    }
}
