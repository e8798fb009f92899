/*
 * Formats integers as short display strings and scales a skill's configured cooldown value; both
 * methods are stateless statics.
 */
using UnityEngine;
public class Function  {

    public static string GetNumShowStr(int num)
    {
		
        if (num <= 999)
            return num.ToString();
        else if (num >= 1000 && num <= 9999)
        {
            return num.ToString().Insert(1, ",");
        }
        else if (num>=10000&&num<=9999999)
        {
            // Dropping two digits keeps one decimal place: 12345 becomes 123, then 12.3K; the M
            // branch drops five digits, so 12345678 shows 12.3M.
            num = num / 100;
            string s = num.ToString();
            return s.Insert(s.Length - 1, ".") + "K";
        }
        else
        {
            num = num / 100000;
            string s = num.ToString();
            return s.Insert(s.Length - 1, ".") + "M";
        }
        
    }

	public static float GetSkillCD(SkillConfig skillConfig,int level)
	{
		
		return skillConfig.Cd*0.1f;
	}

}
