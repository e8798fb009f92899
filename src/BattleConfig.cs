/*
 * Holds battle settings as static fields that any code can read or change: timing and percentage
 * values, event ids, a map progress factor, skill tier colours kept in two parallel forms, a gold
 * cost table and hero hex colours. It also has a helper that turns six-digit hex text into a
 * Color.
 */
using UnityEngine;

public class BattleConfig
{
    public static int Search_max_time = 5;

    public static int Box_open_time = 5;

    public static int Search_box_pct = 25;

    public static int Hero_die_time = 12;
    public static int Hero_die_Level_money = 80;
    public static int HeroLevelUp_event = 1000;
    public static int HeroRefresh_event = 1001;
    public static int HeroRefreshSkill_event = 1002;
    public static int GoldChange_event = 1100;


    public static float MapProgress_M_value = 0.25f;



    /// <summary>
    /// Six entries, the same count as SkillColorStr; each channel byte is divided by 255 to fit
    /// Unity's 0 to 1 colour range.
    /// </summary>
    public static Color[] SkillColor = {new Color(0x50 / 255f, 0x50 / 255f, 0x50 / 255f),
        new Color(0x36 / 255f, 0xE2 / 255f, 0x30 / 255f),
       new Color(0x2F / 255f, 0xBE / 255f, 0xFF / 255f) ,
         new Color(0xDE / 255f, 0x00 / 255f, 0xDE / 255f),
        new Color(0xFF / 255f, 0xAC / 255f, 0x00 / 255f),
        new Color(0xFF / 255f, 0x14 / 255f, 0x00 / 255f)
               };
    public static string[] SkillColorStr = { "[FFFFFF]", "[00FF24]", "[2FBEFF]", "[DE00DE]", "[FFAC00]", "[FF1400]" };

    /// <summary>
    /// Eleven entries, so valid indices run from 0 to 10.
    /// </summary>
    public static int[] SkillLevelUpUseGold = new int[] { 100, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000 };

    /// <summary>
    /// Reads the first six characters as red, green and blue byte pairs in base 16. For example,
    /// "FF8000" gives (1, 128/255 ≈ 0.502, 0). Alpha stays at 1 with the three-argument Color
    /// constructor. Text shorter than six characters makes Substring throw.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        float red = br / 255f;
        float green = bg / 255f;
        float blue = bb / 255f;
        return new Color(red, green, blue);
    }

    public static string[] heroColor = { "",
        "347FFF",
        "B400FF",
        "FFA419",
        "FF2DDB",
        "B74FFF",
        "326EFF",
        "324EF3",
        "3DFDDE",
        "FF2C1C",
        "29FF19",
        "00CFFF",
        "FF4D3E",
        "FF8519",
        "EAE272",
        "88FFAD",
        "5DFF85",
        "FFED1A" ,

        } ;

}
