/*
 * Offers one of three timed boosts in exchange for watching an ad. Open stores the boost type in
 * OpenType before creating the panel; Awake reads it to pick the icon and labels, and ADRewardBack
 * reads it again to decide which GameData timer to extend. After the reward it saves GameData and
 * closes the panel.
 */
using UnityEngine;

public class GetAdBuffUI : UILogicBase
{
    private static GetAdBuffUI _instance;

    public static GetAdBuffUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetAdBuffUI();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Boost selector kept on the singleton between openings: 1 is the sudu timer, 2 the gold
    /// timer, 3 the attack timer. It defaults to 1 and must be set by Open before the panel's Awake
    /// reads it.
    /// </summary>
    private int OpenType = 1;

    public void Open(int type)
    {
        OpenType = type;
        PanelManager.Instance.CreatePanel(EUILogicType.GetAdBuffUI);
    }

    /// <summary>
    /// Shows only the icon that matches OpenType; type 1 keeps the panel's title and sets the
    /// button label, while types 2 and 3 replace the title. Any other value leaves the prefab as it
    /// is.
    /// </summary>
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, Close);
        mono.AddClick(transform.Find("info/btn/Button").gameObject, MovieClick);
        if (OpenType == 1)
        {
            transform.Find("info/info/sudu").gameObject.SetActive(true);
            transform.Find("info/info/jinbi").gameObject.SetActive(false);
            transform.Find("info/info/attack").gameObject.SetActive(false);
            transform.Find("info/info/Label").gameObject.GetComponent<UILabel>().text = "x2";
            transform.Find("info/btn/Button/Label").gameObject.GetComponent<UILabel>().text = "+10分钟";
        }
        else if (OpenType == 2)
        {
            transform.Find("titleLabel").gameObject.GetComponent<UILabel>().text = "获得金币x2";
            transform.Find("info/info/sudu").gameObject.SetActive(false);
            transform.Find("info/info/jinbi").gameObject.SetActive(true);
            transform.Find("info/info/attack").gameObject.SetActive(false);
            transform.Find("info/info/Label").gameObject.GetComponent<UILabel>().text = "x2";
        }
        else if (OpenType == 3)
        {
            transform.Find("titleLabel").gameObject.GetComponent<UILabel>().text = "英雄攻击+50%";
            transform.Find("info/info/sudu").gameObject.SetActive(false);
            transform.Find("info/info/jinbi").gameObject.SetActive(false);
            transform.Find("info/info/attack").gameObject.SetActive(true);
            transform.Find("info/info/Label").gameObject.GetComponent<UILabel>().text = "+50%";
        }
    }

    void MovieClick(GameObject go)
    {
        AdManager.instance.ShowAd(ADRewardBack);
    }

    /// <summary>
    /// Adds to a running timer or starts a fresh one: with DoubleSpeedTime at 120 it becomes 721,
    /// and at 0 or below it becomes 601. Type 3 also calls ReSetHeroAtt. Any other OpenType changes
    /// nothing but still saves and closes.
    /// </summary>
    public void ADRewardBack()
    {
        if (OpenType == 1)
        {
            if (Singleton<GameData>.Instance.DoubleSpeedTime>0)
            {
                Singleton<GameData>.Instance.DoubleSpeedTime += 601;
            }else{
                Singleton<GameData>.Instance.DoubleSpeedTime = 601;
            }
            
        }
        else if (OpenType == 2)
        {
            if (Singleton<GameData>.Instance.DoubleGoldTime > 0)
            {
                Singleton<GameData>.Instance.DoubleGoldTime += 301;
            }else{
                Singleton<GameData>.Instance.DoubleGoldTime = 301;
            }
        }
        else if (OpenType == 3)
        {
           if (Singleton<GameData>.Instance.DoubleAttackTime > 0)
            {
                Singleton<GameData>.Instance.DoubleAttackTime += 301;
            }else{
                Singleton<GameData>.Instance.DoubleAttackTime = 301;
            }
            Singleton<Battlelogic>.Instance.ReSetHeroAtt();
        }

        Singleton<GameData>.Instance.Save();
        CloseUI();
    }

    private void Close(GameObject obj)
    {
        CloseUI();
    }
}
