/*
 * Builds and runs one hero unit, typed as a monster and placed on the enemy side of a battle, from
 * a HeroData record. The constructor only stores data and resolves the hero config.
 * LoadAndInstance loads the model resource, and its load callback runs Instance to build the scene
 * objects, HP bar, skills and stats. initAttHero starts from the hero's base attributes, then adds
 * passives from every unit in Battlelogic's enemy list, the leader skill named by ShiLianData and
 * equipped cards. On death the model is hidden and a marker object is placed; ReviveHero removes
 * the marker before restoring HP, MP and visibility.
 */
using UnityEngine;

public class ShiLianHero : BUnitbase
{
    public GameObject heroobj;
    public HeroData heroData;
    public UISlider bossOutPutbar;
    public UILabel bossOutPutLabel;

    GameObject mubieobj;

    /// <summary>
    /// Fallback resource name, used when the config lookup returns null.
    /// </summary>
    string modelstr = "hero12_modelpkg";
    public ShiLianHero(HeroData _hdata, Vector3 pos)
    {
        // ID must be set before GetHeroData below, which looks the config up by it.
        ID = _hdata.ID;
        unitType = EUnitType.Monster;
        startPosition = pos;
        heroData = _hdata;
        skillManager = new SkillManager(this);
        buffManager = new BuffManager(this);
        heroConfig = Singleton<DataManager>.Instance.GetHeroData(ID);
        if (heroConfig != null)
        {
            modelstr = heroConfig.Model;
        }
        // A missing config is only logged. Construction goes on with the fallback model name.
        if (heroConfig == null)
        {
            Debug.LogError("hero=null" + ID);
        }


    }

    public void LoadAndInstance()
    {
        // Instance runs from the load callback, so no scene objects exist until the resource has
        // loaded. The callback's two arguments are ignored.
        Singleton<ResourceManager>.Instance.CreateResource(modelstr, (i1, i2) => { Instance(); }, null, null);
    }

    void Instance()
    {
        GameObject m_model = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(modelstr) as GameObject);
        // Root object named from PosIndex under c/enemypos. It holds the model wrapper and head
        // point and becomes ModelTrans.
        GameObject m_obj = new GameObject("hero" + PosIndex);
        m_obj.transform.parent = Singleton<Battlelogic>.Instance.transform.Find("c/enemypos");
        m_obj.transform.localPosition = startPosition;
        m_obj.transform.localScale = Vector3.one;
        bShilianHero = true;

        var m_modelobj = new GameObject("m");
        m_modelobj.transform.parent = m_obj.transform;
        m_modelobj.transform.localPosition = Vector3.zero;
        m_modelobj.transform.localScale = new Vector3(3, 3,3);
        m_model.transform.parent = m_modelobj.transform;


        // A negative x scale mirrors the model horizontally. The wrapper above also scales it up
        // by 3.
        m_model.transform.localScale = new Vector3(-1, 1, 1);
        m_model.transform.localPosition = new Vector3(0, 12, 0);
        m_model.name = "model";

        GameObject w_tou_obj = new GameObject("point_tou");
        w_tou_obj.transform.parent = m_obj.transform;
        // Copies the world position of the model's point_tou child into an object under the root,
        // not under the model. That point therefore stays fixed instead of following the model's
        // animation.
        w_tou_obj.transform.position = m_model.transform.Find("point_tou").position;
        w_tou_obj.transform.localScale = Vector3.one;
        Point_tou_trans = w_tou_obj.transform;

        ModelTrans = m_obj.transform;


        heroData.InitHeroShow(m_model.transform);


