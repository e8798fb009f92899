/*
 * Static tuning tables and constants read by game code: XiLian min and max bounds, a XiLian color,
 * recycle item counts, an iron item ID and PointAddAtt bonuses.
 */
using UnityEngine;
public class Config
{
    //装备洗练的数值
    public static int[] XiLianMaxValues = new int[13] { 0, 1000, 1000, 1000, 1000, 20, 20, 500, 20, 500, 0, 6, 6 };

    /// <summary>
    /// Indexed in step with XiLianMaxValues; slots 0 and 10 have both bounds zero.
    /// </summary>
    public static int[] XiLianMinValues = new int[13] { 0, 50, 50, 50, 50, 1, 1, 1, 1, 50, 0, 1, 1 };

    public static Color XiLianRandomColor = new Color(1, 0, 1);

    //回收装备 返还道具个数
    public static int[] FenjieGetItemNum = new int[6] { 0, 1, 2, 3, 4, 5 };

    //铁
    public static int IronID = 1000;
    //点属性增加攻击力加成
    public static int[] PointAddAtt = new int[5] { 0, 50, 3, 3, 3 };
}
