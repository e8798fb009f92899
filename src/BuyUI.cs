/*
 * Runs a shop panel that stacks up to seven offer blocks vertically and hides the ones that do not
 * apply. Awake wires every button, lays the blocks out through UpdtateBuyItem and fills in the
 * ad-box timers through UpdateMovieBox. Real-money offers go to Purchase.PurchaseManager with a
 * numeric product index. The public methods ending in Back grant rewards, save, and then refresh
 * the panel only if it still exists, that is, when mono is not null. Diamond-priced exchanges for
 * gold and bone are handled locally from parallel arrays, share a single one-second click
 * throttle, and end with a currency fly-to animation toward MainUI.
 */
using System;
using UnityEngine;

public class BuyUI : UILogicBase
{
    private static BuyUI _instance;
    public static BuyUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BuyUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.BuyUI);
    }

    /// <summary>
    /// All four arrays are indexed by the grid button names "1" to "3". Slot 0 is a placeholder, so
    /// a parsed name can be used directly as an index; BuyGemBack reads buygem with index + 1 for
    /// the same reason.
    /// </summary>
    int[] buygem = {0, 160, 330, 680 };
    int[] usegem = {0, 30 , 80, 200 };
    int[] goldnum = {0, 2700, 7300, 18500 };
    int[] bonenum = {0, 500, 1500, 5500 };

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("info/item1/Texture").gameObject, buyItem1);
        mono.AddClick(transform.Find("info/item2/1/Button").gameObject, Movie1Click);
        mono.AddClick(transform.Find("info/item2/2/Button").gameObject, Movie2Click);
        mono.AddClick(transform.Find("info/item3/1/Button").gameObject, BuyHeroBox);
        mono.AddClick(transform.Find("info/item4/Texture").gameObject, BuyHero);
        // These loops bind buttons named 1, 2 and 3, and the handlers parse those names with
        // Convert.ToInt32, which throws on a non-numeric name, so a grid child must not be
        // renamed.
        for (int i=1;i<=3;i++)
        {
            mono.AddClick(transform.Find("info/item5/Grid/" + i.ToString()).gameObject, BuyGem);
        }
        for (int i = 1; i <= 3; i++)
        {
            mono.AddClick(transform.Find("info/item6/Grid/" + i.ToString()).gameObject, BuyGold);
        }
        for (int i = 1; i <= 3; i++)
        {
            mono.AddClick(transform.Find("info/item7/Grid/" + i.ToString()).gameObject, Buybone);
        }
        UpdtateBuyItem();
        UpdateMovieBox();
        transform.Find("info/item2/tipinfo").gameObject.SetActive(false);
        transform.Find("info/item3/tipinfo").gameObject.SetActive(false);
        // Each tip panel starts hidden and stays visible only while its tip is held: the press
        // callback receives true on press and false on release.
        mono.AddPress(transform.Find("info/item2/tip").gameObject,(o,b)=> {
            if (b)
            {
                transform.Find("info/item2/tipinfo").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("info/item2/tipinfo").gameObject.SetActive(false);
            }
        });
        mono.AddPress(transform.Find("info/item3/tip").gameObject, (o, b) => {
            if (b)
            {
                transform.Find("info/item3/tipinfo").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("info/item3/tipinfo").gameObject.SetActive(false);
            }
        });
        // The store price strings and the restore-purchases button are set up only when
        // GameData.bPay is true; otherwise UpdtateBuyItem hides item5 and that button.
        if (GameData.bPay)
        {
            transform.Find("info/item5/Grid/1/Labels").gameObject.GetComponent<UILabel>().text = Purchase.PurchaseManager.GetInstance().PriceStr1;
            transform.Find("info/item5/Grid/2/Labels").gameObject.GetComponent<UILabel>().text = Purchase.PurchaseManager.GetInstance().PriceStr2;
            transform.Find("info/item5/Grid/3/Labels").gameObject.GetComponent<UILabel>().text = Purchase.PurchaseManager.GetInstance().PriceStr3;
            mono.AddClick(transform.Find("info/item7/Button").gameObject, o => { Purchase.PurchaseManager.GetInstance().RestorePurchases(); });
        }
        // The guild marker on item3 shows while the player owns fewer than two heroes, and
        // BuyHeroBox also hides it after a box purchase.
        if (Singleton<GameData>.Instance.HeroDataList.Count<2)
        {
            transform.Find("info/item3/guild").gameObject.SetActive(true);
            return;
        }
        transform.Find("info/item3/guild").gameObject.SetActive(false);
    }

    private void UpdtateBuyItem()
    {
        if (mono==null)
        {
            return;
        }

        // h is the running y position and steps down by the height of each block that is shown.
        // With item1 hidden, the hero not yet owned and bPay true, item2 through item7 land at
        // 537, 140, -256, -702, -1085 and -1468. When item1 is shown, item2 starts at 83 instead.
        int h = 537;
        // item1 is hidden once bBuyfirst is set, or whenever bPay is false.
        if (Singleton<GameData>.Instance.bBuyfirst||!GameData.bPay)
        {
            transform.Find("info/item1").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("info/item1").gameObject.SetActive(true);
            h = 83;
        }
        transform.Find("info/item2").localPosition = new Vector3(0, h, 0);
        h -= 397;

        transform.Find("info/item3").localPosition = new Vector3(0, h, 0);
        h -= 396;
        // item4 drops out of the stack, and its 446 units of height with it, once the hero has
        // been bought or is already owned; otherwise its text is filled from skill config 43.
        if (Singleton<GameData>.Instance.bBuyHero||Singleton<GameData>.Instance.BHaveHero(8))
        {
            transform.Find("info/item4").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("info/item4").gameObject.SetActive(true);
            transform.Find("info/item4").localPosition = new Vector3(0, h, 0);
            h -= 446;

            SkillConfig config = Singleton<DataManager>.Instance.GetSkillConfig(43);
            transform.Find("info/item4/teamskill/desc").gameObject.GetComponent<UILabel>().text = config.Name + ":\n" + config.Describe;
        }

        if (GameData.bPay)
        {
            transform.Find("info/item5").localPosition = new Vector3(0, h, 0);
            h -= 383;
        }
        else
        {
            transform.Find("info/item7/Button").gameObject.SetActive(false);
            transform.Find("info/item5").gameObject.SetActive(false);
        }
        transform.Find("info/item6").localPosition = new Vector3(0, h, 0);
        h -= 383;
        transform.Find("info/item7").localPosition = new Vector3(0, h, 0);
    }

    public void UpdateMovieBox()
    {
        // Returns early when the panel has not been built, so this method can be called while the
        // shop is closed.
        if (transform==null)
        {
            return;
        }
        // A cooldown of zero or less means the box is ready, so the ad icon shows and the
        // countdown hides; otherwise the remaining time is passed to the countdown label.
        if (Singleton<GameData>.Instance.GetMovieBoxCDTime(1) <= 0)
        {
            transform.Find("info/item2/1/Button/time").gameObject.SetActive(false);
            transform.Find("info/item2/1/Button/ad").gameObject.SetActive(true);
            transform.Find("info/item2/1").gameObject.GetComponent<UISprite>().spriteName = "box22";
        }
        else
        {
            transform.Find("info/item2/1").gameObject.GetComponent<UISprite>().spriteName = "box2";
            transform.Find("info/item2/1/Button/time").gameObject.SetActive(true);
            transform.Find("info/item2/1/Button/ad").gameObject.SetActive(false);
            transform.Find("info/item2/1/Button/time").gameObject.GetComponent<UILabelTimeUpDownCount>().SetTimeDown(Singleton<GameData>.Instance.GetMovieBoxCDTime(1));
        }
        if (Singleton<GameData>.Instance.GetMovieBoxCDTime(2) <= 0)
        {
            transform.Find("info/item2/2/Button/time").gameObject.SetActive(false);
            transform.Find("info/item2/2/Button/ad").gameObject.SetActive(true);
            transform.Find("info/item2/2").gameObject.GetComponent<UISprite>().spriteName = "box33" ;
        }
        else
        {
            transform.Find("info/item2/2").gameObject.GetComponent<UISprite>().spriteName = "box3";
            transform.Find("info/item2/2/Button/time").gameObject.SetActive(true);
            transform.Find("info/item2/2/Button/ad").gameObject.SetActive(false);
            transform.Find("info/item2/2/Button/time").gameObject.GetComponent<UILabelTimeUpDownCount>().SetTimeDown(Singleton<GameData>.Instance.GetMovieBoxCDTime(2));
        }
        transform.Find("info/item2/tipinfo/1/2").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(10019);
        transform.Find("info/item2/tipinfo/1/3").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(10020);
    }

    private void buyItem1(GameObject go)
    {
        // item1 requests product index 4, and the bBuyfirst flag that BuyfirstBack sets is what
        // hides item1 afterwards.
        Purchase.PurchaseManager.GetInstance().OnPurchase(4);
    }
    public void BuyfirstBack()
    {
        // The rewards and the flag are saved before the mono check so they persist even when the
        // panel is not open; only the sound, relayout and popup need the panel.
        Singleton<GameData>.Instance.AddItem(1002, 1);
        Singleton<GameData>.Instance.AddItem(1005, 1);
        Singleton<GameData>.Instance.AddDiamond(500);
        Singleton<GameData>.Instance.AddGold(5000);
        Singleton<GameData>.Instance.bBuyfirst = true;
        Singleton<GameData>.Instance.Save();
        if (mono == null)
        {
            return;
        }
        AudioTools.PlaySound("ui_dianji_soundpkg", 1.0f, 1.0f);
        UpdtateBuyItem();
        GetItemPopUI.Instance.OpenBuy1();
    }

    public void BuyHero8()
    {
        Purchase.PurchaseManager.GetInstance().OnPurchase(3);
    }
    public void BuyHero8Back()
    {
        // Returns when hero 8 is already owned, so a repeated call does not grant the hero a
        // second time.
        if (Singleton<GameData>.Instance.BHaveHero(8))
        {
            return;
        }
        Singleton<GameData>.Instance.AddHero(8);
        Singleton<GameData>.Instance.bBuyHero = true;
        Singleton<GameData>.Instance.Save();
        TeamUI.Instance.AddHero(8);

        if (mono == null)
        {
            return;
        }

        // Everything from here on needs the live panel: the message, a relayout that now drops
        // item4, closing HeroInfoUI, and the two confetti effects.
        HeroConfig config = Singleton<DataManager>.Instance.GetHeroData(8);
        PopWordUI.Instance.Pop(Language.GetLanguage(Language.huode) + " " + config.Name, Color.green);
        UpdtateBuyItem();

        HeroInfoUI.Instance.CloseUI();

        string str = "ConfettiBlastRainbow_effectpkg";
        // Once the resource has loaded, two copies are parented beside this panel at x -150 and x
        // 150, scaled by 200, and destroyed after 4 seconds.
        Singleton<ResourceManager>.Instance.CreateResource(str, (id, o) =>
        {
            GameObject gameObject = Singleton<ResourceManager>.Instance.GetResource(str) as GameObject;

            GameObject eff = GameObject.Instantiate(gameObject);
            eff.transform.parent = this.transform.parent;
            eff.transform.localScale = new Vector3(200, 200, 200);
            eff.transform.localPosition = new Vector3(-150, 100, 0);
            GameObject.Destroy(eff, 4);

            GameObject eff2 = GameObject.Instantiate(gameObject);
            eff2.transform.parent = this.transform.parent;
            eff2.transform.localScale = new Vector3(200, 200, 200);
            eff2.transform.localPosition = new Vector3(150, 100, 0);
            GameObject.Destroy(eff2, 4);
        }
        , null);
    }
    
    private void Movie1Click(GameObject go)
    {
        // The ad plays only when the cooldown is zero or less; its callback then opens box 1001
        // with the true flag, just as Movie2Click leads to 1002.
        if (Singleton<GameData>.Instance.GetMovieBoxCDTime(1) <= 0)
        {
            AdManager.instance.ShowAd(Movie1Back);
            return;
        }
        PopWordUI.Instance.Pop(Language.GetLanguage(Language.lengquezhong), Color.red);
    }
    private void Movie1Back()
    {
        OpenBoxUI.Instance.Open(1001, true);
    }
    private void Movie2Click(GameObject go)
    {
        if (Singleton<GameData>.Instance.GetMovieBoxCDTime(2) <= 0)
        {
            AdManager.instance.ShowAd(Movie2Back);
            return;
        }
        PopWordUI.Instance.Pop(Language.GetLanguage(Language.lengquezhong), Color.red);
    }
    private void Movie2Back()
    {
        OpenBoxUI.Instance.Open(1002, true);
    }

    private void BuyHeroBox(GameObject go)
    {
        // Requires at least 300 diamonds, and a balance of exactly 300 passes.
        if (Singleton<GameData>.Instance.GetDiamond()<300)
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.zhanshibuzu), Color.red);
            return;
        }
        OpenBoxUI.Instance.Open(1002, false, true);
        transform.Find("info/item3/guild").gameObject.SetActive(false);
    }
    private void BuyHero(GameObject go)
    {
        HeroInfoUI.Instance.Open(8);
    }
    private void BuyGem(GameObject go)
    {
        // Button "1" requests product 0, "2" requests product 1 and "3" requests product 2.
        // BuyGemBack takes this zero-based index, so index 0 adds buygem[1] = 160 diamonds and
        // flies 10 icons from Grid/1.
        int temp = Convert.ToInt32(go.name);
        Purchase.PurchaseManager.GetInstance().OnPurchase(temp - 1);
    }
    public void BuyGemBack(int index)
    {
        Singleton<GameData>.Instance.AddDiamond( buygem[(index + 1)]);
        Singleton<GameData>.Instance.Save();
        if (mono == null)
        {
            return;
        }
        UICurrencyCollect.Instance.prefab = UICurrencyCollect.Instance.transform.Find("diamond").gameObject;
        UICurrencyCollect.Instance.BoombToCollectCurrency(10 + index * 3, transform.Find("info/item5/Grid/" + (index + 1).ToString()).position, MainUI.Instance.transform.Find("TR/Panel/Button").position);
    }
    /// <summary>
    /// Shared by BuyGold and Buybone: any click within one second of the last successful exchange
    /// is ignored. A click refused for lack of diamonds does not restart the wait, because buytime
    /// is only set after that check.
    /// </summary>
    private float buytime = 0;
    private void BuyGold(GameObject go)
    {
        if (Time.time-buytime<1)
        {
            return;
        }
        int temp = Convert.ToInt32(go.name);
        // Button "2" costs usegem[2] = 80 diamonds and gives 7300 gold, with 10 + 2 * 3 = 16
        // flying icons; a balance equal to the cost passes.
        if (Singleton<GameData>.Instance.GetDiamond()<usegem[temp])
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.zhanshibuzu), Color.red);
            return;
        }
        buytime = Time.time;
        Singleton<GameData>.Instance.UseDiamond(usegem[temp]);
        Singleton<GameData>.Instance.AddGold(goldnum[temp]);
        UICurrencyCollect.Instance.prefab = UICurrencyCollect.Instance.transform.Find("gold").gameObject;
        UICurrencyCollect.Instance.BoombToCollectCurrency(10 + temp * 3, go.transform.position, MainUI.Instance.transform.Find("TR/Panel/Button1").position);
    }
    private void Buybone(GameObject go)
    {
        if (Time.time - buytime < 1)
        {
            return;
        }
        int temp = Convert.ToInt32(go.name);
        // Uses the same pricing as BuyGold but pays out from bonenum: button "3" costs 200
        // diamonds for 5500, animated with 19 icons toward Button2.
        if (Singleton<GameData>.Instance.GetDiamond() < usegem[temp])
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.zhanshibuzu), Color.red);
            return;
        }
        buytime = Time.time;
        Singleton<GameData>.Instance.UseDiamond(usegem[temp]);
        Singleton<GameData>.Instance.AddBone(bonenum[temp]);
        UICurrencyCollect.Instance.prefab = UICurrencyCollect.Instance.transform.Find("gutou").gameObject;
        UICurrencyCollect.Instance.BoombToCollectCurrency(10 + temp * 3, go.transform.position, MainUI.Instance.transform.Find("TR/Panel/Button2").position);
    }

    public override void Show()
    {
        // When there is no game object, Show builds the panel through Open instead of reactivating
        // it.
        if (gameObject==null)
        {
            Open();
            return;
        }
        gameObject.SetActive(true);
    }

    public override void Hide()
    {
        // Hide does nothing when there is no panel.
        if (gameObject == null)
            return;
        gameObject.SetActive(false);
    }

    private void Close(GameObject obj)
    {
        CloseUI();
    }
}
