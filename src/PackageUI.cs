/*
 * Builds the inventory panel: pooled card tiles for unequipped cards, three box slots with box and
 * key counts, and a one-tap breakdown that turns low-quality equipment into a refining item. Awake
 * hides the tile prototype, sorts the shared card list, fills tiles and box labels, then wires the
 * clicks. Show repeats the two refreshes when the panel already exists. All card and item state
 * lives in GameData.Instance, and each tile's name holds its card UID so the click handler can
 * find the card again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PackageUI : UILogicBase
{

	// cache card obj
	List<GameObject> objpool = new List<GameObject>();

	private static PackageUI _instance = null;
	/// <summary>
	/// Lazily creates the single logic instance on first access; the panel itself is only built
	/// later, when Open asks PanelManager for it.
	/// </summary>
	public static PackageUI Instance
	{
		get
		{
			if(_instance==null)
			{
				_instance = new PackageUI();
			}
			return _instance;
		}
	}

	public void Open()
	{
		PanelManager.Instance.CreatePanel(EUILogicType.PackageUI);
	}

	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake(uibase);
		// Starts the pool empty so that every pooled tile is one cloned in InitPackageItem from
		// this panel's prototype.
		objpool.Clear();

		// The prototype stays hidden so it never shows as a card itself; clones are made from it
		// on demand.
		transform.Find("info/carditem").gameObject.SetActive(false);
		// sort card
		GameData.Instance.SortCard();
		InitPackageItem();

		updateBoxAndKey();
		InitBoxClick();
		transform.Find("tipinfo").gameObject.SetActive(false);
		// Two passes use the same filter: the first only sums the reward for the confirm text, and
		// the second removes the cards once the player confirms. Each unequipped Equip card with
		// Quality below 3 gives Quality*5, so cards of quality 1 and 2 give 5+10=15.
		mono.AddClick(transform.Find("info/fenjie").gameObject, (o) =>{
			// 一件分解
			int glass = 0;
			for(int i=0;i<GameData.Instance.CardList.Count;i++){
				CardData card = GameData.Instance.CardList[i];
				if(!card.bEquip && card.Config.Type == (int)ECardType.Equip && card.Config.Quality<3){
					glass += card.Config.Quality*5;
				}
			}
			string str = string.Format( Language.GetLanguage(Language.yijianfenjie), glass.ToString());
			MessageBoxUI.Instance.OpenMassageConfim(str, (b) =>{
				if(b){
					for(int i=0;i<GameData.Instance.CardList.Count;i++){
						CardData card = GameData.Instance.CardList[i];
						if(!card.bEquip && card.Config.Type == (int)ECardType.Equip && card.Config.Quality<3){
							GameData.Instance.CardList.RemoveAt(i);
							// Stepping back after RemoveAt keeps i on the element that shifted
							// into this slot, so two matching cards in a row are both removed.
							i--;
						}
					}
					// Credits item 2000 with the total summed before the dialog opened.
					GameData.Instance.AddItem(2000,glass);
					InitPackageItem();
					// Tiles are rebuilt first, then the scroll view is reset because the list has
					// just shrunk.
					transform.Find("info/ScrollView").gameObject.GetComponent<UIScrollView>().ResetPosition();
					PopWordUI.Instance.Pop( Language.GetLanguage(Language.jinglianshi) +"+"+ glass.ToString(), Color.green);
				}
			});
		});
		// The tip panel is visible only while the button is held down, and it hides on release.
		mono.AddPress(transform.Find("info/tip").gameObject, (o,b) =>{
			// tip
			if(b)
				transform.Find("tipinfo").gameObject.SetActive(true);
			else
				transform.Find("tipinfo").gameObject.SetActive(false);
		});
		transform.Find("tipinfo/1/3").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(10020);
		transform.Find("info/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(10053);
	}

	// 刷新包裹
	public void InitPackageItem()
	{
		// Returns quietly when no panel is bound yet.
		if(mono==null)
			return;
		// 克隆物件
		int unequipNum = 0;
		// Counts every unequipped card. That is at least the number of tiles shown below, so the
		// pool is never short.
		for(int i=0;i<GameData.Instance.CardList.Count;i++){
			if(!GameData.Instance.CardList[i].bEquip){
				unequipNum ++;
			}
		}
		// 生成
		if(objpool.Count<unequipNum){
			// 物件原型
			GameObject go = transform.Find("info/carditem").gameObject;
			Transform parent = transform.Find("info/ScrollView/info");
			// Grows the pool until it matches the count. The pool never shrinks, so tiles left
			// over from a larger list stay hidden by the loop that follows.
			while(unequipNum - objpool.Count>0){
				GameObject newgo = UnityEngine.Object.Instantiate(go);
				newgo.transform.parent = parent;
				newgo.transform.localScale = Vector3.one;
				newgo.SetActive(false);
				objpool.Add(newgo);
			}
		}
		for(int i=0;i<objpool.Count;i++){
			objpool[i].SetActive(false);
		}
		int index = 0;
		for(int i=0;i<GameData.Instance.CardList.Count;i++){
			CardData card = GameData.Instance.CardList[i];
			// Only unequipped cards whose Type is Equip or above get a tile, and index walks the
			// pool in card-list order.
			if(card.Config.Type<(int)ECardType.Equip || card.bEquip)
				continue;
			GameObject mygo = objpool[index];
			// The tile's name carries the UID, which cardItemClick parses back.
			mygo.name = card.UID.ToString();
			UISprite icon = mygo.transform.Find("Sprite").gameObject.GetComponent<UISprite>();
			icon.spriteName = card.Config.Icon;
			mygo.SetActive(true);
			index++;
			mono.AddClick(mygo, cardItemClick);
			UITools.SetCardBg(mygo, card.Config);
			// 质量
			if(card.Config.Type==(int)ECardType.Equip){
				mygo.transform.Find("Grid").gameObject.SetActive(true);
				// Star pip j stays visible while Quality >= j, so Quality 2 shows pips 1 and 2 and
				// hides pip 3.
				for(int j=1;j<=3;j++){
					if(card.Config.Quality>=j){
						mygo.transform.Find("Grid/"+j).gameObject.SetActive(true);
					}else{
						mygo.transform.Find("Grid/"+j).gameObject.SetActive(false);
					}
				}
				mygo.transform.Find("Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
				// lv
				mygo.transform.Find("up").gameObject.GetComponent<UILabel>().text = "Lv."+card.Level;

                // Subtypes below 3 get a narrow 64x90 icon, and the others get a square 90x90
                // icon.
                if (card.Config.Subtype < 3)
                {
                    icon.width = 64;
                    icon.height = 90;
                }
                else
                {
                    icon.width = 90;
                    icon.height = 90;
                }
			}else{
                // Non-equipment cards get a square icon, no stars and a blank level label.
                icon.width = 90;
                icon.height = 90;
				mygo.transform.Find("Grid").gameObject.SetActive(false);
				mygo.transform.Find("up").gameObject.GetComponent<UILabel>().text = "";
			}
		}
		// The grid is re-laid out after tile visibility has changed.
		transform.Find("info/ScrollView/info").GetComponent<UIGrid>().repositionNow = true;
	}

	public void updateBoxAndKey()
	{
		if(mono==null)
			return;
		// Slot i (1..3) pairs box item 999+i with key item 1002+i. For example, slot 2 reads items
		// 1001 and 1002.
		for(int i=1;i<=3;i++){
			int boxNum = GameData.Instance.GetItemNum(999+i);
			transform.Find("info/box/"+i+"/num1").gameObject.GetComponent<UILabel>().text =  Language.GetLanguage(Language.boxnamenum[i-1])+":"+boxNum;

			int keyNum = GameData.Instance.GetItemNum(1002+i);
			transform.Find("info/box/"+i+"/num2").gameObject.GetComponent<UILabel>().text = keyNum.ToString();

			// A slot is openable only with at least one box and one key. Its sprite then becomes
			// "box"+i+i, such as "box22"; otherwise it is "box2".
			if(keyNum>0 && boxNum>0){
				transform.Find("info/box/"+i+"/open").gameObject.SetActive(true);
				transform.Find("info/box/"+i+"/box").gameObject.GetComponent<UISprite>().spriteName = "box" + i + i;
			}else{
				transform.Find("info/box/"+i+"/open").gameObject.SetActive(false);
				transform.Find("info/box/"+i+"/box").gameObject.GetComponent<UISprite>().spriteName = "box" + i;
			}
		}
	}
	// 点击盒子
	private void InitBoxClick()
	{
		for(int i=1;i<=3;i++){
			// Every slot gets the same handlers, which recover the slot number from the parent
			// object's name.
			mono.AddClick(transform.Find("info/box/"+i+"/box").gameObject, openBox);
			mono.AddClick(transform.Find("info/box/"+i+"/Button").gameObject, buyKey);
		}
	}

	private void openBox(GameObject go)
	{
		// The parent is named "1".."3". Counts are checked again here because the click is wired
		// whether or not the slot can open.
		int id = Convert.ToInt32(go.transform.parent.name);
		int boxNum = GameData.Instance.GetItemNum(999+id);
		int keyNum = GameData.Instance.GetItemNum(1002+id);
		if(boxNum>0 && keyNum>0){
			OpenBoxUI.Instance.Open(999+id);
		}
	}
	private void buyKey(GameObject go)
	{
		int id = Convert.ToInt32(go.transform.parent.name);
		// Opens the key purchase dialog for item 1002+id.
		BuyKeyUI.Instance.Open(1002+id);
	} 

	private void cardItemClick(GameObject go)
	{
		// The tile name was set to the card UID in InitPackageItem.
		int UID = Convert.ToInt32(go.name);
		CardInfoUI.Instance.Open(UID);
	}

	public override void Show()
	{
		// Without a panel, Open creates one and Awake does the build. Otherwise the panel is
		// re-shown and refreshed, because cards and counts may have changed while it was hidden.
		if(gameObject==null)
		{
			Open();
			return;
		}
		gameObject.SetActive(true);
		InitPackageItem();
		updateBoxAndKey();
	}
	public override void Hide()
	{
		if(gameObject==null)
			return;
		gameObject.SetActive(false);
	}
}
