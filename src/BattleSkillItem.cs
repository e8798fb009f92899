/*
 * Pairs a battle skill ID with a level, loading its config and type once; AddNum raises the level
 * by one.
 */
using System;
using UnityEngine;

public class BattleSkillItem
{
    public int ID;
    public int Level;
    public BattleSkillConfig battleSkillConfig;
    public EBattleSkillType Type;

    public BattleSkillItem(int id,int num = 1)
    {
        ID = id;
        Level = num;
        battleSkillConfig = Singleton<DataManager>.Instance.GetBattleSkillConfig(ID);
        Type = (EBattleSkillType)battleSkillConfig.Type;
    }
    public void AddNum()
    {
        Level++;
    }
}
