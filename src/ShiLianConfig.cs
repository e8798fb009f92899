/// <summary>
/// One row of ShiLianConfig: the ranges the trials tower draws its enemy team from on layer Id.
/// </summary>
public class ShiLianConfig
{
    public int Id;
    public int Hero_level_min;
    public int Hero_level_max;
    public int Equip_num_min;
    public int Equip_num_max;
    public int Equip_star_min;
    public int Equip_star_max;
    public int Equip_level_min;
    public int Equip_level_max;
    public int Train_min;
    public int Train_max;
}
