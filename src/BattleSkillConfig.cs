using System.Collections.Generic;

/// <summary>
/// One row of BattleSkillConfig, a bonus picked between stages. Show_type is the draw group,
/// Openstage/Limitstage the maps it shows on and Maxnum how often it can be learned (0: no cap).
/// </summary>
public class BattleSkillConfig
{
    public int Id;
    public string Name;
    public int Nameid;
    public string Desc;
    public int Descid;
    public int Type;
    public List<int> Att_type;
    public List<int> Att_value;
    public int Limitstage;
    public int Maxnum;
    public int Show_type;
    public int Openstage;
}

public class BattleSkillConfigTable
{
    public List<BattleSkillConfig> Data;
}
