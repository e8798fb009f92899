using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 队伍界面: the six team slots of GameData.TeamIdList (team/0 to team/5, named by index as
/// TeamHeroDrageDropItem expects) and the five team card slots of TeamEquipCardUIDs. Other screens
/// call in at any time, so every method does nothing to the view while the panel is closed.
/// </summary>
public class TeamUI : UILogicBase
{
    private static TeamUI _instance;
    public static TeamUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TeamUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Open(true) comes from LoadGameUI for an empty save slot: the screen stands alone, and its
    /// start button creates slot LoadGameUI.SelectTeamIndex with this team (TeamData.init, Save)
    /// and goes into the game as a loaded slot does. Open(false) is MainUI's tab 2.
    /// </summary>
    private bool bNewSave;
    /// <summary>
    /// The empty slot the player tapped; SelectHeroUI's answer goes there.
    /// </summary>
    private int selectIndex;

    public void Open(bool bnew)
    {
        bNewSave = bnew;
        // MainUI.CloseUI leaves this tab open and hidden, and a panel is not created twice.
        if (mono != null)
        {
            InitBtn();
            gameObject.SetActive(true);
            return;
        }
        PanelManager.Instance.CreatePanel(EUILogicType.TeamUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        for (int i = 0; i < 6; i++)
        {
            mono.AddClick(transform.Find("team/" + i.ToString()).gameObject, SlotClick);
        }
        for (int i = 0; i < 5; i++)
        {
            mono.AddClick(transform.Find("card/" + i.ToString()).gameObject, CardClick);
        }
        mono.AddClick(transform.Find("start").gameObject, StartGame);
        mono.AddClick(transform.Find("back").gameObject, (o) => { CloseUI(); });
        InitBtn();
        UpdateTeam();
        UpdateEquipCard();
    }

    private void InitBtn()
    {
        transform.Find("start").gameObject.SetActive(bNewSave);
        transform.Find("back").gameObject.SetActive(bNewSave);
    }

    public override void Show()
    {
        if (gameObject == null)
        {
            Open(false);
            return;
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Draws the six slots again from TeamIdList; the leader's item shows its mark, and the
    /// pointer follows the team.
    /// </summary>
    public void UpdateTeam()
    {
        if (mono == null)
        {
            return;
        }
        GameObject prefab = transform.Find("item").gameObject;
        for (int i = 0; i < 6; i++)
        {
            Transform slot = transform.Find("team/" + i.ToString());
            GlobalFunction.ClearChild(slot);
            int heroid = Singleton<GameData>.Instance.TeamIdList[i];
            HeroData hdata = Singleton<GameData>.Instance.GetHeroData(heroid);
            if (hdata == null)
            {
                continue;
            }
            GameObject go = GameObject.Instantiate(prefab);
            go.transform.parent = slot;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.name = heroid.ToString();
            go.SetActive(true);
            go.transform.Find("name").gameObject.GetComponent<UILabel>().text = hdata.GetName();
            go.transform.Find("leader").gameObject.SetActive(heroid == Singleton<GameData>.Instance.TeamLeaderID);
            mono.AddClick(go, SlotClick);

            string model = hdata.heroConfig.Model;
            // The model arrives later; an item drawn over again meanwhile is gone by then.
            Singleton<ResourceManager>.Instance.CreateResource(model, delegate(int para, object lid)
            {
                if (go == null)
                {
                    return;
                }
                GameObject heroobj = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(model) as GameObject);
                heroobj.transform.parent = go.transform.Find("model");
                heroobj.transform.localScale = Vector3.one;
                heroobj.transform.localPosition = Vector3.zero;
                heroobj.name = "hero";
                // The item's own panel draws the model, so a dragged hero rises with it.
                GameObject.Destroy(heroobj.GetComponent<UIPanel>());
                heroobj.GetComponent<Animator>().enabled = true;
                hdata.InitHeroShow(heroobj.transform);
            }, null);
        }
        showTeamGuild();
    }

    /// <summary>
    /// A card on a hero's weapon slots changes its look, so the team is drawn again.
    /// </summary>
    public void UpdateHeroShow(int heroId)
    {
        UpdateTeam();
    }

    /// <summary>
    /// HeroInfoUI has already emptied the hero's slot and draws the team again itself.
    /// </summary>
    public void TeamRemoveHero(int heroId)
    {
    }

    /// <summary>
    /// A hero just got (bought or from a chest) joins no slot by itself; the pointer shows where
    /// to put it.
    /// </summary>
    public void AddHero(int heroId)
    {
        showTeamGuild();
    }

    /// <summary>
    /// SelectHeroUI's answer: the hero goes into the slot the player tapped.
    /// </summary>
    public void TeamSelectHeroBack(int heroId)
    {
        Singleton<GameData>.Instance.TeamIdList[selectIndex] = heroId;
        UpdateTeam();
    }

    /// <summary>
    /// TeamHeroDrageDropItem has moved the items; the two slots swap their heroes and the team is
    /// drawn from the list, whatever the drop landed on.
    /// </summary>
    public void Changpos(int fromIndex, int toIndex)
    {
        int heroid = Singleton<GameData>.Instance.TeamIdList[fromIndex];
        Singleton<GameData>.Instance.TeamIdList[fromIndex] = Singleton<GameData>.Instance.TeamIdList[toIndex];
        Singleton<GameData>.Instance.TeamIdList[toIndex] = heroid;
        UpdateTeam();
    }

    /// <summary>
    /// The tutorial pointer on the first empty slot, by MainUI.ShowGuild's rule: at least two
    /// heroes owned and fewer than two in the team. Otherwise it is hidden.
    /// </summary>
    public void showTeamGuild()
    {
        if (mono == null)
        {
            return;
        }
        Transform guild = transform.Find("guild");
        guild.gameObject.SetActive(false);
        if (Singleton<GameData>.Instance.HeroDataList.Count < 2 || Singleton<GameData>.Instance.GetTeamHeroNum() >= 2)
        {
            return;
        }
        for (int i = 0; i < 6; i++)
        {
            if (Singleton<GameData>.Instance.TeamIdList[i] == 0)
            {
                guild.position = transform.Find("team/" + i.ToString()).position;
                guild.gameObject.SetActive(true);
                return;
            }
        }
    }

    /// <summary>
    /// Slots and the hero items in them: a hero opens its info, an empty slot the hero picker.
    /// </summary>
    private void SlotClick(GameObject go)
    {
        Transform slot = go.GetComponent<TeamHeroDragContener>() != null ? go.transform : go.transform.parent;
        int index = Convert.ToInt32(slot.name);
        int heroid = Singleton<GameData>.Instance.TeamIdList[index];
        if (heroid > 0)
        {
            HeroInfoUI.Instance.Open(heroid);
        }
        else
        {
            selectIndex = index;
            SelectHeroUI.Instance.Open();
        }
    }

    /// <summary>
    /// Card slots are named by index: a filled one opens the card, an empty one the card picker
    /// for the team (no hero).
    /// </summary>
    private void CardClick(GameObject go)
    {
        int index = Convert.ToInt32(go.name);
        int uid = Singleton<GameData>.Instance.TeamEquipCardUIDs[index];
        if (uid > 0)
        {
            CardInfoUI.Instance.Open(uid, null);
        }
        else
        {
            SelectCardUI.Instance.Open(null, index);
        }
    }

    /// <summary>
    /// Each filled card slot shows a copy of carditem named "card", reused on later calls.
    /// </summary>
    public void UpdateEquipCard()
    {
        if (mono == null)
        {
            return;
        }
        GameObject prefab = transform.Find("carditem").gameObject;
        for (int i = 0; i < 5; i++)
        {
            Transform slot = transform.Find("card/" + i.ToString());
            Transform card = slot.Find("card");
            CardData cdata = null;
            if (Singleton<GameData>.Instance.TeamEquipCardUIDs[i] > 0)
            {
                cdata = Singleton<GameData>.Instance.GetItemData(Singleton<GameData>.Instance.TeamEquipCardUIDs[i]);
            }
            if (cdata == null)
            {
                if (card != null)
                {
                    card.gameObject.SetActive(false);
                }
                continue;
            }
            if (card == null)
            {
                card = GameObject.Instantiate(prefab).transform;
                card.parent = slot;
                card.localScale = Vector3.one;
                card.localPosition = Vector3.zero;
                card.name = "card";
            }
            card.gameObject.SetActive(true);
            card.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = cdata.Config.Icon;
            UITools.SetCardBg(card.Find("bg").gameObject, cdata.Config);
        }
    }

    /// <summary>
    /// The new save slot gets this team's heroes, then the game starts as CundangClick starts a
    /// saved slot.
    /// </summary>
    private void StartGame(GameObject go)
    {
        int index = LoadGameUI.Instance.SelectTeamIndex;
        List<int> heroidlist = new List<int>();
        for (int i = 0; i < 6; i++)
        {
            if (Singleton<GameData>.Instance.TeamIdList[i] > 0)
            {
                heroidlist.Add(Singleton<GameData>.Instance.TeamIdList[i]);
            }
        }
        Singleton<TeamData>.Instance.TeamIndex = index;
        Singleton<TeamData>.Instance.init(heroidlist);
        Singleton<TeamData>.Instance.Save();
        bNewSave = false;
        ChangeDayEffectUI.Instance.Open(2);
        Singleton<TimerManager>.Instance.Schedule(0.5f, (Timer timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            MainUI.Instance.Open();
            BattleUI.Instance.Open();
            CloseUI();
            LoadGameUI.Instance.CloseUI();
            LoginUI.Instance.CloseUI();
            TalkingDataManager.GetInstance().TDSetAccount(index.ToString());
        }, true);
    }
}
