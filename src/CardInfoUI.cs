/*
 * Shows one card's details in a popup and offers unequip, dismantle and level-up actions on it.
 * Open records the card UID and an optional hero, then asks PanelManager for the panel. Awake
 * reads those fields to fetch the card, fills the labels and wires the buttons. Each action
 * changes GameData and the card, then refreshes whichever of PackageUI, HeroInfoUI or TeamUI shows
 * it. UpdateUse redraws the cost labels after each level-up, and close plays a shrink tween before
 * CloseUI.
 */
using UnityEngine;

public class CardInfoUI : UILogicBase
{
	private static CardInfoUI _instance;
    private int CardUID;
    private HeroData herodata;
    private CardData cdata;
    /// <summary>
    /// Gold cost per level of an equip card, indexed by Config.Quality (0 to 3) and multiplied by
    /// the current level in both the level-up handler and UpdateUse; for example quality 2 at level
    /// 3 costs 800 * 3 = 2400 gold.
    /// </summary>
    private int[] usegold = new int[4] {500,500,800,1000};
	/// <summary>
	/// Created on first access; the same object serves every opening of the panel, so CardUID,
	/// herodata and cdata keep their values until the next Open or Awake overwrites them.
	/// </summary>
	public static CardInfoUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CardInfoUI();
            }
            return _instance;
		}
    }

    /// <summary>
    /// Awake reads CardUID and herodata, so both are stored before the panel is created. A null
    /// hero makes the unequip button work on GameData.TeamEquipCardUIDs instead of a hero's slots.
    /// </summary>
    public void Open(int uid,HeroData hdata = null)
    {
        CardUID = uid;
        herodata = hdata;
        PanelManager.Instance.CreatePanel(EUILogicType.CardInfoUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        
        // Clicking the background behind the popup closes it.
        mono.AddClick(transform.Find("bg").gameObject, (GameObject o) => { close(null); });

        // When the hero's bshilian flag is set, the card is looked up in ShiLianData; otherwise it
        // comes from the GameData items.
        if (herodata != null&& herodata.bshilian)
        {
            cdata = Singleton<ShiLianData>.Instance.GetCardData(CardUID);
        }
        else
        {
            cdata = Singleton<GameData>.Instance.GetItemData(CardUID);
        }
        transform.Find("info/card/name").gameObject.GetComponent<UILabel>().text = cdata.Config.Name;
        UISprite little = transform.Find("info/card/Sprite").gameObject.GetComponent<UISprite>();

        UITools.SetCardDesc(transform.Find("info/att/Label").gameObject, cdata);

        little.spriteName = cdata.Config.Icon;
        UITools.SetCardName(transform.Find("info/card/name").gameObject, cdata.Config);
        UILabel lbtype = transform.Find("info/card/type").gameObject.GetComponent<UILabel>();
        // Only the equip, build and hero types set the type label; any other type leaves it
        // unchanged.
        if (cdata.Config.Type == (int)ECardType.Equip)
        {
            lbtype.text = Language.GetLanguage(Language.leixing) + ":" + Language.GetLanguage(Language.zhuangbeika);
        }
        else if (cdata.Config.Type == (int)ECardType.Build)
        {
            lbtype.text = Language.GetLanguage(Language.leixing) + ":" + Language.GetLanguage(Language.buweika);
        }
        else if (cdata.Config.Type == (int)ECardType.Hero)
        {
            lbtype.text = Language.GetLanguage(Language.leixing) + ":" + Language.GetLanguage(Language.duiwuka);
        }
        // Equip cards with subtype 2 or less use a 64x90 portrait sprite and the rest a 90x90
        // square. The level is shown out of the cap of 5.
        if (cdata.Config.Type == (int)ECardType.Equip)
        {
            if (cdata.Config.Subtype <=2)
            {
                little.width = 64;
                little.height = 90;
            }
            else
            {
                little.width = 90;
                little.height = 90;
            }
            
            transform.Find("info/card/up").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.dengji) + ":" + cdata.Level.ToString() + "/5";

            // Star children 1 to 3 under Grid are lit when Quality reaches their number, so
            // quality 2 lights stars 1 and 2 and quality 0 lights none.
            for (int i = 1; i <= 3; i++ )
            {
                if (cdata.Config.Quality >= i)
                {
                    transform.Find("info/card/Grid/"+i.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    transform.Find("info/card/Grid/" + i.ToString()).gameObject.SetActive(false);
                }
            }
            transform.Find("info/card/Grid").gameObject.SetActive(true);
            
            // Builds a comma-separated list of the professions that may use the card, skipping
            // entries of 0 or less. For example, limits {0,2,3} give the prefix, then name 2, a
            // comma and name 3. If no entry is kept, the label is blanked rather than showing the
            // prefix alone.
            string txt1 = Language.GetLanguage(Language.zhiye)+"：";
            bool btxt1 = false;
            for (int i = 0; i < cdata.Config.Professionlimit.Count; i++)
            {
                if (cdata.Config.Professionlimit[i] > 0)
                {
                    if (btxt1)
                    {
                        txt1 += ",";
                    }
                    txt1 += Language.GetLanguage(Language.profession[cdata.Config.Professionlimit[i]]);
                    btxt1 = true;
                }
            }
            if(!btxt1)
            {
                txt1 = "";
            }
            transform.Find("info/card/limit").gameObject.GetComponent<UILabel>().text = txt1;
        }
        else
        {
            // Non-equip cards have no stars, level or profession limits, and always use the square
            // sprite size.
            transform.Find("info/card/Grid").gameObject.SetActive(false);
            transform.Find("info/card/up").gameObject.GetComponent<UILabel>().text = "";
            little.width = 90;
            little.height = 90;
            transform.Find("info/card/limit").gameObject.GetComponent<UILabel>().text = "";
        }
        UITools.SetCardBg(transform.Find("info/card").gameObject, cdata.Config);
		// Trial cards hide the whole button grid, so none of the click handlers below are wired
		// for them.
		if (herodata != null&& herodata.bshilian)
		{
            transform.Find("info/btnGrid").gameObject.SetActive(false);
		}
		else
		{
			// An equipped card offers unequip; an unequipped one offers dismantle instead.
			if (!cdata.bEquip)
			{
				transform.Find ("info/btnGrid/off").gameObject.SetActive (false);
				transform.Find ("info/btnGrid/fenjie").gameObject.SetActive (true);
			}
			else
			{
				transform.Find ("info/btnGrid/off").gameObject.SetActive (true);
				transform.Find ("info/btnGrid/fenjie").gameObject.SetActive (false);       
			}
					        
			if (cdata.Config.Type == (int)ECardType.Equip)
			{
				transform.Find ("info/btnGrid/up").gameObject.SetActive (true);
			} 
			else
			{
				// Only equip cards can be levelled. For all other cards the up button is hidden
				// and both remaining buttons move to the grid origin, where they can share a place
				// because only one of them is active.
				transform.Find ("info/btnGrid/up").gameObject.SetActive (false);
				transform.Find ("info/btnGrid/off").localPosition = Vector3.zero;
				transform.Find ("info/btnGrid/fenjie").localPosition = Vector3.zero;
			}

			// With a hero, searches its five slots for this UID and acts on the first match: it
			// clears the slot, refreshes HeroInfoUI and closes. TeamUI's hero display is refreshed
			// only for slots 0 to 2 and subtype 2 or less. If no slot matches, nothing happens.
			// Without a hero, the team's five slots are searched instead, and the card is marked
			// unequipped and the panel closed even when no slot matched.
			mono.AddClick (transform.Find ("info/btnGrid/off").gameObject, (GameObject o) => {
				if (herodata != null)
				{
					for (int i = 0; i < 5; i++) {
						if (herodata.EquipCardUID[i] == CardUID)
						{
							herodata.EquipCardUID[i] = 0;
                            HeroInfoUI.Instance.UpdateEquipCard ();
                            cdata.bEquip = false;
                            close(null);
                            if (i < 3 && cdata.Config.Subtype <= 2)
                            {
                                TeamUI.Instance.UpdateHeroShow(herodata.ID);
                            }
							return;
						}
					
					}
				} else
				{
					for (int i = 0; i < 5; i++) {
						if (Singleton<GameData>.Instance.TeamEquipCardUIDs[i] == CardUID)
						{
							Singleton<GameData>.Instance.TeamEquipCardUIDs[i] = 0;
							break;
						}
					}
                    cdata.bEquip = false;
                    close(null);
					TeamUI.Instance.UpdateEquipCard();
				}
				
				} );
			// Gives item 2000, the same item that level-ups consume: 5 per quality point for equip
			// cards (quality 3 gives 15) and a flat 15 otherwise. Then removes one of this card by
			// UID and rebuilds the package list before closing.
			mono.AddClick (transform.Find ("info/btnGrid/fenjie").gameObject, (GameObject o) => {
                int fjjingshi = 0;
                if (cdata.Config.Type == (int)ECardType.Equip)
                {
                    fjjingshi = 5 * cdata.Config.Quality;
                }
                else
                {
                    fjjingshi = 15;
                }
                Singleton<GameData>.Instance.AddItem(2000, fjjingshi);
                Singleton<GameData>.Instance.RemoveItemByUID(CardUID, 1);

                PackageUI.Instance.InitPackageItem();
				close(null);
                PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinglianshi) + "+" + fjjingshi.ToString(), Color.green);

			} );
			// Level 5 is the cap. The cost grows with the current level: an equip card of quality
			// 2 at level 3 needs 5*2*3 = 30 of item 2000 and 2400 gold, while other cards need 15
			// items and 1000 gold per level. The item count is checked before gold, so only the
			// first shortfall is reported.
			mono.AddClick (transform.Find ("info/btnGrid/up").gameObject, (GameObject o) => {
				if(cdata.Level == 5)
				{
                    PopWordUI.Instance.Pop(Language.GetLanguage(Language.yidazuigaodengji), Color.red);
				}
				else
				{
                    int costitem = 0;
                    int gold = 0;
                    if (cdata.Config.Type == (int)ECardType.Equip)
                    {
                        costitem = 5 * cdata.Config.Quality * cdata.Level;
                        gold = usegold[cdata.Config.Quality] * cdata.Level;
                    }
                    else
                    {
                        costitem = 15 * cdata.Level;
                        gold = 1000 * cdata.Level;
                    }
                    
                    if (Singleton<GameData>.Instance.GetItemNum(2000) < costitem)
                    {
                        PopWordUI.Instance.Pop(Language.GetLanguage(Language.jingshibuzu), Color.red);
                    }
                    else if (Singleton<GameData>.Instance.GetGold() < gold)
					{
                        PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinbibuzu), Color.red);
					}
					else
                    {
                        // Nothing is charged until both checks pass. The level is then raised, and
                        // the level label, costs and description are redrawn from the new level.
                        Singleton<GameData>.Instance.UseGold(gold);
                        Singleton<GameData>.Instance.ChangeItemNum(2000, costitem);
                        cdata.Level++;
                        
						transform.Find("info/card/up").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.dengji) + ":" + cdata.Level.ToString() + "/5";
						UpdateUse();
                        UITools.SetCardDesc(transform.Find("info/att/Label").gameObject, cdata);
						// An unequipped card is shown in the package list. An equipped one is
						// shown in the hero view when a hero was passed, and in the team view
						// otherwise.
						if(!cdata.bEquip)
						{
							PackageUI.Instance.InitPackageItem();
						}
						else
						{
							if(herodata != null)
							{
								HeroInfoUI.Instance.UpdateEquipCard();
							}
							else
							{
								TeamUI.Instance.UpdateEquipCard();
							}
						}
						string effectstr1 = "StarExplosionGreen_effectpkg";
						// The effect resource loads through a callback, which places a copy under
						// the card and destroys it after 5 seconds.
						Singleton<ResourceManager>.Instance.CreateResource(effectstr1, (int resid, object p) => {
							GameObject prefab = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(effectstr1) as GameObject);
							prefab.transform.parent = transform.Find ("info/card");
							prefab.transform.localScale = new Vector3(200f,200f,200f);
							prefab.transform.localPosition = Vector3.one;
							UnityEngine.Object.Destroy(prefab,5f);
						});

						AudioTools.PlaySound("ui_levelup2_soundpkg", 1f, 1f);

					}
				}
			} );
			// Fills the cost labels for the first display. This happens only outside trial mode,
			// because those labels sit under the hidden button grid.
			UpdateUse();
		}
    }
    
    /// <summary>
    /// Uses the same cost formulas as the level-up handler, so the two must change together. At
    /// level 5 or above it hides the cost display. Otherwise it writes the gold cost, turned red
    /// when gold is short, the item cost as cost/owned, and the dismantle yield.
    /// </summary>
    private void UpdateUse()
    {
        if (cdata.Level >= 5)
        {
            transform.Find("info/btnGrid/up/use").gameObject.SetActive(false);
        }
        else
        {
            int costitem = 0;
            int gold = 0;
            int fjjingshi = 0;
            if (cdata.Config.Type == (int)ECardType.Equip)
            {
                costitem = 5 * cdata.Config.Quality * cdata.Level;
                gold = usegold[cdata.Config.Quality] * cdata.Level;
                fjjingshi = 5 * cdata.Config.Quality;
            }
            else
            {
                costitem = 15 * cdata.Level;
                gold = 1000 * cdata.Level;
                fjjingshi = 15;
            }
            int jingshi = Singleton<GameData>.Instance.GetItemNum(2000);
            // Inline colour tags: the cost turns red when the owned count of item 2000 is lower,
            // and the tag after it sets the rest to white. For example, a cost of 30 with 12 owned
            // shows a red 30, then a white /12.
            string sjingshi = "[ffffff]";
            if (costitem > jingshi)
            {
                sjingshi = "[ff0000]";
            }
            UILabel lb2 = transform.Find("info/btnGrid/up/use/gold").gameObject.GetComponent<UILabel>();
            lb2.text = gold.ToString();
            if (Singleton<GameData>.Instance.GetGold() < gold)
            {
                lb2.color = Color.red;
            }
            transform.Find("info/btnGrid/up/use/item").gameObject.GetComponent<UILabel>().text = sjingshi + costitem.ToString() + "[ffffff]/" + jingshi.ToString();
            transform.Find("info/btnGrid/fenjie/num").gameObject.GetComponent<UILabel>().text = fjjingshi.ToString();
        }
    }

	/// <summary>
	/// Shrinks info from full size to zero. After 0.2 seconds the timer disposes of itself and
	/// calls CloseUI, so the tween is seen before the panel goes.
	/// </summary>
	private void close(GameObject go = null)
	{
        TweenScale tween = transform.Find("info").gameObject.GetComponent<TweenScale>();
        tween.from = Vector3.one;
        tween.to = Vector3.zero;
        tween.ResetToBeginning();
        tween.PlayForward();
        Singleton<TimerManager>.Instance.Schedule(0.2f, 
            (Timer timer) => {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                CloseUI();
        }, true);
	}
}
