/*
 * Shows the ShiLian team screen from the shared ShiLianData singleton: up to six hero slots with
 * name, leader marker and model, the leader's team skill, the current layer, and buttons to reroll
 * the team or start a battle. The singleton is created on first use, its Open asks PanelManager
 * for the panel, and Awake then fills it. A slot click maps back to a hero through the slot's
 * name. The reroll button rebuilds the whole screen, and battle hands control to BattleUI after a
 * short transition.
 */
using UnityEngine;
using System;

public class ShiLianUI : UILogicBase {

    private static ShiLianUI _instance;
    public static ShiLianUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShiLianUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 打开窗口方式
    /// </summary>
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.ShiLianUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);

        InitTeamHeroItem();
        mono.AddClick(transform.Find("info/Button").gameObject, battle);

        // The layer text is the cengshu language string, a colon and the number, with "(Max)"
        // added at 60 or more; layer 60 therefore ends in ":60(Max)".
        string str = Language.GetLanguage(Language.cengshu) + ":" + Singleton<ShiLianData>.Instance.Layer.ToString();
        if (Singleton<ShiLianData>.Instance.Layer >= 60)
        {
            str += "(Max)";
        }
        transform.Find("info/layer/Label").gameObject.GetComponent<UILabel>().text = str;
    }

    private void InitTeamHeroItem()
    {
        // The template is switched on while cloning so every clone starts active, and switched off
        // again after the loop so the template itself stays hidden.
        GameObject itemPrefab = transform.Find("info/item").gameObject;
        itemPrefab.SetActive(true);

        Transform TeamGrid = transform.Find("info/teamGrid");
        // Slot i uses the teamGrid child named i together with Herodatas[i], so Herodatas must
        // hold at least six entries (null marks an empty slot).
        for (int i = 0; i < 6; i++)
        {
            if (Singleton<ShiLianData>.Instance.Herodatas[i] != null)
            {
                GameObject item = null;
                item = GameObject.Instantiate(itemPrefab);
                // Parenting the item under the slot named by its index is what lets teamHeroClick
                // recover that index from the parent's name.
                item.transform.parent = TeamGrid.Find(i.ToString() + "");
                item.transform.localScale = Vector3.one;
                item.name = "hero";
                item.transform.localPosition = Vector3.zero;
                mono.AddClick(item, teamHeroClick);
                // The label is the hero name, a middle dot, the profession text, then the LevelN
                // entry indexed by the hero's Level.
                string name = Singleton<ShiLianData>.Instance.Herodatas[i].GetName() + "·" + Language.GetLanguage(Language.profession[Singleton<ShiLianData>.Instance.Herodatas[i].heroConfig.Profession]) + Language.LevelN[Singleton<ShiLianData>.Instance.Herodatas[i].Level];

                item.transform.Find("name").gameObject.GetComponent<UILabel>().text = name;
                

                // The leader marker is shown only on the hero whose ID equals TeamLaderId.
                if (Singleton<ShiLianData>.Instance.Herodatas[i].ID == Singleton<ShiLianData>.Instance.TeamLaderId)
                {
                    item.transform.Find("leader").gameObject.SetActive(true);
                }
                else
                {
                    item.transform.Find("leader").gameObject.SetActive(false);
                }

                HeroData hdata = Singleton<ShiLianData>.Instance.Herodatas[i];
                string model = hdata.heroConfig.Model;
                // On a fresh clone this lookup finds a model only if the template carries one.
                // Otherwise the model loads asynchronously, and the callback places it at panel
                // depth 2300 with its Animator enabled.
                if (item.transform.Find("model/hero") == null)
                {
                    Singleton<ResourceManager>.Instance.CreateResource(model, delegate (int para, object lid)
                    {
                        GameObject m = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(model) as GameObject);
                        m.transform.parent = item.transform.Find("model");
                        m.transform.localScale = Vector3.one;
                        m.transform.localPosition = Vector3.zero;
                        m.name = "hero";
                        m.GetComponent<UIPanel>().depth = 2300;
                        m.GetComponent<Animator>().enabled = true;
                        hdata.InitHeroShow(m.transform);
                    }, null, null);
                }
            }
            else
            {
                // For an empty slot, any hero item already under it is hidden and its loaded model
                // destroyed.
                if (TeamGrid.Find(i.ToString() + "/hero") != null)
                {
                    TeamGrid.Find(i.ToString() + "/hero").gameObject.SetActive(false);
                    if (TeamGrid.Find(i.ToString() + "/hero/model/hero") != null)
                    {
                        GameObject.Destroy(TeamGrid.Find(i.ToString() + "/hero/model/hero").gameObject);
                    }
                }

            }
        }

        itemPrefab.SetActive(false);

        // The team skill label depends only on TeamLaderId, not on the slot items built above.
        updateTeamskill();

        // Init runs before the close and reopen, so the new Awake reads the regenerated team.
        mono.AddClick(transform.Find("info/changeButton").gameObject, delegate (GameObject o) {
            Singleton<ShiLianData>.Instance.Init();
            // The screen is built again to show the new team.
            CloseUI();
            Open();
        });
    }

    private void updateTeamskill()
    {
        // A leader id of 0 shows "--". Otherwise the leader's hero config gives the team skill id,
        // whose config supplies the "Name:Describe" text.
        if (Singleton<ShiLianData>.Instance.TeamLaderId == 0)
        {
            transform.Find("info/teamskill/desc").gameObject.GetComponent<UILabel>().text = "--";
        }
        else
        {
            HeroConfig heroconfig = Singleton<DataManager>.Instance.GetHeroData(Singleton<ShiLianData>.Instance.TeamLaderId);
            SkillConfig sconfig = Singleton<DataManager>.Instance.GetSkillConfig(heroconfig.Team_skill);
            transform.Find("info/teamskill/desc").gameObject.GetComponent<UILabel>().text = sconfig.Name + ":" + sconfig.Describe;
        }
    }

    private void teamHeroClick(GameObject go)
    {
        // The parent is the slot named by its index, so a click in slot "3" opens the info for
        // Herodatas[3].
        int n = Convert.ToInt32(go.transform.parent.name);
        ShiLianHeroInfoUI.Instance.Open(Singleton<ShiLianData>.Instance.Herodatas[n]);
    }

    public void battle(GameObject go)
    {
        // Progress is saved before the transition effect opens; the screen swap waits 0.4 seconds
        // on a timer.
        Singleton<GameData>.Instance.Save();

        ChangeDayEffectUI.Instance.Open(1.1f);

        Singleton<TimerManager>.Instance.Schedule(0.4f, delegate (Timer timer)
        {
            // The callback first disposes its own tick handler, then sets map 400, swaps MainUI
            // for BattleUI, closes ActivityUI and finally closes this panel.
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

            Singleton<Battlelogic>.Instance.mapID = 400;

            MainUI.Instance.CloseUI();
            BattleUI.Instance.Open();

            ActivityUI.Instance.CloseUI();

            CloseUI();

        }, true);



    }



    private void Close(GameObject go)
    {
        CloseUI();
    }

}
