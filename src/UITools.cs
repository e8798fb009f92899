/*
 * Static helpers that fill UI widgets on a given GameObject from item, card and skill config data,
 * and load textures from Resources. Each helper gets the needed component from the passed object,
 * then sets its sprite, text or color from the config. The text helpers also turn attribute lists
 * and placeholders into readable strings.
 */
using UnityEngine;
public class UITools
{

	/// <summary>
	/// Colors indexed by quality level 0 to 5. Channels are written as 0–255 values divided by 255
	/// to fit Unity's 0–1 range. An index outside 0–5 throws.
	/// </summary>
	public static UnityEngine.Color[] Quality_Color = new UnityEngine.Color[]{
		Color.white,
		new UnityEngine.Color(6.0f/255.0f,255.0f/255.0f,0,255.0f/255.0f),
		new UnityEngine.Color(91.0f/255.0f,166.0f/255.0f,1,255.0f/255.0f),
		new UnityEngine.Color(211.0f/255.0f,106.0f/255.0f,1,255.0f/255.0f),
		new UnityEngine.Color(252.0f/255.0f,201.0f/255.0f,0,255.0f/255.0f),
		Color.red

	};


	public static void SetItemIcon(int id,GameObject textureobj,GameObject qulityobj = null,GameObject nameobj = null)
	{
	}

	public static Texture GetSprite (string str)
	{
		if (string.IsNullOrEmpty (str)) {
			return null;
		}
		// Tries the path as given, then the same path with the "_[Paint]" suffix, and logs an
		// error only when both fail. A loaded asset that is not a Texture also yields null, with
		// no log.
		Object obj = Resources.Load (str);
		if (obj == null) {
			obj = Resources.Load (str + "_[Paint]");
			if (obj == null) {
				UnityEngine.Debug.LogError ("not find sprite path=" + str);
			}
		}
		return obj as Texture;
	}
	
	public static void SetButtonEnable(GameObject obj,bool enabled)
	{
		UIButton button = obj.GetComponent<UIButton> ();
		if (button != null) {
			button.isEnabled=enabled;
		}
	}
	
	public static void SetCardBg(GameObject go,ItemConfig iconfig)
	{
		UISprite bg=go.GetComponent<UISprite>();
		// Types 3, 4 and 5 each get their own background sprite, e.g. Type 4 gives "c26". Every
		// other type falls back to one shared sprite.
		if(iconfig.Type==3){
			bg.spriteName="c27";
		}else if(iconfig.Type==4){
				bg.spriteName="c26";

		}else if(iconfig.Type==5){
				bg.spriteName="c28";
		}else{
			bg.spriteName="c277";
		}
		
	}
	public static void SetCardDesc(GameObject go,CardData cdata)
	{
		UILabel lbl=go.GetComponent<UILabel>();
		if (cdata.Config.Type == (int)ECardType.Equip) {
			string desc="";
			// Att_type and Att_value are parallel lists, and entries with a type of 0 or less are
			// skipped. Each shown value is scaled by card level, so a value of 5 on a level 3 card
			// shows "+15". If no type is positive, the label is set to an empty string.
			for(var i=0;i<cdata.Config.Att_type.Count;i++){
				if(cdata.Config.Att_type[i]>0){
					if(desc!="")
					desc+=",";
					desc+=Language.GetLanguage(Language.attName[cdata.Config.Att_type[i]]) +":+"+(cdata.Config.Att_value[i]*cdata.Level).ToString()+ Language.GetLanguage(Language.attName2[cdata.Config.Att_type[i]]);
					

				}
			}
			lbl.text=desc;
		}else{
			lbl.text=cdata.Config.Desc;
		}
	}
	public static void SetCardDesc2(GameObject go,ItemConfig Config)
	{
		UILabel lbl=go.GetComponent<UILabel>();
		if (Config.Type == (int)ECardType.Equip) {
			string desc="";
			for(var i=0;i<Config.Att_type.Count;i++){
				if(Config.Att_type[i]>0){
					if(desc!="")
						desc+=",";
					// Unlike SetCardDesc, values come straight from the config with no level
					// scaling.
					desc+=Language.GetLanguage(Language.attName[Config.Att_type[i]]) +":+"+Config.Att_value[i].ToString()+ Language.GetLanguage(Language.attName2[Config.Att_type[i]]);
					
					
				}
			}
			lbl.text=desc;
		}else{
			lbl.text=Config.Desc;
		}
	}
	
	public static void SetCardName(GameObject go,ItemConfig iconfig)
	{
		UILabel lbl=go.GetComponent<UILabel>();
		lbl.text=iconfig.Name;
		// Only types 3, 4 and 5 set a color; other types keep whatever color the label already
		// had.
		if(iconfig.Type==3){
			lbl.color=Color.green;
		}else if(iconfig.Type==4){
			lbl.color=Color.red;
		}else if(iconfig.Type==5){
			lbl.color=Color.yellow;
		}
	}

	public static string GetBattleSkillDesc(BattleSkillConfig bsconfig,int level)
	{
		string desc = bsconfig.Desc;
		// Every "%s" becomes "{0}", so several "%s" markers all show the first value.
		desc = desc.Replace ("%s", "{0}");
		if (desc.Contains ("{1}")) {
			desc = string.Format (desc, (bsconfig.Att_value [0] * level) + "",(bsconfig.Att_value [1] * level) + "");
		} else if (desc.Contains ("{0}")) {
			// For type 1 skills whose first attribute is 18 or 19, the value is also multiplied by
			// 0.01, so 50 at level 2 shows about 1 instead of 100. A description with no
			// placeholder is returned unchanged.
			if (bsconfig.Type == 1) {
				if (bsconfig.Att_type [0] == 19 || bsconfig.Att_type [0] == 18) {
					desc = string.Format (desc, (bsconfig.Att_value [0] * level * 0.01f) + "");
					return desc ;
				}
			}
			desc = string.Format (desc, (bsconfig.Att_value [0] * level) + "");

		}
		
		return desc;
	}

}
