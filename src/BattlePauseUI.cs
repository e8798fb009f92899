/*
 * Pauses the battle while open: Awake zeroes timeScale, lists the current battle skills from a
 * template item, and wires the resume and end buttons. Resume hands the time scale back to
 * Battlelogic. End asks for confirmation, then restores normal speed, shows the results and clears
 * the battle state.
 */
using System;
using UnityEngine;

public class BattlePauseUI : UILogicBase
{
	public static BattlePauseUI Instance
	{
		get
		{
			if (BattlePauseUI._instance == null)
			{
				BattlePauseUI._instance = new BattlePauseUI();
			}
			return BattlePauseUI._instance;
		}
	}

	public void Open()
	{
		PanelManager.Instance.CreatePanel(EUILogicType.BattlePauseUI);
	}

	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake(uibase);
		this.mono.AddClick(this.transform.Find("info/jixu").gameObject, new VoidDelegate(this.Close));
		// This freezes the battle; each closing path of this panel resets the time scale, but a
		// declined end confirmation leaves it paused.
		Time.timeScale = 0f;
		this.mono.AddClick(this.transform.Find("info/jieshu").gameObject, new VoidDelegate(this.End));
		this.initSelectSkill();
		this.transform.Find("info/desc").gameObject.GetComponent<UILabel>().text = "";
	}

	private void initSelectSkill()
	{
		// The template comes from a scene-wide search and is cloned once per skill, then hidden so
		// only the clones show. An empty list leaves just the hidden template.
		GameObject itemGO = GameObject.Find("info/item");
		Transform grid = this.transform.Find("info/ScrollView/Grid");
		for (int i = 0; i < Singleton<BattleSkillManager>.Instance.BattleSkillList.Count; i++)
		{
			GameObject newItem = UnityEngine.Object.Instantiate<GameObject>(itemGO);
			newItem.transform.parent = grid;
			newItem.transform.localScale = Vector3.one;
			newItem.transform.Find("name").gameObject.GetComponent<UILabel>().text = Singleton<BattleSkillManager>.Instance.BattleSkillList[i].battleSkillConfig.Name;
			newItem.transform.Find("lv").gameObject.GetComponent<UILabel>().text = "Lv " + Singleton<BattleSkillManager>.Instance.BattleSkillList[i].Level;
			// The clone's name holds its list index, which skillclick parses back to look up the
			// skill and its level.
			newItem.name = i.ToString();
			this.mono.AddClick(newItem, new VoidDelegate(this.skillclick));
		}
		itemGO.SetActive(false);
	}

	private void skillclick(GameObject go)
	{
		int index = Convert.ToInt32(go.name);
		this.transform.Find("info/desc").gameObject.GetComponent<UILabel>().text = UITools.GetBattleSkillDesc(Singleton<BattleSkillManager>.Instance.BattleSkillList[index].battleSkillConfig, Singleton<BattleSkillManager>.Instance.BattleSkillList[index].Level);
	}

	private void End(GameObject go)
	{
		MessageBoxUI.Instance.OpenMassageConfim(Language.GetLanguage(Language.jieshu), delegate(bool b)
		{
			if (b)
			{
				// Speed must return to 1 here because opening the panel set it to 0.
				Time.timeScale = 1f;
				BattleResultUI.Instance.Open();
				Singleton<Battlelogic>.Instance.ChangeState(EBattleState.EBattleState_null);
				this.CloseUI();
			}
		});
	}

	private void Close(GameObject go = null)
	{
		// Speed is restored through Battlelogic rather than being set to 1 directly.
		Singleton<Battlelogic>.Instance.SetTimeScale();
		this.CloseUI();
	}

	private static BattlePauseUI _instance;
}
