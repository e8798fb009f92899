/*
 * Lists every card the player owns in a scroll grid, sorted by quality and then by count, and
 * hides a one-time diamond reward behind rapid clicks on a label. Awake sorts GameData.CardList,
 * clones the hidden item template once per card, fills each clone's name, count, quality sprites
 * and icon from the item config, then asks the grid to reposition. A second button opens
 * CardAttUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CardUI : UILogicBase {
    private static CardUI _instance;
    /// <summary>
    /// Number of consecutive clicks on the info label that each came within 0.5 s of the one
    /// before.
    /// </summary>
    private int clickindex; 
    /// <summary>
    /// Time of the last click on the info label, used to measure the gap to the next one.
    /// </summary>
    private float clicktime;
    private int tipindex;
	public static CardUI Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new CardUI();
			}
			return _instance;
		}
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.CardUI);
	}

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);
        mono.AddClick(transform.Find("B/info/Sprite1/Button").gameObject, (obj) => { CardAttUI.Instance.Open(); });

		GameObject temp = transform.Find ("info/item").gameObject;
        Transform Grid = transform.Find("info/ScrollView/Grid");
        List<CardData> cardlist = Singleton<GameData>.Instance.CardList;
        // List.Sort reorders the shared GameData list itself, so the new order is also seen by
        // other readers of CardList.
        cardlist.Sort(sortList);
        for (int i = 0; i < cardlist.Count; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(temp);
            item.transform.parent = Grid;
            item.transform.localScale = Vector3.one;
            ItemConfig tempconfig = Singleton<DataManager>.Instance.GetItemConfig(cardlist[i].ID);
            item.transform.Find("name").gameObject.GetComponent<UILabel>().text = tempconfig.Name;
            item.transform.Find("num").gameObject.GetComponent<UILabel>().text = "x" + cardlist[i].GetNum().ToString();
            // Quality 0 maps to the sprites "q1" and "qq1", quality 1 to "q2" and "qq2", and so
            // on.
            item.transform.Find("Texture/quality").gameObject.GetComponent<UISprite>().spriteName = "q" + (tempconfig.Quality + 1).ToString();
            item.transform.Find("Texture/Sprite").gameObject.GetComponent<UISprite>().spriteName = "qq" + (tempconfig.Quality + 1).ToString();
            UITexture texture = item.transform.Find("Texture").gameObject.GetComponent<UITexture>();
            mono.SetUITexture(texture, tempconfig.Icon);
			}
			// The grid is repositioned once, after all clones are added. The template is then
			// hidden because it stays in the scene.
			Grid.GetComponent<UIGrid> ().repositionNow = true;
			temp.SetActive (false);
		clickindex = 0;
		// A click less than 0.5 s after the previous one raises the counter, and a slower click
		// resets it to 0. When the counter reaches 6 and the PlayerPrefs flag is not yet set, the
		// code pays 200 diamonds, sets the flag so the reward never repeats, animates the
		// collection and saves.
		mono.AddClick(transform.Find("info/Label").gameObject, (GameObject obj)=>{
            if(Time.time - clicktime < 0.5f)
            {
                clickindex++;
                if(clickindex >= 6 && PlayerPrefs.GetInt("cardcaidan") != 1)
                {
                    clickindex = 0;
                    PlayerPrefs.SetInt("cardcaidan",1);
                    Vector3 end = Vector3.zero;
                    // The animation target is the diamond button of LoginUI, or of MainUI when
                    // LoginUI is closed; if both are closed it stays at the world origin.
                    if(LoginUI.Instance.transform != null)
                    {
                        end = LoginUI.Instance.transform.Find("TR/Panel/Button").position;
                    }
                    else if(MainUI.Instance.transform != null)
                    {
                        end = MainUI.Instance.transform.Find("TR/Panel/Button").position;
                    }
                    Vector3 start = transform.Find("info/Label").position;
                    UICurrencyCollect.Instance.BoombToCollectCurrency(200, start, end);
                    Singleton<GameData>.Instance.AddDiamond(200);
                    Singleton<GameData>.Instance.Save();
                }
            }
            else
            {
                clickindex = 0;
            }
            clicktime = Time.time;

        });
    }

    private void Close(GameObject obj)
    {
        CloseUI();
    }

    /// <summary>
    /// Comparison for List.Sort that puts higher quality first and, within the same quality, higher
    /// count first. Equal quality and count return 0, and List.Sort does not keep the order of such
    /// ties.
    /// </summary>
    private int sortList(CardData a, CardData b)
    {
        ItemConfig tempconfiga = Singleton<DataManager>.Instance.GetItemConfig(a.ID);
        ItemConfig tempconfigb = Singleton<DataManager>.Instance.GetItemConfig(b.ID);
        if (tempconfiga.Quality < tempconfigb.Quality)
        {
            return 1;
        }
        else if (tempconfiga.Quality > tempconfigb.Quality)
        {
            return -1;
        }
        else
        {
            if(a.GetNum() < b.GetNum())
            {
                return 1;
            }
            else if(a.GetNum() > b.GetNum())
            {
                return -1;
            }
            return 0;
        }
    }
}
