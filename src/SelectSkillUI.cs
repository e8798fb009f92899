/*
 * Offers three random battle skills and applies the one the player clicks. ResetSkill builds a
 * candidate list from the battle skill config table, filtered by map, stage, show type and
 * per-skill learn cap. It then removes the three skills offered last time, which are held in sid,
 * and draws three different entries to fill the three slots. An ad button, shown while
 * Battlelogic.ShowAdTimes is below ShowAdMaxTimes, rerolls the offer through movieBack. ClickItem
 * adds the chosen skill, notifies Battlelogic, shows a popup message and closes with a shrink
 * tween followed by a timed CloseUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
/// <summary>
/// 选择技能
/// </summary>
public class SelectSkillUI : UILogicBase
{
    /// <summary>
    /// Ids of the skills currently shown in slots 0 to 2, where 0 means empty. Awake clears them,
    /// and each ResetSkill reads them to avoid offering the same skills again.
    /// </summary>
    int[] sid = new int[3];
    private static SelectSkillUI _instance;
    public static SelectSkillUI Instance
    {
        get 
        {
            if (_instance == null)
            {
                _instance = new SelectSkillUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.SelectSkillUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
       
        for (int i = 0; i < 3; i++)
        {
            mono.AddClick(transform.Find("info/Grid/" + i.ToString() + "/Button").gameObject, ClickItem);
            sid[i] = 0;
        }
        // Watching the ad calls movieBack, which rerolls the three skills.
        mono.AddClick(transform.Find("info/ad/bg").gameObject, (GameObject o) => {
            AdManager.instance.ShowAd(movieBack);
        });
        ResetSkill();
    }

    void movieBack()
    {
        // The counter is raised before the reroll so the label reflects it. The ad button is then
        // hidden regardless of what ResetSkill decided, so only one reroll is offered per opening.
        Singleton<Battlelogic>.Instance.ShowAdTimes++;
        ResetSkill();
        
        transform.Find("info/ad").gameObject.SetActive(false);
        
    }

    private void ResetSkill()
    {
        // Shows the ad button with a used/max count, for example "(1/3)" after one ad when the
        // maximum is 3.
        if (Singleton<Battlelogic>.Instance.ShowAdTimes < Singleton<Battlelogic>.Instance.ShowAdMaxTimes)
        {
            transform.Find("info/ad").gameObject.SetActive(true);
            transform.Find("info/ad/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.chongzhijineng) + "(" + Singleton<Battlelogic>.Instance.ShowAdTimes.ToString() + "/" + Singleton<Battlelogic>.Instance.ShowAdMaxTimes.ToString() + ")";
        }
        else
        {
            transform.Find("info/ad").gameObject.SetActive(false);
        }
            // configList is a shared scratch list, so it is emptied before each rebuild.
            configList.Clear();
        BattleSkillConfigTable table = Singleton<DataManager>.Instance.GetBattleSkillConfigTable();
        // On map 200 only skills whose Limitstage is 200 qualify; show type and Openstage are not
        // checked.
        if (Singleton<Battlelogic>.Instance.mapID == 200)
        {
            for (int i = 0; i < table.Data.Count; i++)
            {
                BattleSkillConfig skillconfig = table.Data[i];
                if (skillconfig.Limitstage == 200)
                {
                    // A positive Maxnum caps how many times a skill can be learned, and a skill at
                    // its cap is left out. A Maxnum of zero or less means no cap.
                    if (skillconfig.Maxnum > 0)
                    {
                        if (Singleton<BattleSkillManager>.Instance.GetBattleSkillNum(skillconfig.Id) < skillconfig.Maxnum)
                        {
                            configList.Add(table.Data[i]);
                        }
                    }
                    else
                    {
                        configList.Add(table.Data[i]);
                    }
                }
            }
        }
        else
        {
            int showtype = 1;
            // When currentStage is divisible by 10 (10, 20, ...), only show type 10 is offered and
            // the ad button is hidden.
            if (Singleton<Battlelogic>.Instance.currentStage % 10 == 0)
            {
                showtype = 10;
                transform.Find("info/ad").gameObject.SetActive(false);
            }
            else
            {
                // The roll picks the show type: below 30 gives type 1, 30 to 49 gives type 2, and
                // anything else gives type 3. For example, a roll of 42 gives type 2.
                int rand = BattleFuncion.GetRandomPCT();
                if (rand < 30)
                {
                    showtype = 1;
                }
                else if(rand < 50)
                {
                    showtype = 2;
                }
                else
                {
                    showtype = 3;
                }
            }

            lastshowtype = showtype;
            for (int i = 0; i < table.Data.Count; i++)
            {
                BattleSkillConfig skillconfig = table.Data[i];
                if (skillconfig.Show_type == showtype)
                {
                    // An Openstage of zero or less means the skill is always available; otherwise
                    // it needs Openstage <= mapID. A Limitstage of zero or less means any map;
                    // otherwise the skill is tied to that one map id.
                    if(skillconfig.Openstage<=0 || skillconfig.Openstage <= Singleton<Battlelogic>.Instance.mapID)
                    {
                        if(skillconfig.Limitstage<=0 || skillconfig.Limitstage == Singleton<Battlelogic>.Instance.mapID)
                        {
                            if (skillconfig.Maxnum > 0)
                            {
                                if (Singleton<BattleSkillManager>.Instance.GetBattleSkillNum(skillconfig.Id) < skillconfig.Maxnum)
                                {
                                    configList.Add(table.Data[i]);
                                }
                            }
                            else
                            {
                                configList.Add(table.Data[i]);
                            }
                        }
                    } 
                }
            }

            // With fewer than 4 candidates, type 1 skills that pass the Openstage and cap checks
            // are appended. This top-up does not check Limitstage.
            if (configList.Count < 4)
            {
                showtype = 1;
                for (int i = 0; i < table.Data.Count; i++)
                {
                    BattleSkillConfig skillconfig = table.Data[i];
                    if (skillconfig.Show_type == showtype)
                    {
                        if(skillconfig.Openstage<=0 || skillconfig.Openstage <= Singleton<Battlelogic>.Instance.mapID)
                        {
                            if (skillconfig.Maxnum > 0)
                            {
                                if (Singleton<BattleSkillManager>.Instance.GetBattleSkillNum(skillconfig.Id) < skillconfig.Maxnum)
                                {
                                    configList.Add(table.Data[i]);
                                }
                            }
                            else
                            {
                                configList.Add(table.Data[i]);
                            }
                        }
                       
                    }
                }
            }
        }

        // On map 200 with fewer than 6 candidates, removing the previous three could leave fewer
        // than three to draw from. The previous ids are therefore forgotten so they can be offered
        // again.
        if (Singleton<Battlelogic>.Instance.mapID == 200 && configList.Count < 6)
        {
            //清除重复
            sid = new int[3];
        }

        
        // Removes the first candidate matching each previously offered id, so a reroll shows
        // different skills where the list allows it.
        for (int t = 0; t < 3; t++)
        {
            if (sid[t] > 0)
            {
                for (int i = 0; i < configList.Count; i++)
                {
                    if (configList[i].Id == sid[t])
                    {
                        configList.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        for (int i = 0; i < 3; i++)
        {
            // Each drawn entry is removed from the list, so the three slots get different entries.
            BattleSkillConfig config = configList[BattleFuncion.GetRandom(0, configList.Count - 1)];
            configList.Remove(config);
            sid[i] = config.Id;
            transform.Find("info/Grid/" + i.ToString() + "/name").gameObject.GetComponent<UILabel>().text = config.Name;
            transform.Find("info/Grid/" + i.ToString() + "/desc").gameObject.GetComponent<UILabel>().text = UITools.GetBattleSkillDesc(config,1);
            mono.AddClick(transform.Find("info/Grid/" + i.ToString() + "/Button").gameObject, ClickItem);
            // When Language.Type is 3, the description line spacing is set to 0.
            if (Language.Type == 3)
            {
                transform.Find("info/Grid/" + i.ToString() + "/desc").gameObject.GetComponent<UILabel>().spacingY = 0;
            }
            // The slot icon is a randomly numbered texture and is not taken from the skill config.
            mono.SetUITexture(transform.Find("info/Grid/" + i.ToString() + "/Texture").gameObject.GetComponent<UITexture>(), "a_" + BattleFuncion.GetRandom(1, 99).ToString() + "_iconpkg");
            // The learned count is shown only when the skill has been taken at least once;
            // otherwise the label is cleared.
            int learnednum = Singleton<BattleSkillManager>.Instance.GetBattleSkillNum(sid[i]);
            if (learnednum > 0)
            {
                transform.Find("info/Grid/" + i.ToString() + "/num").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yixue) + ":" + learnednum.ToString();
            }
            else
            {
                transform.Find("info/Grid/" + i.ToString() + "/num").gameObject.GetComponent<UILabel>().text = "";
            }
            transform.Find("info/Grid/" + i.ToString() + "/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(10072);
        }
    }

    List<BattleSkillConfig> configList = new List<BattleSkillConfig>();
    int lastshowtype;

    /// <summary>
    /// 点选技能
    /// </summary>
    /// <param name="go"></param>
    void ClickItem(GameObject go)
    {

        // The button's parent is named "0", "1" or "2", which gives the slot index into sid.
        int index = Convert.ToInt32(go.transform.parent.name);

        // The skill is added and Battlelogic notified before the config is looked up for the popup
        // text.
        Singleton<BattleSkillManager>.Instance.AddBattleSkill(sid[index]);
        Singleton<Battlelogic>.Instance.SelectSkillBack();
        AudioTools.PlaySound("ui_dianji_soundpkg", 1, 1);

        BattleSkillConfig config = Singleton<DataManager>.Instance.GetBattleSkillConfig(sid[index]);
        PopWordUI.Instance.Pop(Language.GetLanguage(Language.xuanzejineng)+": [00ff00]"+ config.Name);
        close();
    }

    /// <summary>
    /// Shrinks the info panel from full size to zero, then closes the UI after 0.2 seconds.
    /// </summary>
    void close(GameObject go = null)
    {
        TweenScale ts = transform.Find("info").gameObject.GetComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = Vector3.zero;
        ts.ResetToBeginning();
        ts.PlayForward();

        Singleton<TimerManager>.Instance.Schedule(0.2F, delegate(Timer timer)
        {
            // The timer disposes its own tick handler before closing the panel.
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            CloseUI();
        }, true);
    }

}
