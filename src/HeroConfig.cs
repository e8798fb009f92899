using System.Collections.Generic;

/// <summary>
/// One row of HeroConfig. Att_value holds hp, mp and attack at level 1 and Level_att what each
/// level adds; Skill_list[i] unlocks at level i + 1.
/// </summary>
public class HeroConfig
{
    public int Id;
    public string Name;
    public int Nameid;
    public string Desc;
    public string Icon;
    public string Model;
    public int Type;
    public int Profession;
    public List<int> Skill_list;
    public int Team_skill;
    public List<int> Att_value;
    public List<int> Level_att;
    public string W1_str;
    public string W2_str;
}
