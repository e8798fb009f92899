/*
 * Builds and holds the skills of one unit and picks which one it uses. AddSKill turns a skill id
 * into an instance through a fixed id table and appends it to SkillList. GetCanUseSkill then scans
 * SkillList in insertion order and returns the first skill whose CanPlay passes. UpdateCD ticks
 * all cooldowns, and the last two methods adjust only the skill at index 0, which is the first one
 * added. The owning unit, passed to the constructor, is handed to every skill created here as its
 * caster.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 技能管理
/// </summary>
public class SkillManager
{
    /// <summary>
    /// The unit every created skill is bound to as its caster; GetCanUseSkill also reads its buffs.
    /// </summary>
    BUnitbase player;
    /// <summary>
    /// Order here is priority: GetCanUseSkill returns the first ready entry, and the CD helpers
    /// below treat index 0 as the active skill. Duplicate ids are not filtered, so adding an id
    /// twice adds two instances.
    /// </summary>
    public List<SkillBase> SkillList = new List<SkillBase>();

    public SkillManager(BUnitbase _player)
    {
        player = _player;
    }
    /// <summary>
    /// 添加技能
    /// </summary>
    /// <param name="id"></param>
    public void AddSKill(int id)
    {
        // Id 0 stands for no skill and is dropped silently, before any config lookup.
        if (id == 0)
        {
            return;
        }

        var config = Singleton<DataManager>.Instance.GetSkillConfig(id);
        // An id with no config is logged and not added, even if it appears in the table below.
        if (config == null)
        {
            Debug.LogError("addskil config null id=" + id);
            return;
        }
        SkillBase skillbase = null;
        // Id 1000 depends on the caster: a Monster whose enemyType is not EEnemyType_normal gets
        // EnemyElite_skill, and every other unit gets Skill_normal.
        if (id == 1000)//普攻
        {
            if (player.unitType == EUnitType.Monster && player.enemyType != EEnemyType.EEnemyType_normal)
            {
                skillbase = new EnemyElite_skill(id, player);
            }
            else
            {
                skillbase = new Skill_normal(id, player);
            }
        }
        else if (id == 14)//剑姬
        {
            skillbase = new Skill_jujian_14(id, player);
        }
        else if (id == 8)//剑盾
        {
            skillbase = new Skill_judun_8(id, player);
        }
        else if (id == 20)//石法
        {
            skillbase = new Skill_shifaduan(id, player);
        }
        else if (id == 38)//冰法
        {
            skillbase = new Skill_bingfashi_38(id, player);
        }
        else if (id == 56)//头毒
        {
            skillbase = new Skill_toudu_56(id, player);
        }
        else if (id == 74 || id == 68)//木师
        {
            skillbase = new Skill_74(id, player);
        }
        else if (id == 86)//双剑
        {
            skillbase = new Skill_86(id, player);
        }
        else if (id == 92)//双剑
        {
            skillbase = new Skill_92(id, player);
        }
        else if (id == 44)//火球术
        {
            skillbase = new Skill_huoqiushu_44(id, player);
        }
        else if (id == 1100)//boss龙
        {
            skillbase = new Skill_boss_long_1100(id, player);
        }
        else if (id == 1101)//boss2
        {
            skillbase = new Skill_boss_shamo_1101(id, player);
        }
        else if (id == 1102)//沼泽
        {
            skillbase = new Skill_boss_zhangyu_1102(id, player);
        }
        else if (id == 1103)//巫药
        {
            skillbase = new Skill_boss_shuyao_1103(id, player);
        }
        else if (id == 1104)//冰
        {
            skillbase = new Skill_boss_bing_1104(id, player);
        }
        else if (id == 1105)//冰毒
        {
            skillbase = new Skill_boss_bingdu_1105(id, player);
        }
        else if (id == 104 || id == 110 || id == 2 || id == 98)//角杀
        {
            skillbase = new Skill_jiaosha_104(id, player);
        }
        else if (id == 32 || id == 36)//雷神
        {
            skillbase = new Skill_leishen_32(id, player);
        }
        else if (id == 26)//女巫
        {
            skillbase = new Skill_nvwu_26(id, player);
        }
        else if (id == 50)//波仔
        {
            skillbase = new Skill_bozang_50(id, player);
        }
        else if (id == 62)//大地
        {
            skillbase = new Skill_dadi_62(id, player);
        }
        else if (id == 80)//格蛰
        {
            skillbase = new Skill_gezhe_80(id, player);
        }
        else if (id == 1106)//恶魔
        {
            skillbase = new Skill_emo_1106(id, player);
        }
        else if (id == 1107)//武头骑士
        {
            skillbase = new Skill_wutouqishi_1107(id, player);
        }
        else if (id == 116)//吸血鬼
        {
            skillbase = new Skill_xixuegui_116(id, player);
        }
        else if (id == 122)//小丑
        {
            skillbase = new Skill_xiaochou_122(id, player);
        }
        else if (id == 69)//萨满
        {
            skillbase = new Skill_69(id, player);
        }
        else if (config.Cast_type == 1)//主动技能
        {
            skillbase = new SkillBase(id, player);
        }
        if (skillbase != null)
        {
            SkillList.Add(skillbase);
        }
    }
    /// <summary>
    /// 清除技能
    /// </summary>
    public void CleanSkill()
    {
        SkillList.Clear();
    }

    /// <summary>
    /// 获取一个可用的技能
    /// </summary>
    /// <returns></returns>
    public SkillBase GetCanUseSkill()
    {
        // A unit with BuffType_bingdong or BuffType_xuanyun gets no skill at all, whatever the
        // cooldowns are.
        if (player.buffManager.BHaveBuffType(EBuffType.BuffType_bingdong) || player.buffManager.BHaveBuffType(EBuffType.BuffType_xuanyun))
        {
            return null;
        }
        SkillBase skill = null;
        // The first match wins. With SkillList holding [1000, 14] and both ready, the 1000 skill
        // is returned.
        for (int i = 0; i < SkillList.Count; i++)
        {
            if (SkillList[i].CanPlay())
            {
                skill = SkillList[i];
                break;
            }
        }
        return skill;
    }

    /// <summary>
    /// 更新技能CD
    /// </summary>
    public void UpdateCD()
    {
        // Each call lowers every skill's currentCD by one, with no floor, so values keep going
        // below zero. Skill_69.CanPlay treats any value of 0 or less as ready.
        foreach (var item in SkillList)
        {
            item.currentCD--;
        }
    }

    /// <summary>
    /// 清除主动技能cd
    /// </summary>
    public void ClearActiveSkillCD()
    {
        // Index 0 is the first skill AddSKill accepted. An empty list throws
        // ArgumentOutOfRangeException here and in ActiveSkillCDjian1.
        SkillList[0].currentCD = 0;
    }

    /// <summary>
    /// 主动技能加速了1点cd
    /// </summary>
    public void ActiveSkillCDjian1()
    {
        SkillList[0].currentCD--;
    }
}
