/*
 * Lists the cards that may fill one equipment slot and equips the one tapped. Open stores the
 * target hero (null for team slots) and slot index before creating the panel, and Awake filters
 * the card list with them. Hero slots below 3 take equipment that passes the subtype and
 * profession checks, other hero slots take Build cards, and team slots take Hero-type cards. Cards
 * already equipped, or sharing an ID with a filled slot, are skipped. itemClick writes the UID
 * into the slot, refreshes the owning view, marks the card equipped and closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectCardUI : UILogicBase
{
	private static SelectCardUI _instance = null;
	public static SelectCardUI Instance
	{
		get
		{
			if(_instance==null)
			{
				_instance = new SelectCardUI();
			}
			return _instance;
		}
	}

	private HeroData heroData = null;
	private int equipIndex;
	/// <summary>
	/// Both fields must be set before CreatePanel, because Awake reads them to filter the list.
	/// </summary>
	public void Open(HeroData hdata,int index)
	{
		heroData = hdata;
		equipIndex = index;
		PanelManager.Instance.CreatePanel(EUILogicType.SelectCardUI);
	}
	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake(uibase);
		// Tapping the backdrop closes the panel without equipping anything.
		mono.AddClick(transform.Find("bg").gameObject, (o)=>{
			close();
		});
		// sort card
		GameData.Instance.SortCard();

		GameObject go = transform.Find("info/carditem").gameObject;
		Transform grid = transform.Find("info/ScrollView/Grid");
		// The prototype is active while cloning so clones start visible, and it is hidden again
		// after the loop.
		go.SetActive(true);
		// 已装备
		List<int> idlists = new List<int>();
		// 类型
		List<int> typelists = new List<int>();
		// The hero path collects the IDs and subtypes of its five slots. The team path collects
		// only IDs, so the subtype check applies only to heroes.
		if(heroData!=null){
			// 判断点击的是英雄栏
			for(int j=0;j<5;j++){
				// 已装备
				if(heroData.EquipCardUID[j]>0){
					CardData card = GameData.Instance.GetItemData(heroData.EquipCardUID[j]);
					idlists.Add(card.ID);
					typelists.Add (card.Config.Subtype);
				}
			}
		// 判断点击的是主界面栏
		}else{
			for(int k=0;k<5;k++){
				// 已装备
				if(GameData.Instance.TeamEquipCardUIDs[k]>0){
					CardData card =  GameData.Instance.GetItemData(GameData.Instance.TeamEquipCardUIDs[k]);
					idlists.Add(card.ID);
				}
			}
		}
		bool haveCard = false;
		for(int i=0;i<GameData.Instance.CardList.Count;i++){
			if(GameData.Instance.CardList[i].bEquip)
				continue;
			// The check compares card IDs, not UIDs, so other copies of an equipped card are left
			// out too.
			if(idlists.Contains(GameData.Instance.CardList[i].ID))
				continue;
			CardData card = GameData.Instance.CardList[i];
			if(heroData!=null){
				// 英雄装备栏选择道具必须是装备类型的道具
				if(equipIndex<3){
					// 不是装备道具
					if(card.Config.Type!=(int)ECardType.Equip)
						continue;
					// 已装备类型就不显示了
					if(typelists.Contains (card.Config.Subtype))
						continue;
					// 职业判断
					bool bMatch = false;
					bool bLimit = false;
					// bLimit means the card lists a positive profession limit, and bMatch means the hero's
					// Type matches an entry. A card whose limits are all 0 or below is open to
					// every hero.
					for(int j=0;j<card.Config.Professionlimit.Count;j++){
						if(card.Config.Professionlimit[j] > 0){
							bLimit = true;
						}
						// 对比职业类型，不符合不显示
						if(heroData.heroConfig.Type == card.Config.Professionlimit[j]){
							bMatch = true;
							break;
						}
					}
					// 有限制道具且为符合职业则不显示
					if(bLimit && !bMatch)
						continue;
				}else{
					// 不是圣器
					if(card.Config.Type!=(int)ECardType.Build)
						continue;
				}
				// 队伍装备栏选择道具必须是圣器
			}else{
				// 不是圣器
				if(card.Config.Type!=(int)ECardType.Hero)
					continue;
			}
			GameObject imgo = UnityEngine.GameObject.Instantiate(go);
			imgo.transform.parent = grid;
			imgo.transform.localScale = Vector3.one;
			UISprite icon = imgo.transform.Find("Sprite").gameObject.GetComponent<UISprite>();
			icon.spriteName = card.Config.Icon;
			if(card.Config.Type==(int)ECardType.Equip){
				imgo.transform.Find("up").gameObject.GetComponent<UILabel>().text = "Lv."+card.Level;
				imgo.transform.Find("Grid").gameObject.SetActive(true);
				for(int j=1;j<=3;j++){
					if(card.Config.Quality>=j){
						imgo.transform.Find("Grid/"+j).gameObject.SetActive(true);
					}else{
						imgo.transform.Find("Grid/"+j).gameObject.SetActive(false);
					}
				}
				// Subtypes up to 2 get the narrow 64x90 icon, matching the inventory tiles.
				if(card.Config.Subtype<=2){
					icon.width = 64;
					icon.height = 90;
				}else{
					icon.width = 90;
					icon.height = 90;
				}
			}else{
				imgo.transform.Find("up").gameObject.GetComponent<UILabel>().text = "";
				imgo.transform.Find("Grid").gameObject.SetActive(false);
				icon.width = 90;
				icon.height = 90;
			}
			mono.AddClick(imgo, itemClick);
			// The tile's name holds the UID for itemClick.
			imgo.name = card.UID.ToString();
			haveCard = true;

			// 边框
			UITools.SetCardBg(imgo, card.Config);
			UITools.SetCardName(imgo.transform.Find("name").gameObject, card.Config);
			UITools.SetCardDesc(imgo.transform.Find("desc").gameObject, card);
		}
		grid.gameObject.GetComponent<UIGrid>().repositionNow = true;
		go.SetActive(false);
		// The empty-list tip is hidden only when at least one tile was made.
		if(haveCard){
			transform.Find("info/tipLabel").gameObject.SetActive(false);
		}
	}

	private void itemClick(GameObject go)
	{
		int UID = Convert.ToInt32(go.name);
		try{
			// 英雄装备栏
			if(heroData!=null){
				// equipIndex is the slot chosen in Open. The hero's slot list is written directly.
				heroData.EquipCardUID[equipIndex] = UID;
				HeroInfoUI.Instance.UpdateEquipCard();
				// 需要修改英雄外观
				CardData card = GameData.Instance.GetItemData(UID);
				// Equipment of subtype 2 or lower changes the hero's look, so the team view
				// redraws that hero.
				if(card.Config.Type==(int)ECardType.Equip && card.Config.Subtype<=2){
					TeamUI.Instance.UpdateHeroShow(heroData.ID);
				}
			}else{
				GameData.Instance.TeamEquipCardUIDs[equipIndex] = UID;
				TeamUI.Instance.UpdateEquipCard();
			}
		}catch(Exception e){
			// Errors are only logged; the card is still marked equipped and the panel still
			// closes.
			Debug.LogError(e);
		}
		GameData.Instance.GetItemData(UID).bEquip = true;
		close();
		AudioTools.PlaySound("ui_dianji_soundpkg",1.0F,1.0F);
	}

    private void close(GameObject go = null)
    {
        var tw = transform.Find("info").gameObject.GetComponent<TweenScale>();
        tw.from = Vector3.one;
        tw.to = Vector3.zero;
        tw.ResetToBeginning();
        tw.PlayForward();
        // The panel shrinks first and closes after 0.2 s. The timer disposes itself, so CloseUI
        // runs once.
        TimerManager.Instance.Schedule(0.2f, (Timer timer) =>
        {
            TimerManager.Instance.Dispose(timer.onTimerTick);
            CloseUI();
        }, true);
    }
}
