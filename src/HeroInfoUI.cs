/*
 * Builds and drives the hero detail panel, which shows stats, equipped cards, skills, the 3D model
 * and team buttons for one hero. Open stores the hero id and asks PanelManager to create the
 * panel. Awake then reads that id and fills everything from GameData (player state) and
 * DataManager (static config). GetAtt computes a flat attribute array, and updateAtt renders it.
 * UpdateEquipCard and HeroUpShow are public refresh entry points for other panels. All methods
 * share heroID, bhave, heroconfig, hdata and heroobj, so Awake must run before any handler or
 * refresh.
 */
using System;
using UnityEngine;

public class HeroInfoUI : UILogicBase {
    private static HeroInfoUI _instance;
    /// <summary>
    /// Created lazily on first access and then shared by every caller, so field values such as
    /// heroID carry over from one opening of the panel to the next.
    /// </summary>
    public static HeroInfoUI Instance {
        get {
            if (_instance == null) {
                _instance = new HeroInfoUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Set by Open before the panel is created; Awake and every click handler read it.
    /// </summary>
    private int heroID;
    private bool bLoginShow;

    private UILabel hpLabel;
    private UILabel attackLabel;
    private UILabel defenceLabel;
    /// <summary>
    /// Whether the player owns the hero, read once in Awake; every later branch uses this cached
    /// value rather than asking GameData again.
    /// </summary>
    private bool bhave;
    private HeroConfig heroconfig;
    private GameObject heroobj;
    /// <summary>
    /// Player-side hero state (level, training, equipped card UIDs). Open clears it and Awake
    /// reloads it; ShowSkillInfo guards against it being null.
    /// </summary>
    private HeroData hdata;

    /// <summary>
    /// heroID must be assigned before CreatePanel because Awake reads it while setting the panel
    /// up.
    /// </summary>
    public void Open(int id) {
        AudioTools.PlaySound("ui_dianji_soundpkg", 1.0f, 1.0f);
        heroID = id;
        hdata = null;
        PanelManager.Instance.CreatePanel(EUILogicType.HeroInfoUI);
    }



    /// <summary>
    /// The order of steps matters: bhave and heroconfig are set before any label or button logic
    /// uses them. UpdateEquipCard runs while heroobj is still null, so the model is styled later in
    /// the asynchronous load callback.
    /// </summary>
    public override void Awake(UIMonoBehaviourBase uibase) {
        base.Awake(uibase);
        openEffect();
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);

        // Sprite4 button. For an owned hero it opens the upgrade panel. For hero 8 that is not
        // owned, it either buys the hero when GameData.bPay is set or plays an ad. For any other
        // unowned hero the click does nothing.
        mono.AddClick(transform.Find("B/info/Sprite4/Button").gameObject, (o) => {
            if (bhave) {
                HeroUpUI.Instance.Open(heroID);
            }
            else {
                if (heroID == 8) {
                    if (GameData.bPay) {
                        BuyUI.Instance.BuyHero8();
                    }
                    else {
                        ShowHero8Movie();
                    }
                }
            }
            return;

        });

        mono.AddClick(transform.Find("B/info/Sprite6/Button").gameObject, (o) => { HeroUpUI.Instance.Open(heroID); });

        mono.AddClick(transform.Find("B/info/Sprite7/Button").gameObject, (o) => { HeroTrainUI.Instance.Open(heroID); });

        // The skill detail popup stays hidden until a skill icon is clicked (see ShowSkillInfo).
        transform.Find("skillinfo").gameObject.SetActive(false);
        bhave = Singleton<GameData>.Instance.BHaveHero(heroID);
        hpLabel = transform.Find("info/hero/att/1").gameObject.GetComponent<UILabel>();
        attackLabel = transform.Find("info/hero/att/2").gameObject.GetComponent<UILabel>();
        defenceLabel = transform.Find("info/hero/att/3").gameObject.GetComponent<UILabel>();
        transform.Find("info/attLabel").gameObject.GetComponent<UILabel>().text = "";
        heroconfig = Singleton<DataManager>.Instance.GetHeroData(heroID);


        // Owned heroes get the upgrade (Sprite6) and train (Sprite7) buttons, and updateAtt fills
        // their stat labels. Unowned heroes show raw base stats, and only hero 8 gets Sprite4,
        // labelled either as a purchase or as ad progress such as "(1/3)".
        if (bhave) {
            transform.Find("B/info/Sprite4").gameObject.SetActive(false);
            transform.Find("B/info/Sprite6").gameObject.SetActive(true);
            transform.Find("B/info/Sprite7").gameObject.SetActive(true);
        }
        else {
            hpLabel.text = heroconfig.Att_value[0].ToString();
            attackLabel.text = heroconfig.Att_value[1].ToString();
            defenceLabel.text = heroconfig.Att_value[2].ToString();
            transform.Find("B/info/Sprite4").gameObject.SetActive(false);
            transform.Find("B/info/Sprite6").gameObject.SetActive(false);
            transform.Find("B/info/Sprite7").gameObject.SetActive(false);
            if (heroID == 8) {
                transform.Find("B/info/Sprite4").gameObject.SetActive(true);
                if (GameData.bPay) {
                    transform.Find("B/info/Sprite4/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.goumaigaiyingxiong);
                }
                else {
                    transform.Find("B/info/Sprite4/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guankanshipinhuode) +
                        "(" + Singleton<GameData>.Instance.Hero8MovieNum.ToString() + "/3)";
                }
            }
        }



        transform.Find("info/title").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(heroconfig.Name);
        hdata = Singleton<GameData>.Instance.GetHeroData(heroID);
        heroobj = null;
        // carditem is a hidden template that UpdateEquipCard clones into each of the five slots.
        transform.Find("info/hero/card/carditem").gameObject.SetActive(false);

        // At this point heroobj is null, so this call refreshes only the card slots and attributes
        // and skips InitHeroShow.
        UpdateEquipCard();
        // Slot clicks are registered only for owned heroes, because EquipPosClick reads
        // hdata.EquipCardUID.
        if (bhave) {
            for (int i = 0; i < 5; i++) {
                mono.AddClick(transform.Find("info/hero/card/" + i.ToString()).gameObject, EquipPosClick);
            }
        }

        // If the team skill id has no config, the label shows a fallback text followed by the raw
        // id, so the missing entry is visible on screen.
        SkillConfig config = Singleton<DataManager>.Instance.GetSkillConfig(heroconfig.Team_skill);
        if (config != null) {
            transform.Find("info/skill/teamskill/desc").gameObject.GetComponent<UILabel>().text = config.Name + ":" + config.Describe;
        }
        else {
            transform.Find("info/skill/teamskill/desc").gameObject.GetComponent<UILabel>().text = "技能 空 id=" + heroconfig.Team_skill.ToString();
        }
        InitBtn();
        // The skill icon objects are named "0" to "4"; skillClick parses that name back into the
        // Skill_list index.
        for (var i = 0; i < 5; i++) {
            mono.AddClick(transform.Find("info/skill/skill/" + i.ToString()).gameObject, skillClick);
        }
        initSkill();
        mono.AddClick(transform.Find("skillinfo/bg").gameObject, CloseSkillInfo);

        // The model prefab loads asynchronously. The callback clones it under heromodel, resets
        // its scale and position, sets the UIPanel depth to 2200 and enables its Animator. It then
        // applies either the owned hero's look or the config weapon sprites.
        string resId = heroconfig.Model;
        Singleton<ResourceManager>.Instance.CreateResource(resId, (para, lid) => {
            var prefab = Singleton<ResourceManager>.Instance.GetResource(resId) as GameObject;
            heroobj = UnityEngine.Object.Instantiate(prefab);
            heroobj.transform.parent = transform.Find("info/hero/model/heromodel");
            heroobj.transform.localScale = Vector3.one;
            heroobj.transform.localPosition = Vector3.zero;
            heroobj.name = "hero";
            heroobj.GetComponent<UIPanel>().depth = 2200;

            heroobj.GetComponent<Animator>().enabled = true;
            
            if (bhave) {
                hdata.InitHeroShow(heroobj.transform);
            }
            else {
                InitNotHaveHero(heroobj.transform);
            }
        });
        // The profession text is looked up by heroconfig.Type. Owned heroes also get LevelN[Level]
        // appended, and at level 5 or above the upgrade button is hidden.
        string proStr = Language.GetLanguage(Language.profession[heroconfig.Type]);

        if (bhave) {
            proStr = proStr + Language.LevelN[hdata.Level];
            if (hdata.Level >= 5) {
                transform.Find("B/info/Sprite6").gameObject.SetActive(false);
            }
        }

        transform.Find("info/hero/profession/info").gameObject.GetComponent<UILabel>().text = proStr;
    }

    /// <summary>
    /// The ad callback is ShowHero8Back, so progress is counted only when AdManager invokes it.
    /// </summary>
    void ShowHero8Movie() {
        AdManager.instance.ShowAd(ShowHero8Back);
    }

    /// <summary>
    /// Each completed ad increments the shared counter and relabels the button. For example, going
    /// from 2 to 3 shows "(3/3)" and hands over to BuyUI.BuyHero8Back. The counter is not capped,
    /// so later calls push it past 3.
    /// </summary>
    void ShowHero8Back() {
        Singleton<GameData>.Instance.Hero8MovieNum++;
        transform.Find("B/info/Sprite4/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guankanshipinhuode) + 
            "("+Singleton<GameData>.Instance.Hero8MovieNum.ToString()+"/3)";
        if (Singleton<GameData>.Instance.Hero8MovieNum >= 3) {
            BuyUI.Instance.BuyHero8Back();
        }
    }

    /// <summary>
    /// Applies config weapon sprite names to an unowned hero's model. weapon1 is always set.
    /// weapon2 is hidden when its name is null or empty, and only if that node exists.
    /// </summary>
    private void InitNotHaveHero(Transform tras) {
        string w1 = heroconfig.W1_str;
        string w2 = heroconfig.W2_str;
        tras.Find("weapon1/Sprite").gameObject.GetComponent<UISprite>().spriteName = w1;
        if (!string.IsNullOrEmpty(w2)) {
            tras.Find("weapon2/Sprite").gameObject.GetComponent<UISprite>().spriteName = w2;
        }
        else {
            if (tras.Find("weapon2/Sprite") != null) {
                tras.Find("weapon2/Sprite").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns 35 slots indexed by attribute type, and slot 0 is never written. Slots 1 to 3 are
    /// hp, attack and defence: base plus (level - 1) times the per-level gain. For example, base
    /// 100, gain 10 and level 3 give 120. Unowned heroes are computed at level 1, and heroconfig is
    /// reloaded here.
    /// </summary>
    public int[] GetAtt() {
        var data = new int[35];
        int level = 1;
        if (bhave) {
            level = hdata.Level;
        }
        heroconfig = Singleton<DataManager>.Instance.GetHeroData(heroID);
        data[1] = heroconfig.Att_value[0] + (level - 1) * heroconfig.Level_att[0];
        data[2] = heroconfig.Att_value[1] + (level - 1) * heroconfig.Level_att[1];
        data[3] = heroconfig.Att_value[2] + (level - 1) * heroconfig.Level_att[2];
        // Adds Cast_type 2 skills from Skill_list index 1 up to level - 1. At level 3, for
        // example, indices 1 and 2 count, index 0 is never included, and a level-1 hero adds none.
        // Each effect entry pairs an attribute index (Skill_value1) with an amount (Skill_value2).
        // The ESkillType_AddAtt_fashi entries apply only when heroconfig.Type is 1.
        for (int i = 1; i < heroconfig.Skill_list.Count; i++) {
            if (i >= level) {
                break;
            }
            SkillConfig config = Singleton<DataManager>.Instance.GetSkillConfig(heroconfig.Skill_list[i]);
            if (config.Cast_type == 2) {
                for (int j = 0; j < config.Skill_type.Count; j++) {
                    ESkillType skilltype = (ESkillType) config.Skill_type[j];
                    int type = config.Skill_value1[j];
                    int value = config.Skill_value2[j];
                    switch (skilltype) {
                        case ESkillType.ESkillType_AddAtt_Self:
                            data[type] += value;
                            break;
                        case ESkillType.ESkillType_AddAtt_ALL:
                            data[type] += value;
                            break;
                        case ESkillType.ESkillType_AddAtt_fashi:
                            if (heroconfig.Type == 1) {
                                data[type] += value;
                            }
                            break;
                    }
                }
            }
        }
        // Training bonuses: TrainData[3] goes to slot 5 and TrainData[4] to slot 4. The clamp to
        // HeroTrainUI.transMax runs after the values have been added, so it limits only later
        // calls.
        if (bhave == true) {
            data[1] += hdata.TrainData[0];
            data[2] += hdata.TrainData[1];
            data[3] += hdata.TrainData[2];
            data[5] += hdata.TrainData[3];
            data[4] += hdata.TrainData[4];
            for (int i = 0; i < 5; i++) {
                if (hdata.TrainData[i] > HeroTrainUI.Instance.transMax[i]) {
                    hdata.TrainData[i] = HeroTrainUI.Instance.transMax[i];
                }
            }
            // starSum sums the Quality of Type 3 cards in the first three slots only. A card whose
            // Starlimit is above 0 and at most starSum uses its second attribute set
            // (Att_type2/Att_value2); otherwise the first set. Both scale with card level, e.g.
            // value 5 at level 3 adds 15.
            int starSum = 0;
            for (int i = 0; i < 3; i++) {
                if (hdata.EquipCardUID[i] > 0) {
                    CardData equipData = Singleton<GameData>.Instance.GetItemData(hdata.EquipCardUID[i]);
                    if (equipData != null && equipData.Config.Type == (int)ECardType.Equip) starSum += equipData.Config.Quality;
                }
            }
            // Unlike starSum, this loop covers every equipped slot. Attribute type 0 marks an
            // empty entry and is skipped.
            for (int i = 0; i < hdata.EquipCardUID.Length; i++) {
                if (hdata.EquipCardUID[i] > 0) {
                    CardData equipData = Singleton<GameData>.Instance.GetItemData(hdata.EquipCardUID[i]);
                    if (equipData != null && equipData.Config.Starlimit > 0 && equipData.Config.Starlimit <= starSum) {
                        for (int j = 0; j < equipData.Config.Att_type2.Count; j++) {
                            if (equipData.Config.Att_type2[j] > 0) {
                                data[equipData.Config.Att_type2[j]] += equipData.Config.Att_value2[j] * equipData.Level;
                            }
                        }
                    }
                    else if (equipData != null) {
                        for (int j = 0; j < equipData.Config.Att_type.Count; j++) {
                            if (equipData.Config.Att_type[j] > 0) {
                                data[equipData.Config.Att_type[j]] += equipData.Config.Att_value[j] * equipData.Level;
                            }
                        }
                    }
                }
            }
        }
        return data;
    }

    /// <summary>
    /// Slots 22–24 and 26–29 are zeroed so they never appear in the text line. Every other slot
    /// from 4 to 34 with a positive value is appended as name, ":+value" and a suffix. For example,
    /// slot 5 = 12 gives "&lt;name&gt;:+12&lt;suffix&gt;". Slots 1 to 3 go to the three stat
    /// labels.
    /// </summary>
    public void updateAtt() {
        int[] attlist = GetAtt();
        attlist[22] = 0;
        attlist[23] = 0;
        attlist[24] = 0;
        attlist[26] = 0;
        attlist[27] = 0;
        attlist[22] = 0;
        attlist[28] = 0;
        attlist[29] = 0;
        string str = "";

        for (int i = 4; i < 35; i++) {
            if (attlist[i] > 0) {
                str = str + Language.GetLanguage(Language.attName[i]) + ":+" + attlist[i].ToString() + Language.GetLanguage(Language.attName2[i]) + "  ";
            }
        }
        transform.Find("info/attLabel").gameObject.GetComponent<UILabel>().text = str;
        for (int i = 1; i <= 3; i++) {
            transform.Find("info/hero/att/" + i.ToString()).gameObject.GetComponent<UILabel>().text = attlist[i].ToString();
        }
    }

    /// <summary>
    /// Expects Skill_list to hold at least five ids, one per icon slot. Unowned heroes show every
    /// skill in white with its name. For owned heroes, slot i unlocks at level i + 1; at level 2,
    /// slots 0 and 1 are white and named, while slots 2 to 4 are gray with no label. Named
    /// Cast_type 1 skills are green.
    /// </summary>
    private void initSkill() {
        for (int i = 0; i < 5; i++) {
            SkillConfig config = Singleton<DataManager>.Instance.GetSkillConfig(heroconfig.Skill_list[i]);
            UISprite sprite = transform.Find("info/skill/skill/" + i.ToString() + "/Sprite").gameObject.GetComponent<UISprite>();
            UILabel label = transform.Find("info/skill/skill/" + i.ToString() + "/Label").gameObject.GetComponent<UILabel>();
            if (bhave == false) {
                sprite.color = Color.white;
                label.text = config.Name;
            }
            else {
                if (hdata.Level < i + 1) {
                    sprite.color = Color.gray;
                    label.text = "";
                }
                else {
                    sprite.color = Color.white;
                    label.text = config.Name;
                    if (config.Cast_type == 1) {
                        label.color = Color.green;
                    }
                    else {
                        label.color = Color.white;
                    }
                }
            }
            sprite.spriteName = config.Icon;
        }
    }

    /// <summary>
    /// The icon's object name is its slot index, which is passed on so ShowSkillInfo can show the
    /// level needed for that slot.
    /// </summary>
    private void skillClick(GameObject go) {
        int index = Convert.ToInt32(go.name);
        int id = heroconfig.Skill_list[index];
        ShowSkillInfo(id, index);
        AudioTools.PlaySound("ui_dianji_soundpkg", 1.0f, 1.0f);
    }

    /// <summary>
    /// Opens the popup with a scale tween from zero and a background fade. The type line shows a
    /// bracketed tag, with the cooldown for any Cast_type other than 2. The tip shows the required
    /// level (index + 1) when there is no hero data or the hero is below that level.
    /// </summary>
    private void ShowSkillInfo(int skillid, int index) {
        transform.Find("skillinfo").gameObject.SetActive(true);
        SkillConfig config = Singleton<DataManager>.Instance.GetSkillConfig(skillid);
        transform.Find("skillinfo/info/item/Sprite").gameObject.GetComponent<UISprite>().spriteName = config.Icon;
        UILabel name = transform.Find("skillinfo/info/item/name").gameObject.GetComponent<UILabel>();
        name.text = config.Name;
        if (config.Cast_type == 1) {
            name.color = Color.green;
        }
        else {
            name.color = Color.white;
        }
        transform.Find("skillinfo/info/desc").gameObject.GetComponent<UILabel>().text = config.Describe;
        TweenScale effect = transform.Find("skillinfo/info").gameObject.GetComponent<TweenScale>();
        effect.from = Vector3.zero;
        effect.to = Vector3.one;
        effect.ResetToBeginning();
        effect.PlayForward();
        TweenAlpha effect2 = transform.Find("skillinfo/info/bg/Sprite").gameObject.GetComponent<TweenAlpha>();
        effect2.ResetToBeginning();
        effect2.PlayForward();
        string typeStr = "";
        if (config.Cast_type == 2) {
            typeStr = "【" + Language.GetLanguage(Language.beidong) + "】";
        }
        else {
            typeStr = "【" + Language.GetLanguage(Language.zhudong) + "】CD:" + config.Cd.ToString();
        }
        transform.Find("skillinfo/info/item/type").gameObject.GetComponent<UILabel>().text = typeStr;
        // hdata can be null here, so the null check must stay ahead of the Level comparison.
        if (hdata == null || hdata.Level < index + 1) {
            transform.Find("skillinfo/info/tip").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yingxiong) + Language.GetLanguage(Language.LevelN[index + 1]) + " " + Language.GetLanguage(Language.xuexi);
        }
        else {
            transform.Find("skillinfo/info/tip").gameObject.GetComponent<UILabel>().text = "";
        }
    }

    /// <summary>
    /// Plays the open tween in reverse, then hides the popup after 0.2 s, once the tween has
    /// finished. The timer disposes itself, and the panel is touched only if mono is still set by
    /// then.
    /// </summary>
    private void CloseSkillInfo(GameObject go) {
        TweenScale effect = transform.Find("skillinfo/info").gameObject.GetComponent<TweenScale>();
        effect.from = Vector3.one;
        effect.to = Vector3.zero;
        effect.ResetToBeginning();
        effect.PlayForward();
        Singleton<TimerManager>.Instance.Schedule(0.2f, (timer) => {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            if (mono != null) {
                transform.Find("skillinfo").gameObject.SetActive(false);
            }
        }, true);
    }

    /// <summary>
    /// The leader and remove buttons exist only for heroes in the team. The current leader keeps
    /// neither: its leader button is hidden and its remove button disabled. For other members, both
    /// actions refresh TeamUI and close this panel.
    /// </summary>
    private void InitBtn() {
        if (Singleton<GameData>.Instance.BInTeam(heroID) == true) {
            transform.Find("info/btnGrid").gameObject.SetActive(true);
            if (heroID == Singleton<GameData>.Instance.TeamLeaderID) {
                transform.Find("info/btnGrid/leader").gameObject.SetActive(false);
                transform.Find("info/btnGrid/remove").gameObject.GetComponent<UIButton>().isEnabled = false;
            }
            else {
                mono.AddClick(transform.Find("info/btnGrid/leader").gameObject, o => {
                    Singleton<GameData>.Instance.TeamLeaderID = heroID;
                    TeamUI.Instance.UpdateTeam();
                    Close();
                });

                mono.AddClick(transform.Find("info/btnGrid/remove").gameObject, o => {
                    // Clears only the first team slot that holds this hero id.
                    for (int i = 0; i < Singleton<GameData>.Instance.TeamIdList.Length; i++) {
                        if (Singleton<GameData>.Instance.TeamIdList[i] == heroID) {
                            Singleton<GameData>.Instance.TeamIdList[i] = 0;
                            break;
                        }
                    }
                    TeamUI.Instance.TeamRemoveHero(heroID);
                    TeamUI.Instance.UpdateTeam();
                    Close();
                });
            }
            // Re-lays out the grid after the leader button may have been hidden.
            transform.Find("info/btnGrid").gameObject.GetComponent<UIGrid>().repositionNow = true;
        }
        else {
            transform.Find("info/btnGrid").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A filled slot (UID &gt; 0) opens that card's details; an empty slot opens card selection for
    /// that slot index.
    /// </summary>
    void EquipPosClick(GameObject go) {
        int index = Convert.ToInt32(go.name);
        if (hdata.EquipCardUID[index] > 0) {
            CardInfoUI.Instance.Open(hdata.EquipCardUID[index], hdata);
        }
        else {
            SelectCardUI.Instance.Open(hdata, index);
        }
    }

    /// <summary>
    /// Public so other panels can refresh after equipment changes. It returns early for unowned
    /// heroes or when the panel's behaviour is gone. Any exception is logged rather than thrown, so
    /// a failure can leave the slots partly updated.
    /// </summary>
    public void UpdateEquipCard() {
        if (!bhave) return;
        if (mono == null) return;
        try {
            for (int i = 0; i < 5; i++) {
                if (hdata.EquipCardUID[i] > 0) {
                    CardData equipData = Singleton<GameData>.Instance.GetItemData(hdata.EquipCardUID[i]);
                    GameObject prefab = transform.Find("info/hero/card/carditem").gameObject;
                    GameObject ungo = null;
                    // Reuses the slot's existing "card" child, or else clones the template.
                    // Renaming the clone to "card" below lets the next refresh find it.
                    if (transform.Find("info/hero/card/" + i.ToString() + "/card") != null) {
                        ungo = transform.Find("info/hero/card/" + i.ToString() + "/card").gameObject;
                    }
                    else {
                        ungo = UnityEngine.Object.Instantiate(prefab);
                        ungo.transform.parent = transform.Find("info/hero/card/" + i.ToString());
                        ungo.transform.localScale = Vector3.one;
                        ungo.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    ungo.SetActive(true);
                    UISprite icon = ungo.transform.Find("Sprite").gameObject.GetComponent<UISprite>();
                    icon.spriteName = equipData.Config.Icon;
                    // Icon size depends on card kind: Equip subtype 2 is 90x127, Equip subtypes
                    // below 2 are 64x90, and every other card is 90x90.
                    if (equipData.Config.Type == (int)ECardType.Equip) {
                        if (equipData.Config.Subtype < 3) {
                            if (equipData.Config.Subtype == 2) {
                                icon.width = 90;
                                icon.height = 127;
                            }
                            else {
                                icon.width = 64;
                                icon.height = 90;
                            }
                        }
                        else {
                            icon.width = 90;
                            icon.height = 90;
                        }
                    }
                    else {
                        icon.width = 90;
                        icon.height = 90;
                    }
                    ungo.name = "card";
                    UITools.SetCardBg(ungo.transform.Find("bg").gameObject, equipData.Config);
                    if (equipData.Config.Type == (int)ECardType.Equip) {
                        ungo.transform.Find("Grid").gameObject.SetActive(true);
                        // Star markers 1 to 3 are shown up to the card's Quality; Quality 2, for
                        // example, shows stars 1 and 2 and hides 3.
                        for (int j = 1; j <= 3; j++) {
                            if (equipData.Config.Quality >= j) {
                                ungo.transform.Find("Grid/" + j.ToString()).gameObject.SetActive(true);
                            }
                            else {
                                ungo.transform.Find("Grid/" + j.ToString()).gameObject.SetActive(false);
                            }
                        }
                        ungo.transform.Find("up").gameObject.GetComponent<UILabel>().text = "Lv." + equipData.Level.ToString();
                        ungo.transform.Find("Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
                    }
                    else {
                        ungo.transform.Find("Grid").gameObject.SetActive(false);
                        ungo.transform.Find("up").gameObject.GetComponent<UILabel>().text = "";
                    }
                }
                else {
                    if (transform.Find("info/hero/card/" + i.ToString() + "/card") != null) {
                        transform.Find("info/hero/card/" + i.ToString() + "/card").gameObject.SetActive(false);
                    }
                }
            }
            // The model is refreshed only after it has loaded. During Awake this is skipped and
            // the load callback styles it instead.
            if (heroobj != null) {
                hdata.InitHeroShow(heroobj.transform);
            }
            updateAtt();
        }
        catch (Exception e) {
            Debug.LogError(e);
        }

    }

    /// <summary>
    /// Spends 288 diamonds to add the hero, plays the lock and light tweens, saves, and notifies
    /// HeroListUI. Too few diamonds shows a red pop-up message instead. It does not update bhave,
    /// hdata or the other buttons.
    /// </summary>
    private void UnlockHero(GameObject o) {
        if (!Singleton<GameData>.Instance.BHaveHero(heroID)) {
            if (Singleton<GameData>.Instance.GetDiamond() >= 288) {
                Singleton<GameData>.Instance.UseDiamond(288);
                Singleton<GameData>.Instance.AddHero(heroID);
                TweenRotation trans = transform.Find("info/hero/lock").gameObject.GetComponent<TweenRotation>();
                trans.ResetToBeginning();
                trans.PlayForward();
                transform.Find("info/hero/lock").gameObject.SetActive(false);
                mono.BehaviourInvoke(() => {
                    transform.Find("info/hero/lock").gameObject.SetActive(false);
                    transform.Find("info/hero/model/Texture").GetComponent<UITexture>().color = Color.white;
                }, 0.4f);

                transform.Find("B/info/Sprite4").gameObject.SetActive(false);
                TweenAlpha trans2 = transform.Find("info/hero/model/lighttop").gameObject.GetComponent<TweenAlpha>();
                trans2.ResetToBeginning();
                trans2.PlayForward();
                Singleton<GameData>.Instance.Save();
                HeroListUI.Instance.UnLockHero(heroID);
            }
            else {
                PopWordUI.Instance.Pop(Language.GetLanguage(Language.zhanshibuzu), Color.red);
            }
        }
    }

    /// <summary>
    /// Fades the whole panel from 0 to 1 and slides the info block up from y = -200, starting after
    /// a 0.15 s delay.
    /// </summary>
    private void openEffect() {
        TweenAlpha trans = gameObject.GetComponent<TweenAlpha>();
        trans.from = 0;
        trans.to = 1;
        trans.ResetToBeginning();
        trans.PlayForward();
        TweenPosition trans2 = transform.Find("B/info").gameObject.GetComponent<TweenPosition>();
        trans2.from = new Vector3(0, -200, 0);
        trans2.to = Vector3.zero;
        trans2.delay = 0.15f;
        trans2.ResetToBeginning();
        trans2.PlayForward();
    }


    /// <summary>
    /// The optional parameter lets the same method serve as a click handler and as a direct call.
    /// </summary>
    void Close(GameObject obj = null) {
        CloseUI();
    }

    public override void Destroy() {
        base.Destroy();
    }

    /// <summary>
    /// Reloads hdata and the profession label at once, then staggers the rest: attributes at 0.1 s,
    /// skill icons at 0.2 s and effects at 0.5 s. Each timer disposes itself after firing once.
    /// </summary>
    public void HeroUpShow() { 
        hdata = Singleton<GameData>.Instance.GetHeroData(heroID);
        string proStr = Language.GetLanguage(Language.profession[heroconfig.Type]);
        proStr = proStr + Language.LevelN[hdata.Level];
        transform.Find("info/hero/profession/info").gameObject.GetComponent<UILabel>().text = proStr;
        
        Singleton<TimerManager>.Instance.Schedule(0.1f, (timer) => {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            updateAtt();
        }, true);
        Singleton<TimerManager>.Instance.Schedule(0.2f, (timer) => {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            initSkill();
        }, true);
        if (hdata.Level >= 5) {
            transform.Find("B/info/Sprite6").gameObject.SetActive(false);
        }
        // Two effects are placed under the panel's parent at fixed positions. A third goes on
        // skill slot Level - 1, so at level 3 it lands on slot "2", the skill just unlocked. Each
        // effect is destroyed after 5 s.
        Singleton<TimerManager>.Instance.Schedule(0.5f, (timer) => {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            var effectstr1 = "StarExplosionGreen_effectpkg";
            Singleton<ResourceManager>.Instance.CreateResource(effectstr1, (o, p) => {
                var prefab = Singleton<ResourceManager>.Instance.GetResource(effectstr1) as GameObject;
                GameObject alleffect = UnityEngine.Object.Instantiate(prefab);
                alleffect.transform.parent = transform.parent;
                alleffect.transform.localScale = new Vector3(200.0f, 200.0f, 200.0f);
                alleffect.transform.localPosition = new Vector3(119.0f, 444.0f, 0.0f);
                UnityEngine.Object.Destroy(alleffect, 5.0f);

                GameObject alleffect2 = UnityEngine.Object.Instantiate(prefab);
                alleffect2.transform.parent = transform.parent;
                alleffect2.transform.localScale = new Vector3(200.0f, 200.0f, 200.0f);
                alleffect2.transform.localPosition = new Vector3(-183.0f,357.0f, 0.0f);
                UnityEngine.Object.Destroy(alleffect2, 5.0f);

                GameObject alleffect3 = UnityEngine.Object.Instantiate(prefab);
                alleffect3.transform.parent = transform.Find("info/skill/skill/"+ (hdata.Level-1).ToString());
                alleffect3.transform.localScale = new Vector3(200.0f, 200.0f, 200.0f);
                alleffect3.transform.localPosition = Vector3.one;
                UnityEngine.Object.Destroy(alleffect3, 5.0f);
            });
        }, true);
    }


}
