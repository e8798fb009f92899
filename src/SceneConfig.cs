using System.Collections.Generic;

/// <summary>
/// One row of SceneConfig, a map: its stage count and monster pools (Monster_pro_id and
/// Monster_back_id are id ranges [min, max] for the front and back rows).
/// </summary>
public class SceneConfig
{
    public int Id;
    public string Name;
    public int Nameid;
    public int Stagenum;
    public List<int> Monster_pro_id;
    public List<int> Monster_back_id;
    public List<int> Monster_elite_id;
    public int Bossid;
}

public class SceneConfigTable
{
    public List<SceneConfig> Data;
}
