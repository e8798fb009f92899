/*
 * Drives the settings panel through a lazily created singleton: Open asks PanelManager for the
 * panel, and Awake wires the buttons, fills the labels and shows a first tip. Music and sound are
 * toggled by flipping PlayerPrefs strings between "0" and "1" and pushing the new state into
 * AudioTools, and init reads the same keys so the labels match when the panel opens. A tip
 * carousel walks Language.tipinfos with wraparound through the shared tipindex field. Back-to-main
 * saves, plays a transition, then closes the play screens and reopens login.
 */
using System;
using System.Text;
using UnityEngine;

public class GameSetUI:UILogicBase
{
    static GameSetUI _instance;
    public static GameSetUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameSetUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.GameSetUI);
    }
    int clickindex;
    float clicktime;
    int tipindex;
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("setting/1").gameObject, musicSet);
        mono.AddClick(transform.Find("setting/2").gameObject, soundSet);
        mono.AddClick(transform.Find("setting/3").gameObject, LanguageSet);

        mono.AddClick(transform.Find("setting/4").gameObject, BackMain);
        mono.AddClick(transform.Find("bg").gameObject, Close);

        init();

        mono.AddClick(transform.Find("setting/5").gameObject, EmailOpen);


        // The tip starts at a random index. The two arrow handlers below keep tipindex inside
        // 0..Length-1 by wrapping: with 5 tips, right from 4 goes to 0 and left from 0 goes to 4.
        tipindex = BattleFuncion.GetRandom(0, Language.tipinfos.Length - 1);
        mono.AddClick(transform.Find("top/tip/Buttonr").gameObject, (go) =>
        {
            tipindex++;
            if (tipindex >= Language.tipinfos.Length)
            {
                tipindex = 0;
            }
            showTipInfo();
        });

        mono.AddClick(transform.Find("top/tip/Buttonl").gameObject, (go) =>
        {
            tipindex--;
            if (tipindex < 0)
            {
                tipindex = Language.tipinfos.Length - 1;
            }
            showTipInfo();
        });

        

        showTipInfo();

        clickindex = 0;

        transform.Find("setting/6").gameObject.SetActive(false);

        // The redeem button is shown and wired only when GameData.bPay is false and Language.Type
        // is 1. Otherwise it stays hidden by the call above.
        if (!GameData.bPay && Language.Type == 1)
        {
            transform.Find("setting/6").gameObject.SetActive(true);
            mono.AddClick(transform.Find("setting/6").gameObject, Duihuan);
        }


        if (Language.Type != 1)
            transform.Find("setting/qq").gameObject.SetActive(false);
    }
    void Duihuan(GameObject go)
    {
        DuihuanUI.Instance.Open();
    }
    void showTipInfo()
    {
        var tweenAlpha = transform.Find("top/tip/info").gameObject.GetComponent<TweenAlpha>();
        // Restarting the fade replays it from the beginning on every tip change. The label text is
        // set 0.1 s later and reads tipindex at that moment, not at the time of the click.
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();

        mono.BehaviourInvoke(() =>
        {
            transform.Find("top/tip/info").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.tipinfos[tipindex]);
        }, 0.1f);
        
    }

    void EmailOpen(GameObject go)
    {
        EmailUI.Instance.Open();
    }
    void BackMain(GameObject go)
    {
        Singleton<GameData>.Instance.Save();
        ChangeDayEffectUI.Instance.Open(0.9f);
        // After 0.3 s the callback disposes its own tick so the teardown runs once. It then closes
        // the main, battle and settings views, opens login and saves once more.
        Singleton<TimerManager>.Instance.Schedule(0.3f, (Timer timer) => {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            MainUI.Instance.CloseUI();
            BattleUI.Instance.CloseUI();
            CloseUI();
            LoginUI.Instance.Open();
            Singleton<GameData>.Instance.Save();
        }, true);
    }
    void Close(GameObject obj)
    {
        CloseUI();
    }
    void init()
    {
        // Any stored value other than "0" shows the on label, so the text matches the state that
        // musicSet and soundSet will toggle from.
        if (PlayerPrefs.GetString("Music").CompareTo("0") == 0)
            transform.Find("setting/1/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guangbi);
        else
            transform.Find("setting/1/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.kaiqi);


        if (PlayerPrefs.GetString("Sound").CompareTo("0") == 0)
            transform.Find("setting/2/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guangbi);
        else
            transform.Find("setting/2/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.kaiqi);

        transform.Find("setting/1/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yinyue);
            transform.Find("setting/2/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yinxiao);

            transform.Find("setting/titleLabel").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.youxishezhi);

            transform.Find("setting/3/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguageName();
    }

    void musicSet(GameObject obj)
    {
       
        // Each click flips the stored flag. "0" becomes "1" and enables music; anything else
        // becomes "0" and disables it. The label is rewritten to match.
        if (PlayerPrefs.GetString("Music").CompareTo("0") == 0)
        {
            PlayerPrefs.SetString("Music", "1");
            AudioTools.SetMusic(true);
            transform.Find("setting/1/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.kaiqi);
        }
        else
        {
            AudioTools.SetMusic(false);
            PlayerPrefs.SetString("Music", "0");
            transform.Find("setting/1/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guangbi);
        }
    }
    void soundSet(GameObject obj)
    {
        // This is the same toggle as musicSet, but sound is switched through the
        // AudioTools.BSoundOpen flag.
        if (PlayerPrefs.GetString("Sound").CompareTo("0") == 0)
        {
            PlayerPrefs.SetString("Sound", "1");
            AudioTools.BSoundOpen = true;
            transform.Find("setting/2/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.kaiqi);

        }
        else
        {
            PlayerPrefs.SetString("Sound", "0");
            AudioTools.BSoundOpen = false;
            transform.Find("setting/2/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guangbi);
        }
    }
    void LanguageSet(GameObject obj)
    {
        // The language picker opens only when GameData.bPay is true; otherwise the click does
        // nothing.
        if (!GameData.bPay)
            return;

        LanguageUI.Instance.Open();
    }
}
