/*
 * Offers four randomly chosen items: the first is granted after an ad, the others cost diamonds.
 * Awake filters the item table and draws four distinct entries. It records each entry's id, count
 * and price by slot in parallel arrays and builds one card per slot from a template. The purchase
 * handlers read those arrays by slot index, grant the item through GameData and switch the card to
 * its owned look. Close plays a shrink tween, saves and calls Battlelogic.EventBack, and the panel
 * closes after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopUI : UILogicBase {

    private static ShopUI _instance;
    public static ShopUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShopUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 打开窗口方式
    /// </summary>
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.ShopUI);
    }


    /// <summary>
    /// Parallel per-slot arrays, indexed 0 to 3 in the same order as the card names.
    /// </summary>
    private int[] iID = new int[4];
    private int[] iNum = new int[4];
    private int[] iPrice = new int[4];

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);

        ItemConfigTable table = Singleton<DataManager>.Instance.GetItemTable();

        List<ItemConfig> items = new List<ItemConfig>();

        for (int i = 0; i < table.Data.Count; i++)
        {
            // Kept are every item with Type above 3, and Type 3 items with Quality above 3, or
            // Quality 3 with an odd Id. For example, Type 3, Quality 3, Id 12 is dropped and Id 13
            // is kept.
            if (table.Data[i].Type < 3) continue;
            if (table.Data[i].Type == 3 && table.Data[i].Quality <= 2) continue;
            if (table.Data[i].Type == 3 && table.Data[i].Quality == 3 && table.Data[i].Id % 2 == 0) continue;
            items.Add(table.Data[i]);
        }

        GameObject itemPrefab = transform.Find("info/item").gameObject;

        itemPrefab.SetActive(true);

        Transform grid = transform.Find("info/Grid");

        for (int i = 0; i < 4; i++)
        {
            // Each pick is removed from the pool, so the four offers are distinct; the filtered
            // pool needs at least four entries.
            ItemConfig citem = items[BattleFuncion.GetRandom(0, items.Count - 1)];
            items.Remove(citem);

            iID[i] = citem.Id;
            iNum[i] = 1;
            // Every slot records a price of 30, but only slots 1 to 3 show or charge it.
            iPrice[i] = 30;

            GameObject item = GameObject.Instantiate(itemPrefab);
            item.transform.parent = grid;
            item.transform.localScale = Vector3.one;
            // Card names are the slot index, which itemClick parses back from the button's
            // grandparent.
            item.name = i.ToString();

            item.transform.Find("card/Label").gameObject.GetComponent<UILabel>().text = citem.Name;
            UISprite icon = item.transform.Find("card/Sprite").gameObject.GetComponent<UISprite>();
            UITools.SetCardDesc2(item.transform.Find("desc").gameObject, citem);
            icon.spriteName = citem.Icon;
            UITools.SetCardBg(item.transform.Find("card").gameObject, citem);
            // Type 3 cards show the star and size the icon 64x90 for Subtype 2 or lower, 90x90
            // otherwise.
            if (citem.Type == 3)
            {
                item.transform.Find("star").gameObject.SetActive(true);
                if (citem.Subtype <= 2)
                {
                    icon.width = 64;
                    icon.height = 90;
                }
                else
                {
                    icon.width = 90;
                    icon.height = 90;
                }
            }
            else
            {
                item.transform.Find("star").gameObject.SetActive(false);
            }

            // Slot 0 shows the ad button under Sprite1; slots 1 to 3 show the priced button under
            // Sprite2.
            if (i == 0)
            {
                item.transform.Find("Sprite1").gameObject.SetActive(true);
                item.transform.Find("Sprite2").gameObject.SetActive(false);
                mono.AddClick(item.transform.Find("Sprite1/Button").gameObject, movieClick);
            }
            else
            {
                item.transform.Find("Sprite1").gameObject.SetActive(false);
                item.transform.Find("Sprite2").gameObject.SetActive(true);
                mono.AddClick(item.transform.Find("Sprite2/Button").gameObject, itemClick);

                item.transform.Find("Sprite2/Button/Label").gameObject.GetComponent<UILabel>().text = iPrice[i].ToString();
            }


        }

        itemPrefab.SetActive(false);

        grid.gameObject.GetComponent<UIGrid>().repositionNow = true;

        transform.Find("info/diamond/Label").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.GetDiamond().ToString() + "";

    }

    private void movieClick(GameObject go)
    {
        // ADBack is passed as the callback, so the item is granted there and not on the click
        // itself.
        AdManager.instance.ShowAd(ADBack);
    }

    private void ADBack()
    {
        // Only slot 0 carries an ad button, so the slot is fixed at 0. The card switches to its
        // owned look before the item is added and announced.
        int n = 0;

        transform.Find("info/Grid/" + n.ToString() + "/Sprite1").gameObject.SetActive(false);
        transform.Find("info/Grid/" + n.ToString() + "/Sprite2").gameObject.SetActive(false);
        transform.Find("info/Grid/" + n.ToString() + "/card").gameObject.SetActive(false);
        transform.Find("info/Grid/" + n.ToString() + "/haveLabel").gameObject.SetActive(true);
        transform.Find("info/Grid/" + n.ToString() + "/desc").gameObject.SetActive(false);
        transform.Find("info/Grid/" + n.ToString() + "/star").gameObject.SetActive(false);

        Singleton<GameData>.Instance.AddItem(iID[n], 1);
        string str = Language.GetLanguage(Language.huode) + ":" + Singleton<DataManager>.Instance.GetItemConfig(iID[n]).Name;
        PopWordUI.Instance.Pop(str, Color.green);
    }

    private void itemClick(GameObject go)
    {
        int n = System.Convert.ToInt32(go.transform.parent.parent.name);
        // Too few diamonds, such as 25 against a price of 30, pops the zhanshibuzu message and
        // changes nothing.
        if (Singleton<GameData>.Instance.GetDiamond() < iPrice[n])
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.zhanshibuzu), Color.red);
            return;
        }
        // The item is added before the diamonds are taken. The label is refreshed after UseDiamond
        // so it shows the new balance.
        Singleton<GameData>.Instance.AddItem(iID[n], 1);
        transform.Find("info/Grid/" + n.ToString() + "/Sprite1").gameObject.SetActive(false);
        transform.Find("info/Grid/" + n.ToString() + "/Sprite2").gameObject.SetActive(false);
        transform.Find("info/Grid/" + n.ToString() + "/card").gameObject.SetActive(false);
        transform.Find("info/Grid/" + n.ToString() + "/haveLabel").gameObject.SetActive(true);
        Singleton<GameData>.Instance.UseDiamond(iPrice[n]);
        transform.Find("info/Grid/" + n.ToString() + "/desc").gameObject.SetActive(false);
        transform.Find("info/Grid/" + n.ToString() + "/star").gameObject.SetActive(false);
        transform.Find("info/diamond/Label").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.GetDiamond().ToString() + "";
        string str = Language.GetLanguage(Language.huode) + ":" + Singleton<DataManager>.Instance.GetItemConfig(iID[n]).Name;
        PopWordUI.Instance.Pop(str, Color.green);
    }

    private void Close(GameObject go = null)
    {
        // The tween shrinks info from full size to zero. A timer that disposes its own tick
        // handler closes the panel 0.2 seconds later.
        TweenScale tr = transform.Find("info").gameObject.GetComponent<TweenScale>();
        tr.from = Vector3.one;
        tr.to = Vector3.zero;
        tr.ResetToBeginning();
        tr.PlayForward();

        Singleton<TimerManager>.Instance.Schedule(0.2f, delegate (Timer timer)
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            CloseUI();
        }, true);
        // Saving and EventBack run at once, before the delayed CloseUI.
        Singleton<GameData>.Instance.Save();
        Singleton<Battlelogic>.Instance.EventBack();
    }
}
