using System.Collections.Generic;

/// <summary>
/// One row of SkillConfig. Cd counts rounds, Cast_type is 1 for active and 2 for passive skills;
/// Skill_type, Skill_target_list and the Skill_value lists run in parallel, one entry per effect.
/// </summary>
public class SkillConfig
{
    public int Id;
    public string Name;
    public int Nameid;
    public string Describe;
    public int Descid;
    public string Icon;
    public int Cd;
    public int Mp;
    public int Cast_type;
    public int Cast_target_type;
    public int Play_position_type;
    public List<ESkillType> Skill_type;
    public List<ETargetType> Skill_target_list;
    public List<int> Skill_value1;
    public List<int> Skill_value2;
    public List<int> Skill_value3;
    public List<int> Skill_target_pct;
}

public class SkillConfigTable
{
    public List<SkillConfig> Data;
}
