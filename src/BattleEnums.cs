/// <summary>
/// Attribute ids: the index of every unit's baseAtt/addAtt and of the Att_type, Attribute_id and
/// Skill_value1 ints in the tables. Slot 0 is unused; Language.attName names 1..30, so item cards
/// use only those.
/// </summary>
public enum EAttID
{
    EAID_MaxHP = 1,
    EAID_MaxMP = 2,
    EAID_AddAttack = 3,
    EAID_Miss = 4,
    EAID_Crit = 5,
    EAID_ATTSPEED_BASE = 6,
    EAID_AddAttack_num = 7,
    EAID_AddAttack_pct = 8,
    EAID_AddHp_num = 9,
    EAID_AddHp_pct = 10,
    EAID_AddMP_pct = 11,
    EAID_CritDamage = 12,
    EAID_HealADD_pct = 13,
    EAID_AddBowAttack_num = 14,
    EAID_AddBowAttack_pct = 15,
    EAID_DamageAdd_num = 16,
    EAID_restoreMP_addpct = 17,
    EAID_mpuse_decpct = 18,
    EAID_DamageAdd_pct = 19,
    EAID_DamageDec_pct = 20,
    EAID_xixue = 21,
    EAID_fantan = 22,
    EAID_shanghai_changeHP = 23,
    EAID_kill_addselfHP = 24,
    EAID_battlestart_addhp_pct = 25,
    EAID_bossAddDamagepct = 26,
    EAID_normalskilldamageadd_pct = 27,
    EAID_skilldamageadd_pct = 28,
    EAID_DamageDec_num = 29,
    EAID_normalskill_2damage = 30,
    EAID_normalskill_3damage = 31,
    EAID_skill_addMPdamage = 32,
    EAID_skill_addHPdamage = 33,
    EAID_COUNT = 34,

    // Other names the battle code writes for the same slots (Enemy sets these, MaxHp/Attack read the first ones).
    EAID_HP_MAX = EAID_MaxHP,
    EAID_MP_MAX = EAID_MaxMP,
    EAID_ATTDAMAGE_BASE = EAID_AddAttack,
    EAID_Attack = EAID_AddAttack,
}

public enum EAttType
{
    /// <summary>
    /// Size of the global hero/enemy attribute arrays, which are indexed by any EAttID.
    /// </summary>
    EAttType_Normal_MaxNum = 35,
}

/// <summary>
/// BuffConfig.Buff_type. BuffManager names 13 and 15 (resisted by bosses) and 11, 13, 15, 17
/// (refused under jinzhongzhao): the control and curse buffs.
/// </summary>
public enum EBuffType
{
    BuffType_jiubing = 1,
    BuffType_die_addOtherHeroHP = 2,
    BuffType_liuxue = 3,
    BuffType_ranshao = 4,
    BuffType_zhongdu = 5,
    BuffType_zhongdu_up1 = 6,
    BuffType_mianyi = 7,
    BuffType_jinzhongzhao = 8,
    BuffType_fanji = 9,
    BuffType_hudun = 10,
    BuffType_bianyang = 11,
    BuffType_shanghaizhuanyi = 12,
    BuffType_bingdong = 13,
    BuffType_bingdong_re_damage = 14,
    BuffType_xuanyun = 15,
    BuffType_big_zuzou = 16,
    BuffType_zuzhou = 17,
    BuffType_normalskill_addBuff = 18,
    BuffType_allskill_addBuff = 19,
    BuffType_hp_less_addDamage = 20,
    BuffType_crit_addbuff = 21,
    BuffType_normalskill_crit_cd_1 = 22,
    BuffType_qiangxinzhiliao = 23,
    BuffType_killenemy_cdclear = 24,
    BuffType_killenemy_cd_1 = 25,
    BuffType_killenemy_zhognduall = 26,
    BuffType_killenemy_addGold = 27,
    BuffType_zhansha = 28,
    BuffType_playskill_addhudun = 29,
    BuffType_action_addfrient_mp = 30,
    BuffType_buwendingmofa = 31,
    BuffType_youtang = 32,
    BuffType_targetState_addDamage = 33,
    BuffType_addDamage_lianxugongji = 34,
    BuffType_jingxia = 35,
    BuffType_taotai = 36,
}

/// <summary>
/// SkillConfig.Cast_target_type and Skill_target_list.
/// </summary>
public enum ETargetType
{
    ETarget_self = 1,
    ETarget_friend_one = 2,
    ETarget_friend_all = 3,
    ETarget_enemy_one = 4,
    ETarget_enemy_all = 5,
}

/// <summary>
/// SkillConfig.Skill_type.
/// </summary>
public enum ESkillType
{
    ESkillType_AddAtt_Self = 1,
    ESkillType_AddAtt_ALL = 2,
    ESkillType_AddAtt_fashi = 3,
    ESkillType_adbuff = 4,
    ESkillType_Damage = 5,
    ESkillType_Heal = 6,
    ESkillType_damageAndHeal = 7,
    ESkillType_Healminhpfirend = 8,
    ESkillType_randomdamage_boss_big = 9,
    ESkillType_Damage_ifzhongdu_big = 10,
    ESkillType_randomGold = 11,
}

/// <summary>
/// BattleSkillConfig.Type; type 1 adds hero attributes (UITools.GetBattleSkillDesc).
/// </summary>
public enum EBattleSkillType
{
    EBattleSkillType_heroatt = 1,
    EBattleSkillType_enemyatt = 2,
    EBattleSkillType_shoushang_huixue = 3,
    EBattleSkillType_shoushang_fantan = 4,
    EBST_hp100_addattack = 5,
    EBST_battlestart_zhongdu = 6,
    EBST_round_addAtt = 7,
    EBST_round3_addAtt = 8,
    EBST_battlestart_damage = 9,
    EBST_roundstart_addhp_round2 = 10,
    EBST_roundaddhp_enemynum = 11,
    EBST_addhp_round8 = 12,
    EBST_cleancd_round8 = 13,
    EBST_addattack_round8 = 14,
    EBST_keepHeroHp = 15,
    EBST_shoushang_addbuff = 16,
    EBST_dechp_change1 = 17,
    EBST_crit_addhp = 18,
    EBST_kill_addatt = 19,
    EBST_killenemy_addrandomatt = 20,
    EBST_normalskill_addgold = 21,
    EBST_enemyplayskill_adddamage = 22,
    EBST_jiangdi_enemy_attack = 23,
    EBST_heroaction_decallhp = 24,
}

public enum EDamageType
{
    Normal,
    Buff,
    Miss,
    Mianyi,
    Crit,
}

public enum EAIState
{
    EAIState_null,
    EAIState_idle,
    EAIState_Move,
    EAIState_playskill,
    EAIState_die,
}

public enum EBattleState
{
    EBattleState_null,
    EBattleState_Start,
    EBattleState_RoundStart,
    EBattleState_MyTeam_normalskill,
    EBattleState_MyTeam_skill,
    EBattleState_Enemy_normalskill,
    EBattleState_Enemy_skill,
    EBattleState_End,
    EBattleState_kongjiantemp,
    EBattleState_shilaimu_success,
}

/// <summary>
/// SkillManager picks the elite or boss normal attack when the value is not 0, so normal is 0.
/// </summary>
public enum EEnemyType
{
    EEnemyType_normal = 0,
    EEnemyType_elit = 1,
    EEnemyType_boss = 2,
}
