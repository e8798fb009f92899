/*
 * Redeem-code popup: the typed text is compared with three fixed codes, and each code pays
 * diamonds once. Each code has its own GameData flag, set and saved at redemption, so entering it
 * again only shows an error pop. Unknown text shows an error pop, and empty input does nothing.
 * Closing from the background or after a successful redemption uses the same shrink-then-CloseUI
 * tween as CardInfoUI.
 */
using UnityEngine;

public class DuihuanUI : UILogicBase
{
	private static DuihuanUI _instance;
	
	public static DuihuanUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DuihuanUI();
            }
            return _instance;
		}
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.DuihuanUI);
	}

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, close);

        mono.AddClick(transform.Find("info/ButtonOK/Button").gameObject, Duihuan);

    }

    private void Duihuan(GameObject go)
    {
        UIInput lb =transform.Find("info/Input").gameObject.GetComponent<UIInput>();
        // Empty input returns without any message.
        if (string.IsNullOrEmpty(lb.value))
            return;
        // The first code pays 300 diamonds and is guarded by bduihuan1.
        if (lb.value == "AZYUGKS")
        {
            if(Singleton<GameData>.Instance.bduihuan1)
            {
                PopWordUI.Instance.Pop("已兑换", Color.red);
                return;
            }
            Singleton<GameData>.Instance.AddDiamond(300);
            Singleton<GameData>.Instance.bduihuan1 = true;
            // The save follows the flag at once, so the redemption persists even if the game stops
            // before the panel closes.
            Singleton<GameData>.Instance.Save();
            // The collect animation is pointed at the diamond prefab before it is launched. The
            // target is the diamond counter of MainUI, or of the title screen when MainUI is closed.
            UICurrencyCollect.Instance.prefab = UICurrencyCollect.Instance.transform.Find("diamond").gameObject;
            UICurrencyCollect.Instance.BoombToCollectCurrency(30, transform.Find("info").position, (MainUI.Instance.transform ?? LoginUI.Instance.transform).Find("TR/Panel/Button").position);
            PopWordUI.Instance.Pop("兑换成功宝石+300", Color.green);
            close();
        }
        else if (lb.value == "UKLKTRS")
        {
            if (Singleton<GameData>.Instance.bduihuan2)
            {
                PopWordUI.Instance.Pop("已兑换", Color.red);
                return;
            }
            Singleton<GameData>.Instance.AddDiamond(600);
            Singleton<GameData>.Instance.bduihuan2 = true;
            Singleton<GameData>.Instance.Save();
            UICurrencyCollect.Instance.prefab = UICurrencyCollect.Instance.transform.Find("diamond").gameObject;
            UICurrencyCollect.Instance.BoombToCollectCurrency(30, transform.Find("info").position, (MainUI.Instance.transform ?? LoginUI.Instance.transform).Find("TR/Panel/Button").position);
            PopWordUI.Instance.Pop("兑换成功宝石+600", Color.green);
            close();
        }
        else if (lb.value == "ESFYEFS")
        {
            if (Singleton<GameData>.Instance.bduihuan3)
            {
                PopWordUI.Instance.Pop("已兑换", Color.red);
                return;
            }
            Singleton<GameData>.Instance.AddDiamond(600);
            Singleton<GameData>.Instance.bduihuan3 = true;
            Singleton<GameData>.Instance.Save();
            UICurrencyCollect.Instance.prefab = UICurrencyCollect.Instance.transform.Find("diamond").gameObject;
            UICurrencyCollect.Instance.BoombToCollectCurrency(30, transform.Find("info").position, (MainUI.Instance.transform ?? LoginUI.Instance.transform).Find("TR/Panel/Button").position);
            PopWordUI.Instance.Pop("兑换成功宝石+600", Color.green);
            close();
        }
        else
        {
            PopWordUI.Instance.Pop("兑换码错误", Color.red);
        }

    }
    /// <summary>
    /// Shrinks info to zero, then after 0.2 seconds the timer disposes of itself and closes the
    /// panel.
    /// </summary>
    private void close(GameObject go = null)
    {
        TweenScale tween = transform.Find("info").gameObject.GetComponent<TweenScale>();
        tween.from = Vector3.one;
        tween.to = Vector3.zero;
        tween.ResetToBeginning();
        tween.PlayForward();
        Singleton<TimerManager>.Instance.Schedule(0.2f,
            (Timer timer) =>
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                CloseUI();
            }, true);
    }
}
