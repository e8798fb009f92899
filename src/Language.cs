/*
 * Supplies the game's localized text: most fields are numeric ids into a language table that
 * GetLanguage resolves at run time, and the rest are fixed Chinese strings. Type picks the column:
 * 2 reads Cn_hk, 3 reads En, and any other value reads Cn. ChangeTableLanguage rewrites names and
 * descriptions in DataManager's loaded config tables, so it needs those tables loaded and should
 * run again after Type changes. ChangLanguage walks a UI transform tree and replaces label text
 * that matches a table row's Cn value, using a cache of rows built on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class Language
{
    public static string LanguageTag = "Language";
    /// <summary>
    /// Selects the language column (1 Cn, 2 Cn_hk, 3 En) and also indexes GetLanguageName's
    /// four-entry array, so only 0 to 3 are valid there.
    /// </summary>
    public static int Type = 1;
    /// <summary>
    /// Filled once, on the first CheckLabel call that finds a label with text, with the rows whose
    /// Id is 10000 or more. It is never cleared, so it keeps the rows as they were at that first
    /// fill.
    /// </summary>
    private static List<LanguageConfig> changList=new List<LanguageConfig>();

    public static int Cancle=2000;

    public static string iosBuyGemCloudKey="BuyGem1key";

    public static int queren=2001;
    public static int buys = 90;
    public static int yinyue=2002;
    public static int yinxiao=2003;
    public static int youxishezhi=2004;
    public static int guangbi=2005;
    public static int kaiqi=2006;
    public static string cundang="存档";
    public static string kong="空";
    public static string chuangjian="创建";
    public static string zhuangtai="状态";

    public static string jingyanzengjia="经验增加";
    public static string jinbizengjia="金币增加";
    public static string renshubuzu="英雄不足";
    public static string jiangli="奖励";
    public static string fuben="地牢";
    public static int mianyi=2007;
    public static string putong="普通";
    public static string xiyou = "稀有";
    public static string chuangshuo="传说";

    public static int[] tipinfos={2008, 2009, 2010,
                                  2011, 2012, 2013,
                                  2014, 2015, 2016,
                                  2017,2104};
    public static string talenttip="";
    public static int zhanshibuzu=2018;
    public static int jinbibuzu=2019;

    public static int jinbi=10010;

    public static string quedingshangchuncundangma = "确定[FF3B57]删除[-]此存档吗？";
    public static int qingtianxiezhuti = 2020;
    public static int qingtianxieneirong = 2021;
    public static int fasongchenggong = 2022;
    public static int zuanshi = 2023;
    public static string tianfudianshubuzu = "天赋点数不足";
    public static int wofang = 2024;
    public static int difang = 2025;
    public static int jieshu = 2026;
    public static int xuanzejineng = 2027;
    public static int jindu = 2028;
    public static int huode = 2029;
	public static int[] boxnamenum={2030,2031,2032 };
	public static int lengquezhong=2033;

	public static int jingqingqidai=2034;
	public static int leixing=2035;
	public static int zhuangbeika=2036;
	public static int buweika=2037;
	public static int duiwuka=2038;
	public static int yixue=2039;
	public static int zhunbei = 2040;
	public static int huihe = 2041;
	public static int dengji = 2042;
	public static int jinglianshi=2043;
	public static int jingshibuzu=2044;
	public static int zhiye=2045;
	public static int zhuanyi = 2046;
	public static int yijianfenjie = 2047;
	public static int goumaigaiyingxiong=2048;
	public static int fuhuoshibuzu=2049;
	public static int yidazuigaodengji=2050;
	public static int gutou=2051;
	public static int gutoubuzu=2052;

	public static int duiwurenshubuzu2ren=2054;
	public static int zuigaojilu=2055;
	public static int sudu=2056;
	public static int shipinzhunbeizhong=2057;
	/// <summary>
	/// Index 0 holds id 0, which GetLanguage turns into an empty string, so entries 1 to 4 line up
	/// with a 1-based index.
	/// </summary>
	public static int[] profession={0,2058, 2059, 2060, 2061 };
	public static string[] LevelN={ "","Ⅰ", "Ⅱ", "Ⅲ", "Ⅳ", "Ⅴ" };

	/// <summary>
	/// As in profession, slot 0 is id 0 and resolves to an empty string.
	/// </summary>
	public static int[] attName={ 0, 2062, 2063, 2064, 2065, 2066,
		                        2067, 2068, 2069, 2070, 2071, 2072,
		                        2073, 2074, 2075, 2076, 2077, 2078, 2079,
		                        2080, 2081, 2082, 2083, 2084, 2085, 2086,
		                        2087, 2088, 2089, 2090,2091};
	/// <summary>
	/// Has the same 31 entries as attName, each either empty or "%", to be appended after the value
	/// at the same index.
	/// </summary>
	public static string[] attName2={"", "", "", "", "", "",
		                            "", "", "%", "", "%", "%",
		                            "%", "%", "", "%", "", "%", "%",
		                            "%", "%", "%", "%", "%", "%", "%",
		                            "%", "%", "%", "","%"};

	public static int[] tipinfo={2097, 2098, 2099, 2100,2101,2103};
	public static int jiaocheng=2096;
	public static int yingxiong = 2092;
	public static int xuexi = 2093;
	public static int zhudong = 2094;
	public static int beidong = 2095;
	public static int guankanshipinhuode = 10099;

	public static int chongzhijineng=2106;
	public static int Auto = 2107;
	public static int guan = 2108;
	public static int kai = 2109;
	public static int zidongtip = 2110;
	public static int kuangbao = 2111;
	public static int gongjizengjia = 2112;
	public static int cishubuzu = 2113;
	public static int tongguanfuben1kaiqi = 2114;
	public static int tongguanfuben2kaiqi = 2115;
	public static int duiwurenshubuzu6ren = 2116;

	public static string tongguanfuben3kaiqi="通关副本3开启!";

	public static string shilaimu = "史莱姆";
	public static string cengshu="层数";
	public static string shengli="胜利";
	public static string shibai = "失败";

    /// <summary>
    /// Id 0 short-circuits to an empty string without a table lookup, and a missing row logs an
    /// error and also returns an empty string. For example, with Type 3 the En column of the row is
    /// returned.
    /// </summary>
    public static string GetLanguage(int iID)
    {
        if (iID == 0)
        {
            return "";
        }

        LanguageConfig config=Singleton<DataManager>.Instance.GetLanguageConfig(iID);

        if(config==null){
            Debug.LogError("GetLanguage config=null id="+iID);
            return "";
        }

		string sContent = config.Cn;
        if (Type == 2)
        {
			sContent = config.Cn_hk;
        }
        else if (Type == 3)
        {
			sContent = config.En;
        }
		
		// The table stores line breaks as a literal backslash followed by n; replacing them lets
		// text such as "a\nb" in the table display on two lines.
		sContent = sContent.Replace ("\\n", "\n");
		return sContent;
		
    }
    
    /// <summary>
    /// Writes the translated text into the shared config objects in place, so every later reader of
    /// these tables sees the language that was current when this ran.
    /// </summary>
    public static void ChangeTableLanguage()
    {
        ItemConfigTable itemtable = Singleton<DataManager>.Instance.GetItemTable();

        for (int i = 0; i < itemtable.Data.Count; ++i)
        {
            ItemConfig temp = itemtable.Data[i];
            temp.Name = Language.GetLanguage(temp.Nameid);
            temp.Desc = Language.GetLanguage(temp.Descid);
        }

        List<HeroConfig> herolist=Singleton<DataManager>.Instance.GetHeroList();
        for(int i=0;i<herolist.Count;i++){
            HeroConfig temp=herolist[i];
            temp.Name = Language.GetLanguage(temp.Nameid);
        }

        BattleSkillConfigTable battleskillconfigtable = Singleton<DataManager>.Instance.GetBattleSkillConfigTable();

        for (int i =0; i < battleskillconfigtable.Data.Count; ++i)
        {
            BattleSkillConfig temp = battleskillconfigtable.Data[i];
            temp.Name = Language.GetLanguage(temp.Nameid);
            temp.Desc = Language.GetLanguage(temp.Descid);
        }

        SceneConfigTable sceneconfigtable = Singleton<DataManager>.Instance.GetSceneConfigTable();

        for (int i = 0; i < sceneconfigtable.Data.Count; ++i)
        {
            SceneConfig temp = sceneconfigtable.Data[i];
            temp.Name = Language.GetLanguage(temp.Nameid);
        }

        SkillConfigTable skillconfig = Singleton<DataManager>.Instance.GetSkillConfigTable();

        for (int i = 0; i < skillconfig.Data.Count; ++i)
        {
            SkillConfig temp = skillconfig.Data[i];
            temp.Name = Language.GetLanguage(temp.Nameid);
            temp.Describe = Language.GetLanguage(temp.Descid);
        }
		// Only these six monster ids get translated names, each paired with a fixed text id.
		Singleton<DataManager>.Instance.GetMonsterConfig(1000).Name=Language.GetLanguage(2139);
		Singleton<DataManager>.Instance.GetMonsterConfig(1001).Name=Language.GetLanguage(2140);
		Singleton<DataManager>.Instance.GetMonsterConfig(1002).Name=Language.GetLanguage(2141);
		Singleton<DataManager>.Instance.GetMonsterConfig(1004).Name=Language.GetLanguage(2142);
		Singleton<DataManager>.Instance.GetMonsterConfig(1101).Name=Language.GetLanguage(2143);
		Singleton<DataManager>.Instance.GetMonsterConfig(1102).Name=Language.GetLanguage(2144);
	}


    /// <summary>
    /// Returns early for Type 1 because matching is done against the Cn column, so simplified
    /// Chinese needs no replacement. A child that has its own children is checked here and again as
    /// the root of the recursive call. The second check changes the label again only if the new
    /// text equals some cached row's Cn.
    /// </summary>
    public static void ChangLanguage(Transform trans)
    {
        if (trans == null || Type==1)
        {
            return;
        }
        CheckLabel(trans);

        for (int i = 0; i < trans.childCount; i ++)
        {
            CheckLabel(trans.GetChild(i));
            if (trans.GetChild(i).childCount > 0)
            {
                ChangLanguage(trans.GetChild(i));
            }
        }
    }

    private static void CheckLabel(Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        UILabel label=trans.gameObject.GetComponent<UILabel>();
        if (label == null || string.IsNullOrEmpty(label.text))
        {
            return;
        }

        // An empty cache triggers the fill. If the table is null, the method returns without
        // filling, so a later call tries again.
        if (changList.Count == 0)
        {
            LanguageConfigTable changTable = Singleton<DataManager>.Instance.GetLanguageTable();
            if (changTable == null)
            {
                return;
            }
			for(int i=0;i<changTable.Data.Count;i++){
				if(changTable.Data[i].Id>=10000){
					changList.Add(changTable.Data [i]);
				}
			}
        }
        // The loop does not stop at the first match. After a replacement, label.text equals a
        // later row's Cn only if the new text happens to be that Cn. For Type values other than 2
        // or 3, a match leaves the text unchanged.
        for(int i=0;i<changList.Count;i++)
        {
            if(label.text.Equals(changList[i].Cn))
            {
                if (Type == 2)
                {
                    label.text = changList[i].Cn_hk;
                }
                else if (Type == 3)
                {
                    label.text = changList[i].En;
                }
            }
        }
    }
    
    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    public static string GetLanguage(string sid)
    {
        return sid;
    }

    public static string GetLanguageName()
    {
        // Index 0 and index 1 both name simplified Chinese, so Type 1 and an unset 0 give the same
        // result. A negative Type or one above 3 throws IndexOutOfRangeException.
        string[] hz = {"简体中文", "简体中文", "繁体中文", "English" };
        return hz[Type];
    }
}
