using System.Collections.Generic;

/// <summary>
/// One row of ItemConfig: boxes, keys and materials (Type 1-2, ids of 1000 and up stack), and the
/// cards (Type 3 equipment with stars, 4 hero relics, 5 team cards). Name and Desc are rewritten
/// from Nameid/Descid when the language changes.
/// </summary>
public class ItemConfig
{
    public int Id;
    public int Type;
    public int Subtype;
    public int Quality;
    public int Starlimit;
    public int Buffid;
    public string Name;
    public int Nameid;
    public string Desc;
    public int Descid;
    public string Icon;
    public List<int> Att_type;
    public List<int> Att_value;
    public List<int> Att_type2;
    public List<int> Att_value2;
    public List<int> Professionlimit;
}

public class ItemConfigTable
{
    public List<ItemConfig> Data;
}
