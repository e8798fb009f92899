/*
 * Keeps the battle skills collected during a run and turns them into stat bonuses and per-round
 * effects. init rebuilds heroAtt and enemyAtt from scratch by summing value times level over every
 * heroatt and enemyatt skill. RoundEffect then changes heroAtt on later rounds, so calling init
 * again discards those round changes. BattleStartEffect and RoundEffect read the hero and enemy
 * lists from Battlelogic and use the first skill of each type found. AddBattleSkill either applies
 * an instant heal or stacks a skill by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSkillManager:Singleton<BattleSkillManager>
{
    /// <summary>
    /// Holds one entry per id: AddBattleSkill raises the count of an existing entry instead of
    /// adding a duplicate.
    /// </summary>
    public List<BattleSkillItem> BattleSkillList = new List<BattleSkillItem>();
    /// <summary>
    /// Indexed by attribute type value. Null until init runs, so init must come before RoundEffect
    /// writes to it.
    /// </summary>
    public int[] heroAtt;
    public int[] enemyAtt;

    public void init()
    {
        heroAtt = new int[(int)EAttType.EAttType_Normal_MaxNum];
        enemyAtt = new int[(int)EAttType.EAttType_Normal_MaxNum];
        for (int i = 0; i < BattleSkillList.Count; i++)
        {
            BattleSkillItem m_item = BattleSkillList[i];
            EBattleSkillType m_type = m_item.Type;
            switch (m_type)
            {
                case EBattleSkillType.EBattleSkillType_heroatt:
                    for (int j = 0; j < m_item.battleSkillConfig.Att_type.Count; j++)
                    {
                        // Type 0 pairs are skipped, and Att_value needs at least as many entries
                        // as Att_type. For example, Att_type [3, 0] with Att_value [10, 5] at
                        // level 2 adds 20 to heroAtt[3] and ignores the second pair.
                        if (m_item.battleSkillConfig.Att_type[j] > 0)
                        {
                            heroAtt[m_item.battleSkillConfig.Att_type[j]] += m_item.battleSkillConfig.Att_value[j] * m_item.Level;
                        }
                    }
                    break;
                case EBattleSkillType.EBattleSkillType_enemyatt:
                    for (int j = 0; j < m_item.battleSkillConfig.Att_type.Count; j++)
                    {
                        if (m_item.battleSkillConfig.Att_type[j] > 0)
                        {
                            enemyAtt[m_item.battleSkillConfig.Att_type[j]] += m_item.battleSkillConfig.Att_value[j] * m_item.Level;
                        }
                    }

                    break;
                default:
                    break;
            }
        }

    }
    /// <summary>
    /// 战斗开始时起作用的技能
    /// </summary>
    public void BattleStartEffect()
    {
        // Only the first skill of this type in the list is used, since GetBattleSkillItem stops at
        // the first match.
        BattleSkillItem m_item = GetBattleSkillItem(EBattleSkillType.EBST_hp100_addattack);
        if (m_item != null)
        {
            for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
            {
                // Integer division: bonus is attack value per full 100 HP times the level, e.g.
                // 350 HP with value 5 at level 1 gives 3 * 5 = 15.
                Singleton<Battlelogic>.Instance.HeroList[i].TempAddAttack += Singleton<Battlelogic>.Instance.HeroList[i].HP / 100 * m_item.battleSkillConfig.Att_value[0] * m_item.Level;
            }
        }
        m_item = GetBattleSkillItem(EBattleSkillType.EBST_battlestart_zhongdu);
        if (m_item != null)
        {
            for (int i = 0; i < Singleton<Battlelogic>.Instance.EnemyList.Count; i++)
            {
                // Applied to every enemy in the list with no HP check and a null source.
                Singleton<Battlelogic>.Instance.EnemyList[i].buffManager.AddBuff(113, null);
            }

        }

    }

    /// <summary>
    /// 战斗回合开始时的道具加成
    /// </summary>
    public void RoundEffect()
    {
        BattleSkillItem m_item = GetBattleSkillItem(EBattleSkillType.EBST_round_addAtt);
        if (m_item != null)
        {
            // Adds value times level each time RoundEffect runs, with no cap, so the bonus keeps
            // growing round after round.
            heroAtt[m_item.battleSkillConfig.Att_type[0]] += m_item.battleSkillConfig.Att_value[0] * m_item.Level;
        }
        m_item = GetBattleSkillItem(EBattleSkillType.EBST_round3_addAtt);
        if (m_item != null)
        {
            // Gives the bonus on round 1 and subtracts an amount recomputed from the current Level
            // on round 4. The two cancel only if Level is the same at both times.
            if (Singleton<Battlelogic>.Instance.RoundNum == 1)
            {
                heroAtt[m_item.battleSkillConfig.Att_type[0]] += m_item.battleSkillConfig.Att_value[0] * m_item.Level;
            }
            else if (Singleton<Battlelogic>.Instance.RoundNum == 4)
            {
                heroAtt[m_item.battleSkillConfig.Att_type[0]] -= m_item.battleSkillConfig.Att_value[0] * m_item.Level;
            }
        }

        m_item = GetBattleSkillItem(EBattleSkillType.EBST_battlestart_damage);
        if (m_item != null)
        {
            if (Singleton<Battlelogic>.Instance.RoundNum == 1)
            {
                for (int i = 0; i < Singleton<Battlelogic>.Instance.EnemyList.Count; i++)
                {
                    DamageResult m_damageresult = new DamageResult();
                    // Every enemy in the list is hit, with no HP check. The roll between the two
                    // configured bounds is multiplied by level, so bounds 10 and 20 at level 2
                    // give a doubled roll from that range.
                    m_damageresult.Damage = BattleFuncion.GetRandom(m_item.battleSkillConfig.Att_value[0], m_item.battleSkillConfig.Att_value[1]) * m_item.Level;
                    Singleton<Battlelogic>.Instance.EnemyList[i].DecHp(m_damageresult);
                }

            }
        }

        //每回合加
        m_item = GetBattleSkillItem(EBattleSkillType.EBST_roundstart_addhp_round2);
        if (m_item != null)
        {
            for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
            {
                // The heal grows with the round number: round 3 with value 4 at level 2 heals each
                // hero 24.
                Singleton<Battlelogic>.Instance.HeroList[i].IncHp(Singleton<Battlelogic>.Instance.RoundNum * m_item.battleSkillConfig.Att_value[0] * m_item.Level);
            }
        }

        m_item = GetBattleSkillItem(EBattleSkillType.EBST_roundaddhp_enemynum);
        if (m_item != null)
        {
            // Counts only enemies with HP above 0, so 3 living enemies with value 5 at level 1
            // heal each hero 15. With none alive, nothing is healed.
            int m_enemycount = 0;
            for (int i = 0; i < Singleton<Battlelogic>.Instance.EnemyList.Count; i++)
            {
                if (Singleton<Battlelogic>.Instance.EnemyList[i].HP > 0)
                {
                    m_enemycount++;
                }
            }
            if (m_enemycount > 0)
            {
                for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
                {
                    Singleton<Battlelogic>.Instance.HeroList[i].IncHp(m_enemycount * m_item.battleSkillConfig.Att_value[0] * m_item.Level);
                }
            }

        }

        m_item = GetBattleSkillItem(EBattleSkillType.EBST_addhp_round8);
        // These three round-8 effects fire only when RoundNum is exactly 8.
        if (m_item != null&& Singleton<Battlelogic>.Instance.RoundNum == 8)
        {
            for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
            {
                Singleton<Battlelogic>.Instance.HeroList[i].IncHp(m_item.battleSkillConfig.Att_value[0] * m_item.Level);
            }
        }

        m_item = GetBattleSkillItem(EBattleSkillType.EBST_cleancd_round8);
        if (m_item != null && Singleton<Battlelogic>.Instance.RoundNum == 8)
        {
            for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
            {
                Singleton<Battlelogic>.Instance.HeroList[i].skillManager.ClearActiveSkillCD();
            }
        }

        m_item = GetBattleSkillItem(EBattleSkillType.EBST_addattack_round8);
        if (m_item != null && Singleton<Battlelogic>.Instance.RoundNum == 8)
        {
            for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
            {
                Singleton<Battlelogic>.Instance.HeroList[i].TempAddAttack += m_item.battleSkillConfig.Att_value[0] * m_item.Level;
                // The head text shows the same amount just added to TempAddAttack.
                Singleton<Battlelogic>.Instance.HeroList[i].AddHeadText(Language.GetLanguage(Language.attName[(int)EAttID.EAID_AddAttack]) + "+" + (m_item.battleSkillConfig.Att_value[0] * m_item.Level));
            }
        }
     

    }
    public void AddBattleSkill(int id)
    {
        BattleSkillConfig m_config= Singleton<DataManager>.Instance.GetBattleSkillConfig(id);
        // This type is applied at once and never stored, so it never appears in BattleSkillList or
        // GetBattleSkillNum.
        if (m_config.Type == (int)EBattleSkillType.EBST_keepHeroHp)
        {
            int pct = m_config.Att_value[0];
            for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
            {
                if (!Singleton<Battlelogic>.Instance.HeroList[i].BDie())
                {
                    // Heals each living hero by pct percent of MaxHp, truncated: MaxHp 1000 with
                    // pct 15 heals 150. Dead heroes are skipped.
                    Singleton<Battlelogic>.Instance.HeroList[i].IncHp((int)(Singleton<Battlelogic>.Instance.HeroList[i].MaxHp*0.01f*pct));
                }
            }
            return;
        }
        for (int i = 0; i < BattleSkillList.Count; i++)
        {
            if (BattleSkillList[i].ID == id)
            {
                BattleSkillList[i].AddNum();
                return;
            }
        }
        // A new id enters the list with 1 passed to the constructor. Later copies of the same id
        // go through AddNum instead.
        BattleSkillList.Add(new BattleSkillItem(id, 1));
    }
    /// <summary>
    /// Returns the Level of the entry with this id, or 0 when the id has never been added.
    /// </summary>
    public int GetBattleSkillNum(int id)
    {
        for (int i = 0; i < BattleSkillList.Count; i++)
        {
            if (BattleSkillList[i].ID == id)
            {
                return BattleSkillList[i].Level;
            }
        }
        return 0;
    }
    /// <summary>
    /// Linear search that returns the first entry of this type or null, so every caller above
    /// null-checks the result.
    /// </summary>
    public BattleSkillItem GetBattleSkillItem(EBattleSkillType type)
    {
        for (int i = 0; i < BattleSkillList.Count; i++)
        {
            if (BattleSkillList[i].Type == type)
            {
                return BattleSkillList[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Unlike GetBattleSkillItem, returns every entry of the type, and an empty list instead of
    /// null when none match.
    /// </summary>
    public List<BattleSkillItem> GetBattleSkillItemList(EBattleSkillType type)
    {
        var m_list = new List<BattleSkillItem>();
        for (int i = 0; i < BattleSkillList.Count; i++)
        {
            if (BattleSkillList[i].Type == type)
            {
                m_list.Add(BattleSkillList[i]);
            }
        }
        return m_list;
    }

    /// <summary>
    /// Empties the skill list but leaves heroAtt and enemyAtt as they were until init runs again.
    /// </summary>
    public void Clear()
    {
        BattleSkillList.Clear();
    }
}
