/*
 * Shows the achievement list, where each achievement has up to three star tiers, and pays diamonds
 * when a reached tier is claimed. GameData keeps per-id progress in ChengjiuData and the claimed
 * star count in ChengjiuStar. The config's Neednum and Diamondnum arrays are indexed by that star
 * count, and a Neednum of 0 marks that no further tier exists. Awake builds one row per config,
 * named by its id so itemClick can recover the id. Claims set bsave, and Destroy saves GameData
 * once if any claim was made.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChengJiuUI : UILogicBase
{
    private static ChengJiuUI _instance;
    /// <summary>
    /// Set by a successful claim, so that Destroy saves just once however many claims were made.
    /// </summary>
    private bool bsave;
    public static ChengJiuUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChengJiuUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.ChengJiuUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, (GameObject o) => { CloseUI(); });
        // Refreshes the progress values before the rows read them; bRedPoint does the same.
        Singleton<GameData>.Instance.ChengjiuCheck();
        bsave = false;
        GameObject temp = transform.Find("info/item").gameObject;
        Transform Grid = transform.Find("info/ScrollView/Grid");
        List<ChengjiuConfig> chengjiulist = Singleton<DataManager>.Instance.GetChengjiuList();

        // The template is activated so that its clones start active, then hidden again after the
        // loop.
        temp.SetActive(true);
        for (int i = 0; i < chengjiulist.Count; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(temp);
            item.transform.parent = Grid;
            item.transform.localScale = Vector3.one;
            // itemClick reads the id back from this name through the clicked child's parent.
            item.name = chengjiulist[i].Id.ToString();
            int id = chengjiulist[i].Id;
            item.transform.Find("Label").gameObject.GetComponent<UILabel>().text = chengjiulist[i].Name;
            // The %s placeholder becomes the next tier's threshold. For example, with 1 star
            // claimed and Neednum {10,50,100,0}, it shows 50.
            item.transform.Find("desc").gameObject.GetComponent<UILabel>().text = chengjiulist[i].Desc.Replace("%s", chengjiulist[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]].ToString());

            for (int j = 0; j < 3; j++ )
            {
                UISprite star = item.transform.Find("star"+j.ToString()).gameObject.GetComponent<UISprite>();
                // Stars below the claimed count get the lit sprite "c42" and the rest "c41"; with
                // 2 stars claimed, star0 and star1 are lit.
                if (j >= Singleton<GameData>.Instance.ChengjiuStar[id])
                {
                    star.spriteName = "c41";
                }
                else
                {
                    star.spriteName = "c42";
                }
            }
            item.transform.Find("progressbar/Label").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.ChengjiuData[id].ToString() + "/" + chengjiulist[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]].ToString();
            // Multiplying by 1f makes the division floating point, so progress 20 of 50 gives 0.4
            // instead of 0.
            item.transform.Find("progressbar").gameObject.GetComponent<UISlider>().value = Singleton<GameData>.Instance.ChengjiuData[id] * 1f / chengjiulist[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]];
            item.transform.Find("jiangli").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jiangli) + "：x" + chengjiulist[i].Diamondnum[Singleton<GameData>.Instance.ChengjiuStar[id]].ToString();
            mono.AddClick(item.transform.Find("bg").gameObject, itemClick);
            // The highlight shows when the current tier's threshold is met and that tier exists.
            if (Singleton<GameData>.Instance.ChengjiuData[id] >= chengjiulist[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]] && chengjiulist[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]] != 0)
            {
                item.transform.Find("effect").gameObject.SetActive(true);
            }
            else
            {
                item.transform.Find("effect").gameObject.SetActive(false);
            }
            // Once the final tier has been claimed, the progress details are swapped for getLabel.
            if (Singleton<GameData>.Instance.ChengjiuStar[id] >= 3 && chengjiulist[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]] == 0)
            {
                item.transform.Find("getLabel").gameObject.SetActive(true);
                item.transform.Find("desc").gameObject.SetActive(false);
                item.transform.Find("progressbar").gameObject.SetActive(false);
                item.transform.Find("jiangli").gameObject.SetActive(false);
            }
            else
            {
                item.transform.Find("getLabel").gameObject.SetActive(false);
                item.transform.Find("desc").gameObject.SetActive(true);
                item.transform.Find("progressbar").gameObject.SetActive(true);
                item.transform.Find("jiangli").gameObject.SetActive(true);
            }
        }

        temp.SetActive(false);
    }

    /// <summary>
    /// Returns true as soon as any achievement has a claimable tier, using the same test as the row
    /// highlight; it returns false for an empty list.
    /// </summary>
    public bool bRedPoint()
    {
        Singleton<GameData>.Instance.ChengjiuCheck();
        List<ChengjiuConfig> chengjiulist = Singleton<DataManager>.Instance.GetChengjiuList();
        for (int i = 0; i < chengjiulist.Count; i++)
        {
            int id = chengjiulist[i].Id;
            if (Singleton<GameData>.Instance.ChengjiuData[id] >= chengjiulist[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]] && chengjiulist[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]] > 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Does nothing when there is nothing to claim. Otherwise it raises the star count first, so
    /// every later lookup through ChengjiuStar[id] refers to the next tier, while the payout uses
    /// index star - 1, the tier just claimed. Example: with 0 stars, Neednum {10,50,...} and
    /// progress 60, the star count becomes 1, Diamondnum[0] is paid, and the highlight stays on
    /// because 60 &gt;= 50.
    /// </summary>
    private void itemClick(GameObject go)
    {
        int id = Convert.ToInt32(go.transform.parent.name);
        ChengjiuConfig config = Singleton<DataManager>.Instance.GetChengjiuConfig(id);
        if (config.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]] > 0 && Singleton<GameData>.Instance.ChengjiuData[id] >= config.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]])
        {
            Singleton<GameData>.Instance.ChengjiuStar[id]++;
            // The highlight goes off when the next tier does not exist or is not yet reached.
            if (config.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]] <= 0 || Singleton<GameData>.Instance.ChengjiuData[id] < config.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]])
            {
                transform.Find("info/ScrollView/Grid/"+id.ToString()+"/effect").gameObject.SetActive(false);
            }
            if (config.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]] > 0)
            {
                go.transform.parent.Find("desc").gameObject.GetComponent<UILabel>().text = config.Desc.Replace("%s", config.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]].ToString());
                go.transform.parent.Find("progressbar/Label").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.ChengjiuData[id].ToString() + "/" + config.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]].ToString();
                go.transform.parent.Find("progressbar").gameObject.GetComponent<UISlider>().value = Singleton<GameData>.Instance.ChengjiuData[id] * 1f / config.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]];
                go.transform.parent.Find("jiangli").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jiangli) + "：x" + config.Diamondnum[Singleton<GameData>.Instance.ChengjiuStar[id]].ToString();
            }
            else
            {
                // With no further tier, the row switches to getLabel, as Awake does for a finished
                // achievement.
                go.transform.parent.Find("getLabel").gameObject.SetActive(true);
                go.transform.parent.Find("desc").gameObject.SetActive(false);
                go.transform.parent.Find("progressbar").gameObject.SetActive(false);
                go.transform.parent.Find("jiangli").gameObject.SetActive(false);
            }
            for (int j = 0; j < 3; j++)
            {
                UISprite star = go.transform.parent.Find("star" + j.ToString()).gameObject.GetComponent<UISprite>();
                if (j >= Singleton<GameData>.Instance.ChengjiuStar[id])
                {
                    star.spriteName = "c41";
                }
                else
                {
                    star.spriteName = "c42";
                }
            }

            Singleton<GameData>.Instance.AddDiamond(config.Diamondnum[Singleton<GameData>.Instance.ChengjiuStar[id] - 1]);
            Vector3 end = Vector3.zero;
            // The animation target follows the same LoginUI-then-MainUI order as in CardUI.
            if (LoginUI.Instance.transform != null)
            {
                end = LoginUI.Instance.transform.Find("TR/Panel/Button").position;
            }
            else if (MainUI.Instance.transform != null)
            {
                end = MainUI.Instance.transform.Find("TR/Panel/Button").position;
            }

            Vector3 start = go.transform.parent.Find("progressbar/Label").position;
            UICurrencyCollect.Instance.BoombToCollectCurrency(config.Diamondnum[Singleton<GameData>.Instance.ChengjiuStar[id] - 1], start, end);
            bsave = true;
            
        }
    }

    /// <summary>
    /// Saves only when a claim was made while the panel was open.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        if (bsave)
        {
            Singleton<GameData>.Instance.Save();
        }
    }

}
