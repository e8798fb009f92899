/*
 * Builds one hero unit for a battle, from loading its model to filling its stats, and reacts to
 * its death, revival and incoming damage. The constructor looks up the hero's data and config by
 * id and picks the model package. LoadAndInstance asks the resource manager for that package, and
 * its callback runs Instance, which builds the scene objects, registers skills, computes
 * attributes and fills HP and MP. initAttHero merges three sources into baseAtt and the buff
 * manager: the passive skills of heroes already in Battlelogic's HeroList, the team leader's team
 * skill, and equipped cards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BHero : BUnitbase
{

    /// <summary>
    /// Default model package; the constructor replaces it with the config's Model whenever a config
    /// is found.
    /// </summary>
    private string modelstr = "hero12_modelpkg";



    public BHero(int id, Vector3 pos)
    {
        this.ID = id;
        this.unitType = EUnitType.Hero;
        startPosition = pos;
        // heroData comes from GameData and heroConfig from DataManager, both keyed by the same id.
        heroData = Singleton<GameData>.Instance.GetHeroData(this.ID);

        // Both managers exist before any model is loaded, so the buff calls made later during
        // attribute setup already have a manager to use.
        skillManager = new SkillManager(this);
        buffManager = new BuffManager(this);

        heroConfig = Singleton<DataManager>.Instance.GetHeroData(this.ID);
        if (heroConfig != null)
            modelstr = heroConfig.Model;
        // A missing config is only logged; construction goes on with the default model name.
        if (heroConfig == null)
        {
            Debug.LogError("hero=null" + id);
        }

    }

    public void LoadAndInstance()
    {


        // The callback's arguments are ignored: Instance fetches the loaded prefab again by
        // modelstr, so it must run only after this load has completed.
        Singleton<ResourceManager>.Instance.CreateResource(this.modelstr, delegate (int i1, object i2)
        {

            this.Instance();


        });
    }
   



    public GameObject heroobj;


    /// <summary>
    /// Everything is built under Battlelogic's child "c": a root named "hero" plus PosIndex at
    /// startPosition, a child "m" scaled by 3, and the model under "m". The model's local offset of
    /// 12 inside "m" therefore places it 36 units above the root.
    /// </summary>
    private void Instance()
    {

        GameObject _model = (GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(modelstr)) as GameObject);


        GameObject _herotrans = new GameObject("hero" + this.PosIndex);
        _herotrans.transform.parent = (Singleton<Battlelogic>.Instance.transform.Find("c"));
        _herotrans.transform.localPosition = this.startPosition;
        _herotrans.transform.localScale = Vector3.one;


        GameObject _mtrans = new GameObject("m");
        _mtrans.transform.parent = _herotrans.transform;
        _mtrans.transform.localPosition = Vector3.zero;
        _mtrans.transform.localScale = new Vector3(3, 3, 3);

        _model.transform.parent = _mtrans.transform;
        _model.transform.localScale = new Vector3(1, 1, 1);


        _model.transform.localPosition = new Vector3(0, 12, 0);
        _model.name = "model";

        // The head point is a child of the root, not of the model, so it copies the model's
        // "point_tou" position once, at creation. The model prefab must contain a child with that
        // name.
        GameObject _point_tou = new GameObject("point_tou");
        _point_tou.transform.parent = _herotrans.transform;
        _point_tou.transform.position = _model.transform.Find("point_tou").position;
        _point_tou.transform.localScale = Vector3.one;

        Point_tou_trans = _point_tou.transform;
        ModelTrans = _herotrans.transform;
        heroData.InitHeroShow(_model.transform);





        //bar

        GameObject _bar = (GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource("unitbase_modelpkg")) as GameObject);
        // The bar is a sibling of the hero root under "c", not its child, and starts at the same
        // startPosition.
        _bar.transform.parent = (Singleton<Battlelogic>.Instance.transform.Find("c"));
        _bar.transform.localScale = Vector3.one;
        _bar.transform.localPosition = this.startPosition;
        this.BarTrans = _bar.transform;


        baseInstance();

        



        // The Animator is taken from the model's root object and enabled before the idle state is
        // set.
        animator = _model.GetComponent<Animator>();
        animator.enabled = true;
        ChangeAI(EAIState.EAIState_idle);






        // Only active skills (Cast_type 1) whose index is below the hero's Level are added. For
        // example, with Level 2 and a list of three skills, only indices 0 and 1 are checked.
        // Skill 1000 is added regardless of level.
        for (int i = 0; i < heroData.heroConfig.Skill_list.Count; i++)
        {
            SkillConfig _skillconfig = Singleton<DataManager>.Instance.GetSkillConfig(heroData.heroConfig.Skill_list[i]);
            if (_skillconfig != null)
            {
                if (i < heroData.Level)
                {
                    if (_skillconfig.Cast_type == 1)
                    {
                        skillManager.AddSKill(heroData.heroConfig.Skill_list[i]);
                    }
                }
            }
        }
        skillManager.AddSKill(1000);//普通攻击

      
        // An exception during the attribute pass is logged and swallowed, so HP, MP and the bar
        // are still set, possibly from a partly updated baseAtt.
        try
        {
            initAttHero();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        HP = MaxHp;
        MP = MaxMP;
        UpdateHpBar();
        // Battlelogic is told about this hero's attributes only after HP and MP have been filled.
        Singleton<Battlelogic>.Instance.UpdateHeroAtt(this);



        // On map 400 the hp and mp sprites are hidden; the bar object itself stays.
        if (Singleton<Battlelogic>.Instance.mapID == 400)
        {
            BarTrans.Find("bar/hp/Sprite").gameObject.SetActive(false);
            BarTrans.Find("bar/mp/Sprite").gameObject.SetActive(false);
        }
        // For the team leader, the leader marker is shown and moved from the bar onto the model's
        // "head" child.
        if (Singleton<GameData>.Instance.TeamLeaderID == heroData.ID)
        {

            BarTrans.Find("bar/leader").gameObject.SetActive(true);
            BarTrans.Find("bar/leader").parent = _model.transform.Find("head");
        }

    }

    /// <summary>
    /// Starts from heroData's base attributes and adds bonuses in place. Each hero sees only the
    /// heroes present in HeroList at the moment it runs. For every one of them, it reads passive
    /// skills (Cast_type 2) at indices 1 up to Level minus 1; a Level 3 hero contributes indices 1
    /// and 2. Index 0 is never read here.
    /// </summary>
    void initAttHero()
    {
        baseAtt = heroData.GetBaseAtt();
        //属性加成
        for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
        {
            BHero otherhero = Singleton<Battlelogic>.Instance.HeroList[i] as BHero;
            for (int j = 1; j < otherhero.heroData.Level; j++)
            {
                SkillConfig skillconfig = Singleton<DataManager>.Instance.GetSkillConfig(otherhero.heroData.heroConfig.Skill_list[j]);
                if (skillconfig.Cast_type == 2)
                {
                    for (int k = 0; k < skillconfig.Skill_type.Count; k++)
                    {
                        // Skill_type, Skill_value1/2/3 and Skill_target_list are parallel lists
                        // read at the same index k.
                        ESkillType _estype = skillconfig.Skill_type[k];

                        switch (_estype)
                        {
                            // A self bonus counts only when the passive belongs to this hero.
                            case ESkillType.ESkillType_AddAtt_Self:
                                {
                                    ///搜索自身属性
                                    if (otherhero == this)
                                    {
                                        int a_idx = skillconfig.Skill_value1[k];
                                        int a_Value = skillconfig.Skill_value2[k];

                                        baseAtt[a_idx] += a_Value;
                                    }
                                }
                                break;
                            // A bonus for all heroes counts from every hero in the list. For
                            // example, two heroes each with +10 to attribute 5 give each hero +20.
                            case ESkillType.ESkillType_AddAtt_ALL:
                                {
                                    //搜索英雄所有属性
                                    int a_idx = skillconfig.Skill_value1[k];
                                    int a_Value = skillconfig.Skill_value2[k];

                                    baseAtt[a_idx] += a_Value;
                                }
                                break;
                            // This bonus depends on this hero's own type, not the type of the
                            // skill's owner.
                            case ESkillType.ESkillType_AddAtt_fashi:
                                {
                                    //法师英雄
                                    if (this.heroConfig.Type == (int)EHeroType.EHeroType_fashi)
                                    {
                                        int a_idx = skillconfig.Skill_value1[k];
                                        int a_Value = skillconfig.Skill_value2[k];

                                        baseAtt[a_idx] += a_Value;
                                    }
                                }
                                break;
                            // Self-targeted buffs apply only from this hero's own passive.
                            // Friend-wide buffs apply from every hero's passive, with that hero
                            // passed to AddBuff.
                            case ESkillType.ESkillType_adbuff:
                                {
                                    //添加没有目标限制的buff

                                    int _buffid = skillconfig.Skill_value1[k];
                                    int _animName = skillconfig.Skill_value2[k];
                                    int _effectName = skillconfig.Skill_value3[k];
                                    ETargetType _targetType = skillconfig.Skill_target_list[k];

                                    if (_targetType == ETargetType.ETarget_self)
                                    {
                                        if (otherhero == this)
                                        {
                                            buffManager.AddBuff(_buffid, otherhero, true);
                                        }
                                    }
                                    else if (_targetType == ETargetType.ETarget_friend_all)
                                    {
                                        buffManager.AddBuff(_buffid, otherhero, true);
                                    }
                                    else
                                    {
                                        Debug.LogError("被动技能 addbuff target error skillid=" + skillconfig.Id);
                                    }

                                }
                                break;
                        }
                    }
                }
            }
        }


        // The leader's team skill uses the same four effect kinds. Here "self" means this hero is
        // the leader, and buffs are added with this hero passed to AddBuff.
        int _Leaderid = Singleton<GameData>.Instance.TeamLeaderID;
        HeroConfig _leaderheroconfig = Singleton<DataManager>.Instance.GetHeroData(_Leaderid);

        SkillConfig skillconfiglader = Singleton<DataManager>.Instance.GetSkillConfig(_leaderheroconfig.Team_skill);
        for (int k = 0; k < skillconfiglader.Skill_type.Count; k++)
        {
            ESkillType _estype = skillconfiglader.Skill_type[k];

            switch (_estype)
            {
                case ESkillType.ESkillType_AddAtt_Self:
                    {
                        ///搜索自身属性
                        if (_Leaderid == ID)
                        {
                            int a_idx = skillconfiglader.Skill_value1[k];
                            int a_Value = skillconfiglader.Skill_value2[k];

                            baseAtt[a_idx] += a_Value;
                        }
                    }
                    break;
                case ESkillType.ESkillType_AddAtt_ALL:
                    {
                        //搜索英雄所有属性
                        int a_idx = skillconfiglader.Skill_value1[k];
                        int a_Value = skillconfiglader.Skill_value2[k];

                        baseAtt[a_idx] += a_Value;
                    }
                    break;
                case ESkillType.ESkillType_AddAtt_fashi:
                    {
                        //法师英雄
                        if (this.heroConfig.Type == (int)EHeroType.EHeroType_fashi)
                        {
                            int a_idx = skillconfiglader.Skill_value1[k];
                            int a_Value = skillconfiglader.Skill_value2[k];

                            baseAtt[a_idx] += a_Value;
                        }
                    }
                    break;
                case ESkillType.ESkillType_adbuff:
                    {
                        //添加没有目标限制的buff

                        int _buffid = skillconfiglader.Skill_value1[k];
                        int _animName = skillconfiglader.Skill_value2[k];
                        int _effectName = skillconfiglader.Skill_value3[k];
                        ETargetType _targetType = skillconfiglader.Skill_target_list[k];

                        if (_targetType == ETargetType.ETarget_self)
                        {
                            if (_Leaderid == ID)
                            {
                                buffManager.AddBuff(_buffid, this, true);
                            }
                        }
                        else if (_targetType == ETargetType.ETarget_friend_all)
                        {
                            buffManager.AddBuff(_buffid, this, true);
                        }
                        else
                        {
                            // This log reports the skill's Name, while the passive branch reports
                            // its Id.
                            Debug.LogError("队长技能 addbuff target error skillid=" + skillconfiglader.Name);
                        }

                    }
                    break;
            }
        }



        // StarNum sums the Quality of star-type cards, checking only the first three equip slots.
        int StarNum = 0;

        for (int i = 0; i < 3; i++)
        {
            if (heroData.EquipCardUID[i] > 0)
            {
                CardData _card = Singleton<GameData>.Instance.GetItemData(heroData.EquipCardUID[i]);
                if (_card != null)
                {
                    if (_card.Config.Type == (int)ECardType.ECardType_star)
                    {
                        StarNum += _card.Config.Quality;
                    }
                }
            }
        }


        //装备卡牌增加属性
        for (int i = 0; i < heroData.EquipCardUID.Length; i++)
        {
            if (heroData.EquipCardUID[i] > 0)
            {
                CardData _card = Singleton<GameData>.Instance.GetItemData(heroData.EquipCardUID[i]);
                if (_card != null)
                {

                    // A card whose Starlimit is positive and no higher than StarNum grants its
                    // bond attributes (Att_type2) instead of its normal ones. For example, star
                    // cards of Quality 2 and 3 give StarNum 5: a card with Starlimit 4 uses the
                    // bond list, while one with Starlimit 6 or 0 uses the normal list.
                    if (_card.Config.Starlimit > 0 && _card.Config.Starlimit <= StarNum)
                    {
                        //羁绊加成
                        for (int t = 0; t < _card.Config.Att_type2.Count; t++)
                        {
                            if (_card.Config.Att_type2[t] > 0)
                            {
                                // Each bonus is scaled by card level: a value of 8 on a level 3
                                // card adds 24. Entries with type 0 are skipped.
                                baseAtt[_card.Config.Att_type2[t]] += _card.Config.Att_value2[t] * _card.Level;
                            }
                        }
                    }
                    else
                    {
                        for (int t = 0; t < _card.Config.Att_type.Count; t++)
                        {
                            if (_card.Config.Att_type[t] > 0)
                            {
                                baseAtt[_card.Config.Att_type[t]] += _card.Config.Att_value[t] * _card.Level;
                            }
                        }
                    }

                    // A card's buff is added whichever attribute list was applied.
                    if (_card.Config.Buffid > 0)
                    {
                        buffManager.AddBuff(_card.Config.Buffid, this, true);
                    }
                }

            }
        }

    }


    public Dictionary<EBuffType, GameObject> StateList = new Dictionary<EBuffType, GameObject>();




    protected override void OnDie()
    {
        // The base death handling runs first, then the buffs removed by RemoveCDBuff are cleared,
        // before the on-death buff check.
        base.OnDie();
        buffManager.RemoveCDBuff();

        // Each hero that is still alive gets its current HP added again, so a hero at 300 HP
        // receives +300.
        if (buffManager.BHaveBuffType(EBuffType.BuffType_die_addOtherHeroHP))//英雄哈士奇boss死亡
        {
            for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
            {
                BUnitbase _hero = Singleton<Battlelogic>.Instance.HeroList[i];
                if (!_hero.BDie())
                {
                    _hero.IncHp(_hero.HP);
                }
            }
        }
    }

    /// <summary>
    /// Marker left at the death spot; ReviveHero destroys it.
    /// </summary>
    GameObject mubieobj;
    /// <summary>
    /// Hides the hero root but not the bar. It clones the "c/info/dieitem" template, places the
    /// clone at the hero's world position and activates it, then reports the death to Battlelogic.
    /// </summary>
    protected override void DieRelease()
    {
        ModelTrans.gameObject.SetActive(false);
        mubieobj = GameObject.Instantiate(Singleton<Battlelogic>.Instance.transform.Find("c/info/dieitem").gameObject);
        mubieobj.transform.parent = Singleton<Battlelogic>.Instance.transform.Find("c");
        mubieobj.transform.localScale = Vector3.one;
        mubieobj.transform.position = this.ModelTrans.position;
        mubieobj.SetActive(true);
        Singleton<Battlelogic>.Instance.SetHeroDie(this);

    }
    /// <summary>
    /// HP is set to 1 before healing, so reviving with MaxHp 1000 and pct 0.5 adds 500 to reach
    /// 501, before anything IncHp applies. The cast truncates fractional amounts.
    /// </summary>
    public override void ReviveHero(float pct = 1f)
    {
        if (mubieobj != null)
        {
            MonoBehaviour.Destroy(mubieobj);
        }
        HP = 1;
        IncHp((int)(MaxHp * pct), null, true, "HealOne_effectpkg");
        // The bar and the model root are both reactivated here, although DieRelease hid only the
        // model root.
        BarTrans.gameObject.SetActive(true);
        ModelTrans.gameObject.SetActive(true);
        Singleton<Battlelogic>.Instance.SetHeroRevive(this);
        // MP gain is half of MaxMP, e.g. 50 for MaxMP 100.
        IncMP((int)(MaxMP * 0.5f), null);
    }

    public HeroData heroData;

    public UISlider bossOutPutbar;
    public UILabel bossOutPutLabel;


    /// <summary>
    /// With no attacker, the method returns early and none of the three reactions below fire.
    /// </summary>
    protected override void OnDecHp(BUnitbase attackunit)
    {

        if (attackunit == null)
        {
            return;
        }

        {
            // Each reaction is a separate roll: Att_type[0] is the chance compared with
            // GetRandomPCT, and Att_value[0] is the amount. Here the heal is that amount times the
            // skill level.
            BattleSkillItem _skill = Singleton<BattleSkillManager>.Instance.GetBattleSkillItem(EBattleSkillType.EBattleSkillType_shoushang_huixue);
            if (_skill != null)
            {
                if (BattleFuncion.GetRandomPCT() < _skill.battleSkillConfig.Att_type[0])
                {
                    this.IncHp(_skill.battleSkillConfig.Att_value[0] * _skill.Level);
                }
            }
        }

        {
            // The reflect sends Normal damage of the amount times the skill level back to the
            // attacker.
            BattleSkillItem _skill = Singleton<BattleSkillManager>.Instance.GetBattleSkillItem(EBattleSkillType.EBattleSkillType_shoushang_fantan);
            if (_skill != null)
            {
                if (BattleFuncion.GetRandomPCT() < _skill.battleSkillConfig.Att_type[0])
                {
                    DamageResult _damageresult;
                    _damageresult = new DamageResult();
                    _damageresult.Damage = _skill.battleSkillConfig.Att_value[0] * _skill.Level; ;
                    _damageresult.Type = EDamageType.Normal;

                    attackunit.DecHp(_damageresult, true);
                }
            }
        }

        /////受到攻击，附加一个DEBUFF
        {
            // The debuff reaction adds buff Att_value[0] to this hero; the skill level is not
            // used.
            BattleSkillItem _skill = Singleton<BattleSkillManager>.Instance.GetBattleSkillItem(EBattleSkillType.EBST_shoushang_addbuff);
            if (_skill != null)
            {
                if (BattleFuncion.GetRandomPCT() < _skill.battleSkillConfig.Att_type[0])
                {
                    this.buffManager.AddBuff(_skill.battleSkillConfig.Att_value[0], this);
                }
            }
        }
    }
}
