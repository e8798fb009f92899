/*
 * Steps through the tutorial texts in Language.tipinfo, one per click of the next button, and pays
 * a diamond reward after the last one. Awake resets tipindex to 0 and shows the first tip, and
 * Next advances the index. inittip restarts the label's fade and swaps the title and text 0.1
 * seconds later.
 */
using UnityEngine;

public class TeachUI : UILogicBase
{
    private static TeachUI _instance;
    public static TeachUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TeachUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 打开窗口方式
    /// </summary>
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.TeachUI);
    }

    private int tipindex;

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("B/info/Sprite1/Button").gameObject, Next);

        tipindex = 0;

        // The title starts with a fixed count of 7, and inittip replaces it with the real length
        // of tipinfo.
        transform.Find("info/titleLabel").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jiaocheng) + "[" + (tipindex + 1).ToString() + "/7]";
        transform.Find("info/Label").gameObject.GetComponent<UILabel>().text = "";
        inittip(tipindex);
    }

    private void Next(GameObject go)
    {
        tipindex++;
        // Past the last tip, the panel closes, 900 diamonds are added and 30 diamond icons fly
        // from this panel to the MainUI button. TeachIndex is then set to 200 and the game saved.
        if (tipindex >= Language.tipinfo.Length)
        {
            CloseUI();
            Singleton<GameData>.Instance.AddDiamond(900);
            UICurrencyCollect.Instance.prefab = UICurrencyCollect.Instance.transform.Find("diamond").gameObject;
            UICurrencyCollect.Instance.BoombToCollectCurrency(30, transform.Find("info").position, MainUI.Instance.transform.Find("TR/Panel/Button").position);
            Singleton<GameData>.Instance.TeachIndex = 200;
            Singleton<GameData>.Instance.Save();

            transform.Find("B/info/Sprite1").gameObject.SetActive(false);
            return;
        }
        inittip(tipindex);
        // The button is hidden and shown again 0.8 seconds later, so the next click waits for the
        // new tip to appear.
        transform.Find("B/info/Sprite1").gameObject.SetActive(false);
        mono.BehaviourInvoke(delegate ()
        {
            transform.Find("B/info/Sprite1").gameObject.SetActive(true);
        }, 0.8f);
    }

    private void inittip(int index)
    {
        TweenAlpha tweenalpha = transform.Find("info/Label").gameObject.GetComponent<TweenAlpha>();
        tweenalpha.ResetToBeginning();
        tweenalpha.PlayForward();
        // index is captured, so the delayed update shows the tip it was called for even if
        // tipindex has moved on.
        mono.BehaviourInvoke(delegate ()
        {

            transform.Find("info/titleLabel").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jiaocheng) + "[" + (index + 1).ToString() + "/" + Language.tipinfo.Length + "]";
            transform.Find("info/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.tipinfo[index]);
        }, 0.1f);
    }
}
