/*
 * Maps each UI screen name to one shared logic object, so other code can find a screen's logic by
 * name or by enum value. The keys are the enum member names produced by ToString, which is why
 * GetUIName and the enum overload of GetUILogic both land on the same entries. The table is filled
 * once when the class's static fields are initialized and is only read after that.
 */
using System.Collections.Generic;

public class UILogicManager
{

	/// <summary>
	/// Returns the enum member's name, e.g. EUILogicType.MainUI gives "MainUI", which is the exact
	/// key used in the lookup table.
	/// </summary>
	public static string GetUIName(EUILogicType uitype) {
		return uitype.ToString ();
	}

	/// <summary>
	/// A null or empty name and a name with no entry both log an error and return null, so callers
	/// must check the result before using it.
	/// </summary>
	public static UILogicBase GetUILogic (string name) {
		if(string.IsNullOrEmpty(name)) {
			UnityEngine.Debug.LogError("UILogicManager GetUILogic name =null");
			return null;
		}
		if (m_uiLogic.ContainsKey (name)) {
			return m_uiLogic [name];
		}
		UnityEngine.Debug.LogError("UILogicManager GetUILogic notfind"+name);
		return null;
	}
	
	/// <summary>
	/// Converts the enum to its member name and reuses the string lookup, so an enum value with no
	/// entry in the table still gives null and a logged error.
	/// </summary>
	public static UILogicBase GetUILogic (EUILogicType ltype) {
		return GetUILogic (ltype.ToString ());
	}


	/// <summary>
	/// Each entry reads that class's Instance property once, during static initialization, and the
	/// table keeps that object for every later lookup. A new screen needs an entry here to be
	/// found. A key listed twice would make the Dictionary initializer throw, which fails the
	/// type's initialization.
	/// </summary>
	private static Dictionary<string, UILogicBase> m_uiLogic = new Dictionary<string, UILogicBase> () {
		{ EUILogicType.LoginUI.ToString (),LoginUI.Instance },
		{ EUILogicType.LoadingUI.ToString (),LoadingUI.Instance },
		{ EUILogicType.MainUI.ToString (),MainUI.Instance },
		{ EUILogicType.GMUI.ToString (),GMUI.Instance },
		{ EUILogicType.MessageBoxUI.ToString (),MessageBoxUI.Instance },
		{ EUILogicType.PopWordUI.ToString (),PopWordUI.Instance },
		{ EUILogicType.ChangeDayEffectUI.ToString (),ChangeDayEffectUI.Instance },
		{ EUILogicType.WaitLoadingUI.ToString (),WaitLoadingUI.Instance },
		{ EUILogicType.GameSetUI.ToString (),GameSetUI.Instance },
		{ EUILogicType.BattleUI.ToString (),BattleUI.Instance },
		{ EUILogicType.TeamUI.ToString (),TeamUI.Instance },
		{ EUILogicType.HeroListUI.ToString (),HeroListUI.Instance },
		{ EUILogicType.HeroInfoUI.ToString (),HeroInfoUI.Instance },
		{ EUILogicType.CardUI.ToString (),CardUI.Instance },
		{ EUILogicType.BossBoxOpenUI.ToString (),BossBoxOpenUI.Instance },
		{ EUILogicType.HeroTipUI.ToString (),HeroTipUI.Instance },
		{ EUILogicType.ShopUI.ToString (),ShopUI.Instance },
		{ EUILogicType.GetAdBuffUI.ToString (),GetAdBuffUI.Instance },
		{ EUILogicType.MonsterTipUI.ToString (),MonsterTipUI.Instance },
		{ EUILogicType.LoadGameUI.ToString (), LoadGameUI.Instance},
		{ EUILogicType.ChengJiuUI.ToString (), ChengJiuUI.Instance},
		{ EUILogicType.CardAttUI.ToString (), CardAttUI.Instance},
		{ EUILogicType.EmailUI.ToString (), EmailUI.Instance},
		{ EUILogicType.ShowCardUI.ToString (), ShowCardUI.Instance},
		{ EUILogicType.HeroUpUI.ToString (), HeroUpUI.Instance},
		{ EUILogicType.LanguageUI.ToString (),LanguageUI.Instance },
		{ EUILogicType.TeachUI.ToString (),TeachUI.Instance },
		{ EUILogicType.HeroTalentUI.ToString (),HeroTalentUI.Instance },
		{ EUILogicType.BossListUI.ToString (),BossListUI.Instance },
		{ EUILogicType.PlayUI.ToString (),PlayUI.Instance },
		{ EUILogicType.PackageUI.ToString (),PackageUI.Instance },
		{ EUILogicType.SelectHeroUI.ToString (),SelectHeroUI.Instance },
		{ EUILogicType.CardInfoUI.ToString (),CardInfoUI.Instance },
		{ EUILogicType.SelectCardUI.ToString (),SelectCardUI.Instance },
		{ EUILogicType.BuyUI.ToString (),BuyUI.Instance },
		{ EUILogicType.SelectSkillUI.ToString (),SelectSkillUI.Instance },
		{ EUILogicType.QiyueUI.ToString (),QiyueUI.Instance },
		{ EUILogicType.GetItemPopUI.ToString (),GetItemPopUI.Instance },
		{ EUILogicType.BattlePauseUI.ToString (),BattlePauseUI.Instance },
		{ EUILogicType.OpenBoxUI.ToString (),OpenBoxUI.Instance },
		{ EUILogicType.BuyKeyUI.ToString (),BuyKeyUI.Instance },
		{ EUILogicType.BattleResultUI.ToString (),BattleResultUI.Instance },
		{ EUILogicType.OpenGiftUI.ToString (),OpenGiftUI.Instance },
		{ EUILogicType.FuhuoUI.ToString (),FuhuoUI.Instance },
		{ EUILogicType.ActivityUI.ToString (),ActivityUI.Instance },
		{ EUILogicType.DuihuanUI.ToString (),DuihuanUI.Instance },
		{ EUILogicType.TujianUI.ToString (),TujianUI.Instance },
		{ EUILogicType.HeroCardInfoUI.ToString (),HeroCardInfoUI.Instance },
		{ EUILogicType.InfoTipUI.ToString (),InfoTipUI.Instance },
		{ EUILogicType.HeroTrainUI.ToString (),HeroTrainUI.Instance },
		{ EUILogicType.ShilaimuListUI.ToString (),ShilaimuListUI.Instance },
		{ EUILogicType.ShiLianUI.ToString (),ShiLianUI.Instance },
		{ EUILogicType.ShiLianHeroInfoUI.ToString (),ShiLianHeroInfoUI.Instance },

	};

}