        //----------------------bar
        GameObject barobj = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource("unitbase_modelpkg") as GameObject);
        // The bar is a sibling of the model root at the same local position, not its child. It has
        // to be shown and hidden separately, as ReviveHero does.
        barobj.transform.parent = Singleton<Battlelogic>.Instance.transform.Find("c/enemypos");
        barobj.transform.localScale = Vector3.one;
        barobj.transform.localPosition = startPosition;

        BarTrans = barobj.transform;

        
        baseInstance();



        animator = m_model.GetComponent<Animator>();
        animator.enabled = true;


        ChangeAI(EAIState.EAIState_idle);


        //---------------skill
        for (int i = 0; i < heroData.heroConfig.Skill_list.Count; i++)
        {
            SkillConfig m_skilconfg = Singleton<DataManager>.Instance.GetSkillConfig(heroData.heroConfig.Skill_list[i]);
            if (m_skilconfg == null)
                continue;
            // Skill i counts as unlocked when i is below heroData.Level, so level 3 unlocks
            // indices 0 to 2. Only Cast_type 1 skills are added here; Cast_type 2 skills are read
            // as passives in initAttHero.
            if (i < heroData.Level)
            {
                if (m_skilconfg.Cast_type == 1)
                {
                    skillManager.AddSKill(heroData.heroConfig.Skill_list[i]);
                }
            }
        }

        BarTrans.Find("bar/hp/Sprite").gameObject.SetActive(false);//隐藏qingfd
        BarTrans.Find("bar/mp/Sprite").gameObject.SetActive(false);//隐藏蓝条青底

        // Added to every unit built here, after the config skills.
        skillManager.AddSKill(1000);



        // A failure while summing attributes is logged and construction continues. HP and MP are
        // then still filled from whatever MaxHp and MaxMP hold.
        try
        {
            initAttHero();
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }



        // HP and MP start full, after the attributes that set their maximums.
        HP = MaxHp;
        MP = MaxMP;

        MpBar = BarTrans.Find("bar/mp").gameObject.GetComponent<UISlider>();
        MpLabel = BarTrans.Find("bar/mp/Label").gameObject.GetComponent<UILabel>();

        UpdateHpBar();


        //----------
        if (Singleton<ShiLianData>.Instance.TeamLaderId == heroData.ID)
        {
            BarTrans.Find("bar/leader").gameObject.SetActive(true);
            // The leader marker is moved from the bar onto the model's head child, so it follows
            // the model instead of the bar.
            BarTrans.Find("bar/leader").parent = m_model.transform.Find("head");
        }



    }

    void initAttHero()
    {
        // Starts from heroData's base attributes; every bonus below is added into this array.
        baseAtt = heroData.GetBaseAtt();
                                                         //----------加被动技能
        for (int i = 0; i < Singleton<Battlelogic>.Instance.EnemyList.Count; i++)
        {
            // Each enemy-list entry is cast to ShiLianHero, including this unit itself, so the
            // list must hold only such units or m_hero is null.
            ShiLianHero m_hero = Singleton<Battlelogic>.Instance.EnemyList[i] as ShiLianHero;
            // Index 0 is skipped, and j must stay below the owner's Level. For example, level 3
            // checks indices 1 and 2.
            for (int j = 1; j < m_hero.heroData.heroConfig.Skill_list.Count && j < m_hero.heroData.Level; j++)
            {
                SkillConfig m_skilconfg = Singleton<DataManager>.Instance.GetSkillConfig(m_hero.heroData.heroConfig.Skill_list[j]);
                if (m_skilconfg.Cast_type == 2)
                {
                    for (int k = 0; k < m_skilconfg.Skill_type.Count; k++)
                    {
                        ESkillType m_type = m_skilconfg.Skill_type[k];
                        int value1 = m_skilconfg.Skill_value1[k];
                        int value2 = m_skilconfg.Skill_value2[k];
                        int value3 = m_skilconfg.Skill_value3[k];
                        switch (m_type)
                        {
                            case ESkillType.ESkillType_AddAtt_Self://加成自己 
                                // Self bonuses count only when the skill's owner is this unit. ALL
                                // bonuses from any unit in the list apply to it.
                                if (m_hero != this)
                                    break;
                                baseAtt[value1] = baseAtt[value1] + value2;
                                break;
                            case ESkillType.ESkillType_AddAtt_ALL:
                                baseAtt[value1] = baseAtt[value1] + value2;
                                break;
                            case ESkillType.ESkillType_AddAtt_fashi://加成己方法师
                                // The check uses this unit's own hero type, not the skill owner's.
                                if (heroConfig.Type != (int)EHeroType.EHeroType_fashi)
                                {
                                    break;
                                }
                                baseAtt[value1] = baseAtt[value1] + value2;
                                break;
                            case ESkillType.ESkillType_adbuff:
                                ETargetType m_target = m_skilconfg.Skill_target_list[k];
                                if (m_target == ETargetType.ETarget_self)
                                {
                                    // The buff is recorded with the skill's owner as its source,
                                    // not this unit.
                                    if (m_hero == this)
                                    {
                                        buffManager.AddBuff(value1, m_hero, true);
                                    }
                                }
                                else if (m_target == ETargetType.ETarget_friend_all)
                                {
                                    buffManager.AddBuff(value1, m_hero, true);
                                }
                                else
                                {
                                    Debug.LogError("被动技能 addbuff target error skillid=" + m_skilconfg.Id);
                                }

                                break;
                            default:

                                break;
                        }
                    }


                }
            }
        }
        //----------------------------队长技能
        int TeamLaderID = Singleton<ShiLianData>.Instance.TeamLaderId;
        // The leader is looked up from ShiLianData, not from this unit. Every unit built here
        // therefore applies the same leader skill, with its self parts gated on matching ID.
        HeroConfig m_leaderconfig = Singleton<DataManager>.Instance.GetHeroData(TeamLaderID);
        SkillConfig m_laderskill = Singleton<DataManager>.Instance.GetSkillConfig(m_leaderconfig.Team_skill);
        for (int k = 0; k < m_laderskill.Skill_type.Count; k++)
        {
            ESkillType m_type = m_laderskill.Skill_type[k];
            int value1 = m_laderskill.Skill_value1[k];
            int value2 = m_laderskill.Skill_value2[k];
            int value3 = m_laderskill.Skill_value3[k];
            switch (m_type)
            {
                case ESkillType.ESkillType_AddAtt_Self://加成自己 
                    if (TeamLaderID != ID)
                        break;
                    baseAtt[value1] = baseAtt[value1] + value2;
                    break;
                case ESkillType.ESkillType_AddAtt_ALL:
                    baseAtt[value1] = baseAtt[value1] + value2;
                    break;
                case ESkillType.ESkillType_AddAtt_fashi://加成己方法师
                    if (heroConfig.Type != (int)EHeroType.EHeroType_fashi)
                    {
                        break;
                    }
                    baseAtt[value1] = baseAtt[value1] + value2;
                    break;
                case ESkillType.ESkillType_adbuff:
                    ETargetType m_target = m_laderskill.Skill_target_list[k];
                    if (m_target == ETargetType.ETarget_self)
                    {
                        if (TeamLaderID == ID)
                        {
                            buffManager.AddBuff(value1, this, true);
                        }
                    }
                    else if (m_target == ETargetType.ETarget_friend_all)
                    {
                        buffManager.AddBuff(value1, this, true);
                    }
                    else
                    {
                        Debug.LogError("队长技能 addbuff target error skillid=" + m_laderskill.Name);
                    }

                    break;
                default:

                    break;
            }
        }
        //----------------------加卡牌
        int TotalStar = 0;
        // Only the first three card slots count toward the star total, which sums the Quality of
        // star-type cards. For example, star cards of quality 2 and 3 give 5.
        for (int i = 0; i < 3; i++)
        {
            if (heroData.EquipCardUID[i] > 0)
            {
                CardData cardData = Singleton<ShiLianData>.Instance.GetCardData(heroData.EquipCardUID[i]);
                if (cardData != null)
                {
                    if (cardData.Config.Type == (int)ECardType.ECardType_star)
                    {
                        TotalStar += cardData.Config.Quality;
                    }
                }
            }
        }
        for (int i = 0; i < heroData.EquipCardUID.Length; i++)
        {
            if (heroData.EquipCardUID[i] > 0)
            {
                CardData cardData = Singleton<ShiLianData>.Instance.GetCardData(heroData.EquipCardUID[i]);
                if (cardData != null)
                {
                    // A card whose Starlimit is positive and at most TotalStar uses its second
                    // attribute set instead of the first. Starlimit 5 with TotalStar 5 switches
                    // sets, while Starlimit 0 never does. Either set is scaled by card level.
                    if (cardData.Config.Starlimit > 0 && cardData.Config.Starlimit <= TotalStar)//计算等星加成
                    {
                        for (int j = 0; j < cardData.Config.Att_type2.Count; j++)
                        {
                            if (cardData.Config.Att_type2[j] > 0)
                            {
                                baseAtt[cardData.Config.Att_type2[j]] = baseAtt[cardData.Config.Att_type2[j]] + cardData.Config.Att_value2[j] * cardData.Level;
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < cardData.Config.Att_type.Count; j++)
                        {
                            if (cardData.Config.Att_type[j] > 0)
                            {
                                baseAtt[cardData.Config.Att_type[j]] = baseAtt[cardData.Config.Att_type[j]] + cardData.Config.Att_value[j] * cardData.Level;
                            }
                        }
                    }

                    // The card's buff is added with this unit as its source, whichever attribute
                    // set applied.
                    if (cardData.Config.Buffid > 0)
                    {
                        buffManager.AddBuff(cardData.Config.Buffid, this, true);
                    }

                }
            }
        }

    }

    protected override void OnDecHp(BUnitbase attackunit)
    {


    }
    protected override void OnDie()
    {
        base.OnDie();
        // Runs after the base death handling.
        buffManager.RemoveCDBuff();

        if (buffManager.BHaveBuffType(EBuffType.BuffType_die_addOtherHeroHP))
        {
            for (int i = 0; i < Singleton<Battlelogic>.Instance.EnemyList.Count; i++)
            {
                BUnitbase m_hero = Singleton<Battlelogic>.Instance.EnemyList[i];
                if (m_hero.BDie())
                    continue;
                // Each living unit in the enemy list asks IncHp for an amount equal to its current
                // HP, so 300 HP requests another 300.
                m_hero.IncHp(m_hero.HP, null, true);
            }
        }


    }

    protected override void DieRelease()
    {
        ModelTrans.gameObject.SetActive(false);
        // Clones the c/info/dieitem template and places the copy where the model stood. The
        // reference is kept so ReviveHero can destroy it.
        mubieobj = Object.Instantiate(Singleton<Battlelogic>.Instance.transform.Find("c/info/dieitem").gameObject);
        mubieobj.transform.parent = Singleton<Battlelogic>.Instance.transform.Find("c/enemypos");
        mubieobj.transform.localScale = Vector3.one;
        mubieobj.transform.position = ModelTrans.position;
        mubieobj.SetActive(true);
    }

    public override void ReviveHero(float pct = 1)
    {
        if (mubieobj != null)
        {
            GameObject.Destroy(mubieobj);
        }
        // HP is set to 1 before healing, so a revive at pct 1 asks IncHp for the full MaxHp on top
        // of that 1.
        HP = 1;
        IncHp((int)(MaxHp * pct), null, true, "HealOne_effectpkg");
        // Both are shown again. DieRelease hid the model.
        BarTrans.gameObject.SetActive(true);
        ModelTrans.gameObject.SetActive(true);
        // The MP refill is half of MaxMP, e.g. 50 MP for a MaxMP of 100.
        IncMP((int)(MaxMP * 0.5f), null);

    }

}
