using System.Collections.Generic;

/// <summary>
/// One row of ChengjiuConfig, an achievement; Id is its slot in GameData.ChengjiuData. Neednum
/// and Diamondnum are indexed by the stars claimed (a 0 target ends the row).
/// </summary>
public class ChengjiuConfig
{
    public int Id;
    public string Name;
    public string Desc;
    public List<int> Neednum;
    public List<int> Diamondnum;
}
