/*
 * Runs one skill use for a battle unit. OnPlay pays MP, restarts the cooldown, applies cast-time
 * effects from battle skills and buffs, and fills TargetList. Update then advances play time and
 * fires the configured effects one by one through SkillEffect until MaxTime, when OnEnd hands
 * control back to the unit. GetDamage turns the caster's attack and both units' attributes into a
 * DamageResult, which SkillEffect and subclasses pass to DecHp. CanPlay allows a cast once the
 * cooldown has reached zero and enough MP is available.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillBase
{
    /// <summary>
    /// OnPlay resets currentCD to this value, and CanPlay waits until currentCD has dropped to zero
    /// or below.
    /// </summary>
    public int CDMax = 1;
    public int SkillID;
    public BUnitbase player;
    /// <summary>
    /// Marks a basic attack: it skips the MP check, uses the normal-skill damage bonus and
    /// multipliers in GetDamage, and leaves the hero's model sorting order unchanged.
    /// </summary>
    public bool bnormalskill = false;
    public ETargetType castTargetType = ETargetType.ETarget_enemy_one;
    public SkillConfig skillConfig;
    public int currentCD;
    /// <summary>
    /// Seconds since OnPlay; Update and bEnd compare it with MaxTime.
    /// </summary>
    protected float currentPlayTime = 0;
    /// <summary>
    /// Next entry of the skill's effect lists to fire; subclasses may use it as a step flag
    /// instead.
    /// </summary>
    protected int currentIndex = 0;
    protected float MaxTime = 1;

    /// <summary>
    /// Targets picked in OnPlay by the cast target type; GetTarget reuses them while any of them is
    /// alive.
    /// </summary>
    public List<BUnitbase> TargetList;

    /// <summary>
    /// Set by OnPlay and cleared by OnEnd; the base Update does nothing while it is false.
    /// </summary>
    private bool bPlay = false;

    // The Skill_* classes create and remove their effects as a MonoBehaviour would.
    protected static UnityEngine.Object Instantiate(UnityEngine.Object original)
    {
        return UnityEngine.Object.Instantiate(original);
    }

    protected static void Destroy(UnityEngine.Object obj, float t = 0f)
    {
        UnityEngine.Object.Destroy(obj, t);
    }

    public SkillBase(int id, BUnitbase _player)
    {
        SkillID = id;
        player = _player;
        // A positive MP cost is overwritten with 25 on the config object, so every costed skill
        // starts from 25 before the reduction in GetUseMpNum.
        skillConfig = Singleton<DataManager>.Instance.GetSkillConfig(id);
        castTargetType = (ETargetType)skillConfig.Cast_target_type;
        currentPlayTime = 0;
        CDMax = skillConfig.Cd;
        // Starting at CDMax means a new skill cannot be cast until currentCD has dropped to zero.
        currentCD = CDMax;
        if (skillConfig.Mp>0)
        {
            skillConfig.Mp = 25;
        }
    }
    public virtual string GetAniName()
    {
        return "attack";
    }
    /// <summary>
    /// Starts a cast and is called once per use, before Update. MP is paid and the timers are reset
    /// first. TargetList is filled before the hero and buff effects below, because they read
    /// TargetList[0].
    /// </summary>
    public virtual void OnPlay()
    {
        if (skillConfig.Mp >0)
        {
            player.DecMp(GetUseMpNum());
        }
        currentPlayTime = 0;
        currentCD = CDMax;
        currentIndex = 0;
        bPlay = true;
        // For basic attacks, a playskill_addhudun buff on the caster gives the first friendly
        // target the buff whose ID is the first such buff's Value1.
        if (bnormalskill)
        {
            if (player.buffManager.BHaveBuffType(EBuffType.BuffType_playskill_addhudun))
            {
                List<Buff> playbuffs = player.buffManager.GetBuffbyType(EBuffType.BuffType_playskill_addhudun);
                if (playbuffs.Count > 0)
                {
                    int tempbuffid = playbuffs[0].buffConfig.Value1;
                    List<BUnitbase> tempunits = Singleton<Battlelogic>.Instance.GetSkillTarget(this.player, ETargetType.ETarget_friend_one);
                    if (tempunits.Count > 0)
                    {
                        tempunits[0].buffManager.AddBuff(tempbuffid, player);
                    }
                }
            }
        }
     
        player.PlayAni(GetAniName());
        TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(this.player, (ETargetType)skillConfig.Cast_target_type);
        // A monster's cast damages the monster itself by Att_value[0] times the battle skill's
        // level, so 5 at level 3 deals 15.
        if (player.unitType == EUnitType.Monster)
        {
            BattleSkillItem tempskilltema = Singleton<BattleSkillManager>.Instance.GetBattleSkillItem(EBattleSkillType.EBST_enemyplayskill_adddamage);
            if (tempskilltema != null)
            {
                DamageResult tempres = new DamageResult();
                tempres.Damage = tempskilltema.battleSkillConfig.Att_value[0] * tempskilltema.Level;
                player.DecHp(tempres);
            }
        }
        else if (player.unitType == EUnitType.Hero)
        {
            BattleSkillItem tempskilltema = Singleton<BattleSkillManager>.Instance.GetBattleSkillItem(EBattleSkillType.EBST_jiangdi_enemy_attack);
            if (tempskilltema != null)
            {
                if (this.TargetList.Count > 0)
                {
                    if (TargetList[0].unitType == EUnitType.Monster)
                    {
                        // Att_type[0] serves as a percent chance; on success the first monster
                        // target loses Att_value[0] times Level of TempAddAttack.
                        if (BattleFuncion.GetRandomPCT() < tempskilltema.battleSkillConfig.Att_type[0])
                        {
                            TargetList[0].TempAddAttack -= tempskilltema.battleSkillConfig.Att_value[0] * tempskilltema.Level;
                        }

                    }
                }
            }
            tempskilltema = Singleton<BattleSkillManager>.Instance.GetBattleSkillItem(EBattleSkillType.EBST_heroaction_decallhp);
            if (tempskilltema != null)
            {
                if (this.TargetList.Count > 0)
                {
                    if (TargetList[0].unitType == EUnitType.Monster)
                    {
                        // Both hits reuse one DamageResult: the caster takes Att_value[0] times
                        // Level, then the target takes Att_value[1] times Level.
                        DamageResult tempres = new DamageResult();
                        tempres.Damage = tempskilltema.battleSkillConfig.Att_value[0] * tempskilltema.Level;
                        player.DecHp(tempres);

                        tempres.Damage = tempskilltema.battleSkillConfig.Att_value[1] * tempskilltema.Level;
                        TargetList[0].DecHp(tempres);
                    }
                  }

            }


        }
        // Gives 10 MP to the first friendly target.
        if (player.buffManager.BHaveBuffType(EBuffType.BuffType_action_addfrient_mp))
        {
            List<BUnitbase> tempfirendlist = Singleton<Battlelogic>.Instance.GetSkillTarget(this.player, ETargetType.ETarget_friend_one);
            if (tempfirendlist.Count > 0)
            {
                tempfirendlist[0].IncMP(10);
            }
        }
        // Against a monster, there is a 40 percent chance the caster takes 25 damage; otherwise
        // the first target takes 50.
        if (player.buffManager.BHaveBuffType(EBuffType.BuffType_buwendingmofa))
        {
          if (TargetList.Count>0)
          {
                if (TargetList[0].unitType == EUnitType.Monster)
                {
                    DamageResult tempdamage = new DamageResult();
                    if (BattleFuncion.GetRandomPCT() < 40)
                    {
                        tempdamage.Damage = 25;
                        player.DecHp(tempdamage);
                    }
                    else
                    {
                        tempdamage.Damage = 50;
                        TargetList[0].DecHp(tempdamage);
                    }
                }
            }
        }
        // A 10 percent chance per cast. It adds up the Quality of the equip-type cards in the
        // hero's three card slots. A total under 9 raises attributes 1 and 3 by one, otherwise by
        // three, and shows the change above the head. For example, qualities 2, 3 and 3 sum to 8
        // and give +1.
        if (player.buffManager.BHaveBuffType(EBuffType.BuffType_youtang))
        {
            if (BattleFuncion.GetRandomPCT() <10)
            {
                int tempzhibei = 0;
                HeroData heroData = Singleton<GameData>.Instance.GetHeroData(player.ID);
                for (int i = 0; i < 3; i++)
                {
                    if (heroData.EquipCardUID[i] > 0)
                    {
                        CardData tempcard = Singleton<GameData>.Instance.GetItemData(heroData.EquipCardUID[i]);
                        if (tempcard.Config.Type == (int)ECardType.Equip)
                        {
                            tempzhibei += tempcard.Config.Quality;
                        }
                    }
                }
                if (tempzhibei < 9)
                {
                    player.ChangAtt(1, 1);
                    player.ChangAtt(3, 1);
    
                    string temptext = Language.GetLanguage(Language.attName[1]) + "+1" + Language.GetLanguage(Language.attName[3]) + "+1";
                    player.AddHeadText(temptext);
                }
                else
                {
                    player.ChangAtt(1, 3);
                    player.ChangAtt(3, 3);

                    string temptext = Language.GetLanguage(Language.attName[1]) + "+3" + Language.GetLanguage(Language.attName[3]) + "+3";
                    player.AddHeadText(temptext);

                }

            }
        }

        // Non-normal hero skills raise the hero's model panel to sorting order 2; OnEnd sets it
        // back to 0.
        if (player.unitType == EUnitType.Hero)
        {
            if (!player.bjiubing)
            {
                if (!this.bnormalskill)
                {
                    if (player.ModelTrans.Find("m/model") != null)
                    {
                        player.ModelTrans.Find("m/model").gameObject.GetComponent<UIPanel>().sortingOrder = 2;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Notifies the unit through PlaySkillBack before clearing bPlay, then restores the sorting
    /// order set in OnPlay.
    /// </summary>
    public virtual void OnEnd()
    {
        this.player.PlaySkillBack(this);
        this.bPlay = false;
        if (player.unitType == EUnitType.Hero)
        {
            if (!player.bjiubing)
            {
                if (player.ModelTrans.Find("m/model") != null)
                {
                    player.ModelTrans.Find("m/model").gameObject.GetComponent<UIPanel>().sortingOrder = 0;
                }
            }
        }
    }
    public virtual bool CanPlay()
    {
        if (this.currentCD <= 0 && BMpCould())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Basic attacks and monsters never need MP. Otherwise the cost is reduced by the mpuse_decpct
    /// attribute, as in GetUseMpNum: 25 with 20 percent off becomes (int)(25 × 0.8) = 20, and the
    /// caster needs at least that much MP.
    /// </summary>
    public bool BMpCould()
    {
        if (this.bnormalskill)
        {
            return true;
        }
        if (player.unitType == EUnitType.Monster)
        {
            return true;
        }
        int tempcost = skillConfig.Mp;
   

            tempcost =(int)( tempcost * (1f- player.GetAtt(EAttID.EAID_mpuse_decpct)*0.01f));
        

        if (player.MP < tempcost)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Truncates toward zero, so 25 with 30 percent off is (int)17.5 = 17. It matches the
    /// calculation in BMpCould, so the amount checked equals the amount paid.
    /// </summary>
    int GetUseMpNum()
    {
        int tempcost = skillConfig.Mp;
        tempcost = (int)(tempcost * (1f - player.GetAtt(EAttID.EAID_mpuse_decpct) * 0.01f));
        return tempcost;
    }
    /// <summary>
    /// True once play time has reached MaxTime, whether or not the skill is playing.
    /// </summary>
    public bool bEnd()
    {
        if (this.currentPlayTime >= MaxTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Advances time and, after the first 0.2 s, fires the effect at currentIndex and moves on by
    /// one. At most one effect fires per frame, and entries fire in list order. OnEnd clears bPlay,
    /// so reaching MaxTime ends the skill once.
    /// </summary>
    public virtual void Update()
    {
        if (!bPlay)
        {
            return;
        }
        currentPlayTime += Time.deltaTime;
        for (int i = this.currentIndex; i < this.skillConfig.Skill_type.Count; i++)
        {
            if (this.skillConfig.Skill_type[i] > 0&&currentPlayTime>0.2f)
            {
                SkillEffect(this.currentIndex);
                this.currentIndex++;
                break;
            }
        }
        if (currentPlayTime >= MaxTime)
        {
            this.OnEnd();
        }
    }
    /// <summary>
    /// Builds damage in stages: a base from attack and percent, then a random miss or crit, then
    /// the basic-attack multipliers, then flat MP and HP bonuses, then the taotai rule. attackpct
    /// is a percent of Attack, so 150 means one and a half times.
    /// </summary>
    public DamageResult GetDamage(BUnitbase target, int attackpct = 100)
    {
        DamageResult result = new DamageResult();
        result.Type = EDamageType.Normal;
        result.AttackUnit = player;
        // tempad adds percentage points to attackpct: the boss bonus against bosses, plus either
        // the normal-skill or the skill damage bonus.
        float tempad = 0;
        if (target.bBoss)
        {
            tempad = player.GetAtt(EAttID.EAID_bossAddDamagepct) * 0.01f;
        }
        if (this.bnormalskill)
        {
            tempad += player.GetAtt(EAttID.EAID_normalskilldamageadd_pct) * 0.01f;
        }
        else
        {
            tempad += player.GetAtt(EAttID.EAID_skilldamageadd_pct) * 0.01f;
        }


        // tempaddpct widens the final multiplier. Each targetState_addDamage buff on the caster
        // adds Value2 percent when the target has the buff type named by Value1.
        float tempaddpct = 0;
        List<Buff> tempbuffs = player.buffManager.GetBuffbyType(EBuffType.BuffType_targetState_addDamage);
        for (int i = 0; i < tempbuffs.Count; i++)
        {
            if (target.buffManager.BHaveBuffType((EBuffType)tempbuffs[i].buffConfig.Value1))
            {
                tempaddpct += tempbuffs[i].buffConfig.Value2*0.01f;
            }
        }
        // Attacking the same unit as the last attack adds 50 percent.
        if (player.buffManager.BHaveBuffType(EBuffType.BuffType_addDamage_lianxugongji))
        {
            if (player.lastAttackUnit == target)
            {
                tempaddpct += 0.5f;
            }
        }
        // Only the first jingxia buff on the target is checked; when its currentBuffTime is 1 it
        // adds 100 percent.
        tempbuffs = target.buffManager.GetBuffbyType(EBuffType.BuffType_jingxia);
        if (tempbuffs.Count > 0)
        {
            if (tempbuffs[0].currentBuffTime == 1)
            {
                tempaddpct++;
            }
        }
        // Example: Attack 100, attackpct 150 and no other bonuses give 100 × 1.5 × 1 = 150. Flat
        // additions and reductions come after the multipliers. Adding 0.5 before the later int
        // cast rounds to the nearest whole number, and the result never drops below 1.
        float res = player.Attack * (attackpct * 0.01f + tempad)
          * (1 + tempaddpct + player.GetAtt(EAttID.EAID_DamageAdd_pct) * 0.01f - target.GetAtt(EAttID.EAID_DamageDec_pct) * 0.01f)
          + player.GetAtt(EAttID.EAID_DamageAdd_num) - target.GetAtt(EAttID.EAID_DamageDec_num);
        res += 0.5f;
        if (res < 1)
        {
            res = 1;
        }
        // Miss chance is capped at 60 and never applies to a bjiubing target. On a miss,
        // result.Damage is still filled in below; the Miss type is what marks it.
        int miss = target.GetAtt(EAttID.EAID_Miss);
        if (miss > 60)
        { miss = 60; }
        if (miss > 0 && BattleFuncion.GetRandomPCT() < miss && !target.bjiubing)
        {
            result.Type = EDamageType.Miss;
        }
        else
        {
            // Crit chance is capped at 80. A crit scales by 150 plus CritDamage percent, so
            // CritDamage 20 turns 150.5 into 255.85, stored as 255.
            int crit = player.GetAtt(EAttID.EAID_Crit);
            if (crit > 80)
			{
				crit = 80;
			}
            if (crit > 0)
            {
                if (BattleFuncion.GetRandomPCT() < crit)
                {
                    result.Type = EDamageType.Crit;

                    res = res * (150 + player.GetAtt(EAttID.EAID_CritDamage)) * 0.01f;
                }
            }
        }
        // Only one basic-attack multiplier applies. The double chance is checked first, and the
        // triple only when the double attribute is zero or less.
        if (this.bnormalskill)
        {
            if (player.GetAtt(EAttID.EAID_normalskill_2damage) > 0)
            {
                if (BattleFuncion.GetRandomPCT() < player.GetAtt(EAttID.EAID_normalskill_2damage))
                {
                    res = res * 2;
                }
            }
            else if (player.GetAtt(EAttID.EAID_normalskill_3damage) > 0)
            {
                if (BattleFuncion.GetRandomPCT() < player.GetAtt(EAttID.EAID_normalskill_3damage))
                {
                    res = res * 3;
                }
            }
        }
        // The MP and HP bonuses are added after the crit and the multipliers, so neither scales
        // them.
        if (player.GetAtt(EAttID.EAID_skill_addMPdamage) > 0)
        {
            res =res + player.MP*player.GetAtt(EAttID.EAID_skill_addMPdamage)*0.01f;
        }
        if (player.GetAtt(EAttID.EAID_skill_addHPdamage) > 0)
        {
            res = res + player.HP * player.GetAtt(EAttID.EAID_skill_addHPdamage) * 0.01f;
        }

        result.Damage = (int)res;
        result.AttackUnit = player;
        result.skill = this;
        // Outside map IDs 400 and 200, a taotai buff on the caster sets the damage to the target's
        // MaxHp. This happens when the target's HP slider is below 10 percent, or below 5 percent
        // for bosses.
        if (Singleton<Battlelogic>.Instance.mapID != 400 && Singleton<Battlelogic>.Instance.mapID != 200)
        {
            if (player.buffManager.BHaveBuffType(EBuffType.BuffType_taotai))
            {
                if (!target.bBoss)
                {
                    if (target.GetHPSliderValue() < 0.1f)
                    {
                        result.Damage = target.MaxHp;
                    }
                }
                else
                {
                    if (target.GetHPSliderValue() < 0.05f)
                    {
                        result.Damage = target.MaxHp;
                    }
                }
            }
        }
     

        return result;
    }
    /// <summary>
    /// True if any unit in the list is not dead; an empty list gives false.
    /// </summary>
    bool bTargetCanuse(List<BUnitbase> l)
    {
        for (int i = 0; i < l.Count; i++)
        {
            if (!l[i].BDie())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// When ttype matches the cast type, TargetList is reused while any of it is alive, so later
    /// steps keep hitting the units OnPlay aimed at. Otherwise Battlelogic is queried afresh.
    /// </summary>
    private List<BUnitbase> GetTarget(ETargetType ttype)
    {
        List<BUnitbase> tempList = null;
        if (this.castTargetType == ttype)
        {
            if (bTargetCanuse(TargetList))
            {
                tempList = TargetList;
            }
            else
            {
                tempList = Singleton<Battlelogic>.Instance.GetSkillTarget(this.player, ttype);
            }
        }
        else
        {
            tempList = Singleton<Battlelogic>.Instance.GetSkillTarget(this.player, ttype);
        }
        return tempList;
    }
    /// <summary>
    /// Reads entry index from the config's parallel lists: type, target and three values, all of
    /// which need an element at index. Each case gets its own target list, so one step can hit
    /// enemies and the next heal friends.
    /// </summary>
    public void SkillEffect(int index = 0)
    {
        ESkillType stype = this.skillConfig.Skill_type[index];
        ETargetType ttype = this.skillConfig.Skill_target_list[index];
        int val1 = this.skillConfig.Skill_value1[index];
        int val2 = this.skillConfig.Skill_value2[index];
		int val3 = this.skillConfig.Skill_value3 [index];
        switch (stype)
        {
            case ESkillType.ESkillType_Damage:
                {
                    List<BUnitbase> templist = GetTarget(ttype);
                    for (int i = 0; i < templist.Count; i++)
                    {
                        DamageResult result = GetDamage(templist[i], val1);
                        templist[i].DecHp(result);
                    }
                }
                break;
            case ESkillType.ESkillType_Heal:
                {
                    List<BUnitbase> templist = this.GetTarget(ttype);
                    // Heal is val1 percent of the caster's Attack: Attack 200 with val1 50 heals
                    // 100 on each target.
                    int heal = (int)(this.player.Attack * (val1 * 0.01f));
                    for (int j = 0; j < templist.Count; j++)
                    {
                        templist[j].IncHp(heal, this.player, true, "HealOne_effectpkg");
                    }
                }
                break;
            case ESkillType.ESkillType_adbuff:
                {
                    List<BUnitbase> templist = this.GetTarget(ttype);
                    for (int i = 0; i < templist.Count; i++)
                    {
                        // Skill_target_pct is a percent chance per target, compared with <=, to
                        // add buff val1.
                        if (BattleFuncion.GetRandomPCT() <= skillConfig.Skill_target_pct[index])
                        {
                            templist[i].buffManager.AddBuff(val1, player);
                        }
                    }
                }
                break;
            case ESkillType.ESkillType_damageAndHeal:
                {
                    List<BUnitbase> templist = this.GetTarget(ttype);
                    for (int j = 0; j < templist.Count; j++)
                    {
                        DamageResult result = GetDamage(templist[j], val1);
                        templist[j].DecHp(result);
                        // The caster heals by each hit's damage figure.
                        player.IncHp(result.Damage, player, true, "HealOne_effectpkg");
                    }
                }
                break;
            case ESkillType.ESkillType_Healminhpfirend:
                {
                        // Heals the unit chosen by GetHeroMinHp by val1 percent of Attack; ttype
                        // plays no part here.
                        BUnitbase tempb = Singleton<Battlelogic>.Instance.GetHeroMinHp(this.player);
                        int heal = (int)(this.player.Attack * (val1 * 0.01f));
                        tempb.IncHp(heal, this.player, true, "HealOne_effectpkg");
                }
                break;
            case ESkillType.ESkillType_randomdamage_boss_big:
                {
                    List<BUnitbase> templist = this.GetTarget(ttype);
                    for (int i = 0; i < templist.Count; i++)
                    {
                        // The random multiple becomes a percent, so 3 turns into 300. Bosses use
                        // val3 instead, and map 400 overrides both with GetRandom(1, 3).
                        int value = BattleFuncion.GetRandom(val1, val2);
						if (templist[i].bBoss)
						{
							value = val3;
						}
                        if (Singleton<Battlelogic>.Instance.mapID == 400)
                        {
                            value = BattleFuncion.GetRandom(1, 3);
                        }

                        DamageResult result = GetDamage(templist[i], value * 100);
                        templist[i].DecHp(result);
                    }
                }
                break;
            case ESkillType.ESkillType_Damage_ifzhongdu_big:
                {
                    List<BUnitbase> templist = this.GetTarget(ttype);
                    for (int i = 0; i < templist.Count; i++)
                    {
                        // val2 replaces val1 as the attack percent against a target with a zhongdu
                        // buff; every hit then adds buff 113.
                        int tempatt = val1;
                        if (templist[i].buffManager.BHaveBuffType(EBuffType.BuffType_zhongdu))
                        {
                            tempatt = val2;
                        }
                        DamageResult result = GetDamage(templist[i], tempatt);
                        templist[i].DecHp(result);
                        templist[i].buffManager.AddBuff(113, player);
                    }
                }
                break;
            case ESkillType.ESkillType_randomGold:
                {
                    List<BUnitbase> templist = this.GetTarget(ttype);
                    if (templist.Count>0)
                    {
                        // With at least one target, there is a 60 percent chance to fly gold from
                        // the first target, except on map 400. A level 10 target gives
                        // GetRandom(20, 50).
                        if (BattleFuncion.GetRandomPCT() < 60)
                        {
                            if (Singleton<Battlelogic>.Instance.mapID != 400)
                            {
                                int gold = BattleFuncion.GetRandom(templist[0].Level * 2, templist[0].Level * 5);
                                BattleGoldFlyManager.Instance.AddGold(templist[0].Position, gold);
                            }
                        }
                    }
                }
                break;
        }
    }
}
