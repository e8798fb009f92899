using System.Collections.Generic;

/// <summary>
/// One row of BuffConfig. Time and Tick_time count rounds (-1: for the whole battle); Attribute_id
/// and Attribute are the attribute changes held while the buff lasts.
/// </summary>
public class BuffConfig
{
    public int Id;
    public int Buff_type;
    public int Time;
    public int Tick_time;
    public int Value1;
    public int Value2;
    public int Priority;
    public int Bshow;
    public string Icon;
    public string Effect_res;
    public List<int> Attribute_id;
    public List<int> Attribute;
}
