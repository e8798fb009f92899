using System.Collections.Generic;

/// <summary>
/// One row of MonsterConfig. Type 1 is a normal monster (Model is its sprite animation prefix),
/// 2 an elite and 3 a boss (Model is the model package).
/// </summary>
public class MonsterConfig
{
    public int Id;
    public string Name;
    public int Type;
    public string Model;
    public float Model_scale;
    public int Normal_special_type;
    public List<int> Skill_list;
}
