/*
 * Pops up a reward panel in one of two modes: a grid of reward cards or a single purchase screen
 * with confetti. Open stores the reward list and clears bbuy1, while OpenBuy1 sets bbuy1 and
 * leaves the stored list unchanged. Awake reads bbuy1 to choose the mode. Close shrinks the panel
 * and destroys it shortly afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reward entry; only type 1 is drawn, with id 1, 2 or 3 choosing the jinbi, zuanshi or gutou
/// sprite.
/// </summary>
public class RewardData
{
    public int type;

    public int id;
    public int num;
}

public class GetItemPopUI : UILogicBase
{
    private static GetItemPopUI _instance;

    public static GetItemPopUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetItemPopUI();
            }

            return _instance;
        }
    }

    public void Open(List<RewardData> data)
    {
        RewardData = data;
        bbuy1 = false;
        AudioTools.PlaySound("ui_dianji_soundpkg");
        PanelManager.Instance.CreatePanel(EUILogicType.GetItemPopUI);
    }

    public void OpenBuy1()
    {
        bbuy1 = true;
        PanelManager.Instance.CreatePanel(EUILogicType.GetItemPopUI);
    }

    List<RewardData> RewardData;
    bool bbuy1;

    /// <summary>
    /// In buy1 mode the card template is hidden and the confetti prefab is loaded, then spawned
    /// twice at x = -150 and x = 150 under the panel's parent and destroyed after five seconds.
    /// </summary>
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("bg").gameObject, Close);
        if (bbuy1)
        {
            transform.Find("info/carditem").gameObject.SetActive(false);
            transform.Find("info/buy1").gameObject.SetActive(true);
            string effectstr = "ConfettiBlastRainbow_effectpkg";
            Singleton<ResourceManager>.Instance.CreateResource(effectstr, (result, o) =>
            {
                GameObject itemobj = Singleton<ResourceManager>.Instance.GetResource(effectstr) as GameObject;
                GameObject li = GameObject.Instantiate(itemobj);
                li.transform.parent = transform.parent;
                li.transform.localScale = new Vector3(200, 200, 200);
                li.transform.localPosition = new Vector3(-150, 100, 0f);
                GameObject.Destroy(li, 5);
                GameObject li1 = GameObject.Instantiate(itemobj);
                li1.transform.parent = transform.parent;
                li1.transform.localScale = new Vector3(200, 200, 200);
                li1.transform.localPosition = new Vector3(150, 100, 0f);
                GameObject.Destroy(li1, 5);
            });
        }
        else
        {
            transform.Find("info/buy1").gameObject.SetActive(false);
            initItem();
        }
    }

    /// <summary>
    /// Clones the card template once per reward into the grid. The template is turned on before
    /// cloning so the clones start active, then turned off so only the clones show. Entries whose
    /// type is not 1 keep the template's default content. Setting repositionNow makes the grid lay
    /// the clones out.
    /// </summary>
    private void initItem()
    {
        GameObject carditem = transform.Find("info/carditem").gameObject;
        Transform Grid = transform.Find("info/Grid");
        carditem.SetActive(true);
        for (int i = 0; i < RewardData.Count; i++)
        {
            GameObject li = GameObject.Instantiate(carditem);
            li.transform.parent = Grid;
            li.transform.localScale = Vector3.one;
            if (RewardData[i].type == 1)
            {
                li.transform.Find("box").gameObject.SetActive(false);
                li.transform.Find("gold").gameObject.SetActive(true);
                li.transform.Find("Texture").gameObject.SetActive(false);
                UISprite sp = li.transform.Find("gold/sprite").gameObject.GetComponent<UISprite>();
                if (RewardData[i].id == 1)
                {
                    sp.spriteName = "jinbi";
                    li.transform.Find("gold").localScale = new Vector3(5f, 5f, 5f);
                }
                else if (RewardData[i].id == 2)
                {
                    sp.spriteName = "zuanshi";
                    li.transform.Find("gold").localScale = new Vector3(5f, 5f, 5f);
                }
                else if (RewardData[i].id == 3)
                {
                    sp.spriteName = "gutou";
                    li.transform.Find("gold").localScale = Vector3.one;
                }

                sp.MakePixelPerfect();
            }
        }

        carditem.SetActive(false);
        transform.Find("info/Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Hides the background at once, shrinks the info node to zero and calls CloseUI 0.2 seconds
    /// later.
    /// </summary>
    private void Close(GameObject go = null)
    {
        transform.Find("bg").gameObject.SetActive(false);
        TweenScale tween = transform.Find("info").gameObject.GetComponent<TweenScale>();
        tween.from = Vector3.one;
        tween.to = Vector3.zero;
        tween.ResetToBeginning();
        tween.PlayForward();
        Singleton<TimerManager>.Instance.Schedule(0.2f, (timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            CloseUI();
        });
    }
}
