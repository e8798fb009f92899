/*
 * Shows one hero's details: the three base stats, a line of extra attributes, up to five equipped
 * cards, five skills and the hero's 3D model. Open stores the HeroData and requests the panel;
 * Awake and every later method read that stored hdata, so Open must run first. GetAtt adds up
 * config base values and per-level growth, passive skills unlocked by level, training bonuses and
 * equipped card stats, and updateAtt displays the result. Card and skill slots open CardInfoUI or
 * an in-panel skill popup; the popup is closed with a shrink tween and a timer.
 */
using UnityEngine;
using System.Linq;
using System;
public class ShiLianHeroInfoUI : UILogicBase
{
    private static ShiLianHeroInfoUI _instance;
    public static ShiLianHeroInfoUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShiLianHeroInfoUI();
            }
            return _instance;
        }
    }

    int heroID;
    UILabel hpLabel, attackLabel, defenceLabel;
    HeroConfig heroconfig;
    GameObject heroobj;
    HeroData hdata;

    public void Open(HeroData _hdata)
    {
        AudioTools.PlaySound("ui_dianji_soundpkg", 1, 1);
        hdata = _hdata;
        heroID = hdata.ID;
        PanelManager.Instance.CreatePanel(EUILogicType.ShiLianHeroInfoUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        openEffect();
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);
        // The skill popup stays hidden until a skill slot is clicked.
        transform.Find("skillinfo").gameObject.SetActive(false);

        hpLabel = transform.Find("info/hero/att/1").gameObject.GetComponent<UILabel>();
        attackLabel = transform.Find("info/hero/att/2").gameObject.GetComponent<UILabel>();
        defenceLabel = transform.Find("info/hero/att/3").gameObject.GetComponent<UILabel>();

        // The attribute line is cleared here and filled by updateAtt.
        transform.Find("info/attLabel").gameObject.GetComponent<UILabel>().text = "";

        heroconfig = Singleton<DataManager>.Instance.GetHeroData(hdata.ID);

        transform.Find("info/title").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(heroconfig.Name);
        heroobj = null;
       
        // The template card is hidden; UpdateEquipCard clones it into the slots.
        transform.Find("info/hero/card/carditem").gameObject.SetActive(false);
        UpdateEquipCard();
        updateAtt();

        for (int i = 0; i < 5; i++)
        {
            // Card slot objects are named "0" to "4"; EquipPosClick parses the name into a slot
            // index.
            mono.AddClick(transform.Find("info/hero/card/" + i.ToString()).gameObject, EquipPosClick);
        }

        SkillConfig skill = Singleton<DataManager>.Instance.GetSkillConfig(heroconfig.Team_skill);
        if (skill != null)
        {
            transform.Find("info/skill/teamskill/desc").gameObject.GetComponent<UILabel>().text = skill.Name + ":" + skill.Describe;
        }
        else
        {
            // When the team skill config is missing, the raw id is shown instead of a description.
            transform.Find("info/skill/teamskill/desc").gameObject.GetComponent<UILabel>().text = "技能 空 id=" + heroconfig.Team_skill.ToString();
        }

        

        for (int i = 0; i < 5; i++)
        {
            mono.AddClick(transform.Find("info/skill/skill/" + i.ToString()).gameObject, skillClick);
        }
        initSkill();

        mono.AddClick(transform.Find("skillinfo/bg").gameObject, CloseSkillInfo);

        //-------------------------3d-----------------------------

        string model = heroconfig.Model;

        // The model loads asynchronously, so heroobj stays null until this callback has run.
        Singleton<ResourceManager>.Instance.CreateResource(model, delegate(int para, object lid)
        {
            GameObject p = (GameObject)Singleton<ResourceManager>.Instance.GetResource(model);
            heroobj = GameObject.Instantiate(p);
            heroobj.transform.parent = transform.Find("info/hero/model/heromodel");
            heroobj.transform.localScale = Vector3.one;
            heroobj.transform.localPosition = Vector3.zero;
            heroobj.name = "hero";
            heroobj.GetComponent<UIPanel>().depth = 2600;
            heroobj.GetComponent<Animator>().enabled = true;
            hdata.InitHeroShow(heroobj.transform);

        }, null);


        // The profession text is looked up by the hero's Type, and the level suffix by
        // hdata.Level.
        string profession = Language.GetLanguage(Language.profession[heroconfig.Type]);
        profession += Language.LevelN[hdata.Level];

        transform.Find("info/hero/profession/info").gameObject.GetComponent<UILabel>().text = profession;
    }

    /// <summary>
    /// 属性列表 1-HP上限 2-攻击 3-防御 4-暴击几率 5-闪避几率 6-生命偷取 7-闪避几率
        //8-10-过渡用0
        //11-伤害减免百分比 12-元素伤害加深 13-物理伤害加深
        //14-回血量 15-回血百分比 16-每5秒施法速度 17-每5秒暴击几率
        //18-每10秒闪避几率 19-暴击回血 20-护盾上限值 21-护盾上限百分比
        //22-伤害反射 23-反伤 24-暴击时额外伤害
        //25-暴击伤害
        //------v1.6--------
        //26-副本2士气恢复速度 27-移动速度 28-x技能冷却时间 29-节省技能次数

        //---------v1.9
        //30-召唤物+生命百分比
    /// </summary>
    /// <returns></returns>
    public int[] GetAtt()
    {
        // The array is indexed by attribute id, as in the list above; index 0 is not filled by the
        // base stats.
        int[] att = new int[(int)EAttType.EAttType_Normal_MaxNum];
        int level = 1;

        level = hdata.Level;
        heroconfig = hdata.heroConfig;
        // Base value plus growth for every level above 1. For example, Att_value 100 and Level_att
        // 20 at level 3 give 100 + 2 × 20 = 140.
        att[1] = heroconfig.Att_value[0] + (level - 1) * heroconfig.Level_att[0];
        att[2] = heroconfig.Att_value[1] + (level - 1) * heroconfig.Level_att[1];
        att[3] = heroconfig.Att_value[2] + (level - 1) * heroconfig.Level_att[2];


        // Only skills 1 up to level − 1 are checked, and only within Skill_list. At level 3,
        // skills 1 and 2 count; at level 1 none do; skill 0 is never added here.
        for (int i = 1; i < heroconfig.Skill_list.Count && i < level; i++)
        {
            SkillConfig skill = Singleton<DataManager>.Instance.GetSkillConfig(heroconfig.Skill_list[i]);
            // Only skills with Cast_type 2 add stats here; ShowSkillInfo labels the same value as
            // passive.
            if (skill.Cast_type == 2)
            {
                //被动技能
                for (int j = 0; j < skill.Skill_type.Count; j++)
                {
                    ESkillType et = skill.Skill_type[j];
                    int attid = skill.Skill_value1[j];
                    int attvalue = skill.Skill_value2[j];

                    switch (et)
                    {
                        // ESkillType_AddAtt_Self and ESkillType_AddAtt_ALL both add to this hero.
                        // ESkillType_AddAtt_fashi adds only when the hero's Type is
                        // EHeroType_fashi.
                        case ESkillType.ESkillType_AddAtt_Self:
                            att[attid] += attvalue;
                            break;
                        case ESkillType.ESkillType_AddAtt_ALL:
                            att[attid] += attvalue;
                            break;
                        case ESkillType.ESkillType_AddAtt_fashi:
                            if (heroconfig.Type == (int)EHeroType.EHeroType_fashi)
                            {
                                att[attid] += attvalue;
                            }
                            break;
                    }
                }
            }
        }

        // TrainData entries 0 to 2 go to attributes 1 to 3. Entry 3 goes to attribute 5 and entry
        // 4 to attribute 4.
        att[1] += hdata.TrainData[0];
        att[2] += hdata.TrainData[1];
        att[3] += hdata.TrainData[2];
        att[5] += hdata.TrainData[3];
        att[4] += hdata.TrainData[4];

        // gridCount adds up the Quality of every card with the ECardType_star type in the first
        // three slots.
        int gridCount = 0;

        //装备卡牌属性
        for (int i = 0; i < 3; i++)
        {
            if (hdata.EquipCardUID[i] > 0)
            {
                CardData carddata = Singleton<ShiLianData>.Instance.GetCardData(hdata.EquipCardUID[i]);
                if (carddata != null)
                {
                    if (carddata.Config.Type == (int)ECardType.ECardType_star)//突破卡牌
                    {
                        gridCount += carddata.Config.Quality;
                    }
                }
                
            }
        }
        for (int i = 0; i < hdata.EquipCardUID.Length; i++)
        {
            if (hdata.EquipCardUID[i] > 0)
            {
                CardData carddata = Singleton<ShiLianData>.Instance.GetCardData(hdata.EquipCardUID[i]);
                if (carddata != null)
                {
                    
                    // A card uses its second stat set when its Starlimit is positive and no
                    // greater than gridCount; otherwise it uses the first set. For example,
                    // Starlimit 3 with gridCount 4 uses Att_type2. Each stat is scaled by card
                    // level, so Att_value 5 on a level 3 card adds 15. Type entries of 0 are
                    // skipped.
                    if (carddata.Config.Starlimit > 0 && carddata.Config.Starlimit <= gridCount)
                    {
                        for (int j = 0; j < carddata.Config.Att_type2.Count; j++)
                        {
                            if (carddata.Config.Att_type2[j] > 0)
                            {
                                att[carddata.Config.Att_type2[j]] += carddata.Config.Att_value2[j] * carddata.Level;
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < carddata.Config.Att_type.Count; j++)
                        {
                            if (carddata.Config.Att_type[j] > 0)
                            {
                                att[carddata.Config.Att_type[j]] += carddata.Config.Att_value[j] * carddata.Level;
                            }
                        }
                    }
                    
                    
                }
            }
        }
        return att;
    }

    public void updateAtt()
    {
        int[] att = GetAtt();
        // These attributes are zeroed for display only, so they never appear in the text even when
        // GetAtt gives them a value.
        att[22] = 0;
        att[23] = 0;
        att[24] = 0;
        att[26] = 0;
        att[27] = 0;
        att[22] = 0;
        att[28] = 0;
        att[29] = 0;
        
        string info = "";
        // Lists attributes 4 to 34 that have a positive value, each as name, ":+", value and
        // suffix. The attribute array needs at least 35 entries.
        for (int i = 4; i < 35; i++)
        {
            if(att[i] > 0)
            {
                info += Language.GetLanguage(Language.attName[i]) + ":+" + att[i].ToString() + Language.GetLanguage(Language.attName2[i])+"  ";
            }
        }
        transform.Find("info/attLabel").gameObject.GetComponent<UILabel>().text = info;

        // Attributes 1 to 3 go into the three stat labels under the hero.
        for (int i = 1; i <= 3; i++)
        {
            transform.Find("info/hero/att/" + i.ToString()).gameObject.GetComponent<UILabel>().text = att[i].ToString() + "";
        }
    }


    /// <summary>
    /// Slot i counts as learned once hdata.Level is at least i + 1. Unlearned slots get a grey icon
    /// and no name; learned skills with Cast_type 1 get a green name. The icon sprite is set for
    /// every slot either way.
    /// </summary>
    void initSkill()
    {
        for (int i = 0; i < 5; i++)
        {
            SkillConfig skill = Singleton<DataManager>.Instance.GetSkillConfig(heroconfig.Skill_list[i]);
            UISprite icon = transform.Find("info/skill/skill/" + i.ToString() + "/Sprite").gameObject.GetComponent<UISprite>();
            UILabel namelabel = transform.Find("info/skill/skill/" + i.ToString() + "/Label").gameObject.GetComponent<UILabel>();

            if (hdata.Level < i + 1)
            {
                icon.color = Color.gray;
                namelabel.text = "";
            }
            else
            {
                icon.color = Color.white;
                namelabel.text = skill.Name;
                if (skill.Cast_type == 1)
                {
                    namelabel.color = Color.green;
                }
                else
                {
                    namelabel.color = Color.white;
                }
            }

            icon.spriteName = skill.Icon;
        }
        
    }

    void skillClick(GameObject go)
    {
        // Skill slot objects are named "0" to "4"; the name gives the index into Skill_list.
        int index = Convert.ToInt32(go.name);
        int id = heroconfig.Skill_list[index];
        ShowSkillInfo(id, index);
        AudioTools.PlaySound("ui_dianji_soundpkg", 1, 1);
    }

    void ShowSkillInfo(int skillid, int index)
    {
        transform.Find("skillinfo").gameObject.SetActive(true);
        SkillConfig skill = Singleton<DataManager>.Instance.GetSkillConfig(skillid);
        transform.Find("skillinfo/info/item/Sprite").gameObject.GetComponent<UISprite>().spriteName = skill.Icon;
        UILabel namelabel = transform.Find("skillinfo/info/item/name").gameObject.GetComponent<UILabel>();
        namelabel.text = skill.Name;
        if (skill.Cast_type == 1)
        {
            namelabel.color = Color.green;
        }
        else
        {
            namelabel.color = Color.white;
        }
        transform.Find("skillinfo/info/desc").gameObject.GetComponent<UILabel>().text = skill.Describe;

        // Grows the popup from zero to full size and restarts its background fade.
        TweenScale ts = transform.Find("skillinfo/info").gameObject.GetComponent<TweenScale>();
        ts.from = Vector3.zero;
        ts.to = Vector3.one;
        ts.ResetToBeginning();
        ts.PlayForward();

        TweenAlpha ta = transform.Find("skillinfo/info/bg/Sprite").gameObject.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.PlayForward();

        string type = "";
        //CD
        if (skill.Cast_type == 2)
        {
            type = "【"+Language.GetLanguage(Language.beidong)+"】";
        }
        else
        {
            type = "【"+Language.GetLanguage(Language.zhudong)+"】CD:" + skill.Cd.ToString();
        }
        transform.Find("skillinfo/info/item/type").gameObject.GetComponent<UILabel>().text = type;

        // For a skill not yet learned, the tip gives the level it needs, which is index + 1.
        if (hdata == null || hdata.Level < index + 1)
        {
            transform.Find("skillinfo/info/tip").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yingxiong)+Language.GetLanguage(Language.LevelN[(index + 1)])+" "+Language.GetLanguage(Language.xuexi);
        }
        else
        {
            transform.Find("skillinfo/info/tip").gameObject.GetComponent<UILabel>().text = "";
        }
    }

    void CloseSkillInfo(GameObject go)
    {
        TweenScale ts = transform.Find("skillinfo/info").gameObject.GetComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = Vector3.zero;
        ts.ResetToBeginning();
        ts.PlayForward();

        // The popup is hidden 0.2 seconds after the shrink starts; the step is skipped when mono
        // is null.
        Singleton<TimerManager>.Instance.Schedule(0.2F,
        delegate(Timer timer)
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            if (mono != null)
            {
                transform.Find("skillinfo").gameObject.SetActive(false);
            }
        }, true);
    }

    /// <summary>
    /// 点击卡牌位置
    /// </summary>
    /// <param name="go"></param>
    void EquipPosClick(GameObject go)
    {
        // Only a slot holding a card uid opens CardInfoUI; clicks on empty slots do nothing.
        int pos = Convert.ToInt32(go.name);
        if (hdata.EquipCardUID[pos] > 0)
        {
            CardInfoUI.Instance.Open(hdata.EquipCardUID[pos],hdata);
        }
    }

    public void UpdateEquipCard()
    {
        // Returns without touching the UI when mono is null.
        if (mono == null)
        {
            return;
        }
   
        // An exception is logged, and the slots after the failing one are left unchanged for this
        // call.
        try
        {
            for (int i = 0; i < 5; i++)
            {
                if (hdata.EquipCardUID[i] > 0 && Singleton<ShiLianData>.Instance.GetCardData(hdata.EquipCardUID[i]) != null)
                {
                    CardData carddata = Singleton<ShiLianData>.Instance.GetCardData(hdata.EquipCardUID[i]);
                    GameObject temple = transform.Find("info/hero/card/carditem").gameObject;
                    GameObject go = null;
                    // An existing "card" child is reused; otherwise the template is cloned. The
                    // clone is renamed "card" below, so later refreshes find it.
                    if (transform.Find("info/hero/card/" + i.ToString() + "/card") != null)
                    {
                        go = transform.Find("info/hero/card/" + i.ToString() + "/card").gameObject;
                    }
                    else
                    {
                        go = GameObject.Instantiate(temple);
                        go.transform.parent = transform.Find("info/hero/card/" + i.ToString());
                        go.transform.localScale = Vector3.one;
                        go.transform.localPosition = new Vector3(0, 0, 0);
                    }
                    go.SetActive(true);
                    UISprite icon = go.transform.Find("Sprite").gameObject.GetComponent<UISprite>();
                    icon.spriteName = carddata.Config.Icon;
                    // Icon size by card: Equip subtype 2 gets 90×127, Equip subtypes below 2 get
                    // 64×90, and every other card gets 90×90.
                    if (carddata.Config.Type == (int)ECardType.Equip)
                    {
                        if (carddata.Config.Subtype < 3)
                        {
                            if (carddata.Config.Subtype == 2)
                            {
                                icon.width = 90;
                                icon.height = 127;
                            }
                            else
                            {
                                icon.width = 64;
                                icon.height = 90;
                            }
                        }
                        else
                        {
                            icon.width = 90;
                            icon.height = 90;
                        }
                    }
                    else
                    {
                        icon.width = 90;
                        icon.height = 90;
                    }
                    go.name = "card";


                    UITools.SetCardBg(go.transform.Find("bg").gameObject, carddata.Config);


                    if (carddata.Config.Type == (int)ECardType.Equip)
                    {
                        go.transform.Find("Grid").gameObject.SetActive(true);
                        // Quality sets how many of the three pips are shown; for example, Quality
                        // 2 shows pips 1 and 2 and hides pip 3.
                        for (int j = 1; j <= 3; j++)
                        {
                            if (carddata.Config.Quality >= j)
                            {
                                go.transform.Find("Grid/" + j.ToString()).gameObject.SetActive(true);
                            }
                            else
                            {
                                go.transform.Find("Grid/" + j.ToString()).gameObject.SetActive(false);
                            }
                        }
                        go.transform.Find("up").gameObject.GetComponent<UILabel>().text = "Lv."+carddata.Level.ToString();

                        go.transform.Find("Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
                    }
                    else
                    {
                        go.transform.Find("Grid").gameObject.SetActive(false);
                        go.transform.Find("up").gameObject.GetComponent<UILabel>().text = "";
                    }
                    
                }
                else
                {
                    // A slot with no card uid, or whose card data is missing, hides any card
                    // object left from an earlier refresh.
                    if (transform.Find("info/hero/card/" + i.ToString() + "/card") != null)
                    {
                        transform.Find("info/hero/card/" + i.ToString() + "/card").gameObject.SetActive(false);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    

    /// <summary>
    /// Fades the whole panel in from 0 to 1 and slides B/info up from y −200 to its place after a
    /// 0.15-second delay.
    /// </summary>
    void openEffect()
    {
        TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 1;
        ta.ResetToBeginning();
        ta.PlayForward();

        TweenPosition tp = transform.Find("B/info").gameObject.GetComponent<TweenPosition>();
        tp.from = new Vector3(0, -200, 0);
        tp.to = Vector3.zero;
        tp.delay = 0.15f;
        tp.ResetToBeginning();
        tp.PlayForward();
    }

    void Close(GameObject obj = null)
    {
        CloseUI();
    }

    public override void Destroy()
    {
        base.Destroy();
    }
}
