/*
 * Runs the box-opening screen: it rolls and grants a box's rewards as the panel wakes, then
 * reveals them one card per tap. Open stores the box id and mode flags, which Awake reads to pick
 * the box sprite and to call OpenItem. OpenItem charges the cost, fills rewardList from the table
 * for that box or for a diamond purchase, and adds every reward to GameData before anything is
 * shown. BoxClick then walks the shared boxState, itemnum and itemlist fields through reveal,
 * layout and close. GetHeroID and GetCard draw random hero and card ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenBoxUI : UILogicBase
{
    private static OpenBoxUI _instance;

    /// <summary>
    /// Reveal state read by BoxClick: 0 means the box is still shut, 1 means ready to reveal the
    /// next card, 2 means a card is animating and taps are ignored, and 5 means all cards are shown
    /// and the next tap closes the panel.
    /// </summary>
    private int boxState = 1;

    /// <summary>
    /// Box id, read by Awake for the sprite and by OpenItem to pick the reward table (1000, 1001 or
    /// 1002) and the items to remove.
    /// </summary>
    private int boxid;

    /// <summary>
    /// Card objects made so far, in reveal order; BoxClick uses its count to slide the earlier
    /// cards right when a new one appears.
    /// </summary>
    private List<GameObject> itemlist = new List<GameObject>();

    /// <summary>
    /// True when the box comes from the movie path, so OpenItem sets a cooldown instead of removing
    /// items.
    /// </summary>
    private bool bMoviemodel = false;

    /// <summary>
    /// True when the box is bought with diamonds; this overrides boxid when OpenItem chooses the
    /// reward table.
    /// </summary>
    private bool bzuanshi = false;

    /// <summary>
    /// Index in rewardList of the next reward to reveal, which also serves as the count already
    /// shown.
    /// </summary>
    private int itemnum;

    /// <summary>
    /// Rewards rolled by OpenItem for the current opening; each entry is granted once in OpenItem
    /// and shown once by BoxClick.
    /// </summary>
    private List<RewardItem> rewardList = new List<RewardItem>();

    /// <summary>
    /// Lazily created single instance; Open and every callback work on this one object, so its
    /// fields carry over between openings and Awake resets them.
    /// </summary>
    public static OpenBoxUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OpenBoxUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Stores the box id and flags before creating the panel, because Awake reads them to choose
    /// the sprite and the rewards.
    /// </summary>
    public void Open(int id, bool bmovie = false, bool _bzuanshi = false)
    {
        boxid = id;
        bMoviemodel = bmovie;
        bzuanshi = _bzuanshi;
        PanelManager.Instance.CreatePanel(EUILogicType.OpenBoxUI);
    }

    /// <summary>
    /// Sets the closed-box look, wires taps on the background to BoxClick, and resets the reveal
    /// state. It then calls OpenItem, so the rewards are rolled, granted and saved as soon as the
    /// panel opens, before the player taps.
    /// </summary>
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        // The closed sprite name repeats the box offset twice: boxid 1001 gives "box22", while the
        // opened sprite in BoxClick uses "box2open".
        transform.Find("info/box/boxsprite").gameObject.GetComponent<UISprite>().spriteName = "box" + (boxid - 999) + (boxid - 999);
        transform.Find("info/box/effect").gameObject.SetActive(false);
        transform.Find("info/num").gameObject.SetActive(false);
        transform.Find("info/item").gameObject.SetActive(false);
        transform.Find("info/hero").gameObject.SetActive(false);
        transform.Find("info/tipLabel").gameObject.SetActive(true);
        mono.AddClick(transform.Find("bg").gameObject, BoxClick);
        boxState = 0;
        itemlist.Clear();
        OpenItem();
    }

    /// <summary>
    /// Tap handler driving the reveal state machine. Taps while boxState is 2 match no branch, so a
    /// new card can only come out after the 0.5 second timer puts the state back to 1.
    /// </summary>
    private void BoxClick(GameObject go)
    {
        if (boxState == 0)
        {
            // Switches to the open box, shows the remaining-count label (the full reward count,
            // since itemnum is 0), and starts the box bounce.
            boxState = 1;
            itemnum = 0;
            transform.Find("info/tipLabel").gameObject.SetActive(false);
            transform.Find("info/num").gameObject.SetActive(true);
            transform.Find("info/box/boxsprite").gameObject.GetComponent<UISprite>().spriteName = "box" + (boxid - 999).ToString() + "open";
            transform.Find("info/box/effect").gameObject.SetActive(true);
            transform.Find("info/num/Label").gameObject.GetComponent<UILabel>().text = (rewardList.Count - itemnum).ToString() ?? "";
            BoxEffect();
            // Calls itself with the state already set to 1, so the first tap both opens the box
            // and reveals the first card at once.
            BoxClick(null);
        }
        else if (boxState == 1)
        {
            // Reached on the first tap after the last card was revealed: it lays out the grid and
            // moves to state 5, so the following tap closes.
            if (itemnum == rewardList.Count)
            {
                transform.Find("info/itemparent/Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
                boxState = 5;
                // Shrinks the grid to fit more than four cards, for example 6 cards scale from 1
                // to 0.75. Counts above 8 keep whatever target the tween already had.
                if (rewardList.Count > 4)
                {
                    TweenScale gridTween = transform.Find("info/itemparent/Grid").gameObject.GetComponent<TweenScale>();
                    gridTween.from = Vector3.one;
                    if (rewardList.Count == 5)
                    {
                        gridTween.to = new Vector3(0.85f, 0.85f, 0.85f);
                    }
                    else if (rewardList.Count == 6)
                    {
                        gridTween.to = new Vector3(0.75f, 0.75f, 0.75f);
                    }
                    else if (rewardList.Count == 7)
                    {
                        gridTween.to = new Vector3(0.65f, 0.65f, 0.65f);
                    }
                    else if (rewardList.Count == 8)
                    {
                        gridTween.to = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    gridTween.ResetToBeginning();
                    gridTween.PlayForward();
                }
                return;
            }
            // Reveals the reward at itemnum: it bounces the box, makes a card, fills it in by
            // type, animates it and advances itemnum.
            BoxEffect();
            boxState = 2;
            GameObject card = null;
            // Heroes (type 1) clone the hidden hero template; items and diamonds (types 2 and 3)
            // both clone the item template.
            if (rewardList[itemnum].type == 1)
            {
                card = Object.Instantiate(transform.Find("info/hero").gameObject);
            }
            else
            {
                card = Object.Instantiate(transform.Find("info/item").gameObject);
            }
            card.SetActive(true);
            card.transform.parent = transform.Find("info/itemparent/Grid");
            card.transform.localScale = Vector3.one;
            // The new card becomes the first child, and the older cards shift right by 175 each.
            // With two cards already shown, posX starts at 350, so card 0 moves from 175 to 350
            // and card 1 from 0 to 175, leaving x 0 for the new card.
            card.transform.SetAsFirstSibling();
            int posX = itemlist.Count * 175;
            for (int i = 0; i < itemlist.Count; i++)
            {
                TweenPosition moveTween = itemlist[i].GetComponent<TweenPosition>();
                moveTween.to = new Vector3(posX, 0f, 0f);
                moveTween.from = new Vector3(posX - 175f, 0f, 0f);
                moveTween.ResetToBeginning();
                moveTween.PlayForward();
                posX -= 175;
            }
            if (rewardList[itemnum].type == 1)
            {
                HeroConfig hconfig = Singleton<DataManager>.Instance.GetHeroData(rewardList[itemnum].id);
                string model = hconfig.Model;
                // The hero model loads asynchronously, and the callback attaches it to this card's
                // model node later. The name label and texture tween are set now, without waiting
                // for the load.
                Singleton<ResourceManager>.Instance.CreateResource(model, delegate
                {
                    GameObject heroModel = Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource(model) as GameObject);
                    heroModel.transform.parent = card.transform.Find("model");
                    heroModel.transform.localScale = Vector3.one;
                    heroModel.transform.localPosition = Vector3.zero;
                    heroModel.name = "hero";
                    // Raises the model's panel depth so the model draws above the card.
                    heroModel.GetComponent<UIPanel>().depth = 6000;
                    heroModel.GetComponent<Animator>().enabled = true;
                    Singleton<GameData>.Instance.GetHeroData(hconfig.Id).InitHeroShow(heroModel.transform);
                });
                card.transform.Find("name").gameObject.GetComponent<UILabel>().text = hconfig.Name;
                TweenScale textureTween = card.transform.Find("Texture").gameObject.GetComponent<TweenScale>();
                textureTween.ResetToBeginning();
                textureTween.PlayForward();
            }
            else if (rewardList[itemnum].type == 2)
            {
                ItemConfig itemConfig = Singleton<DataManager>.Instance.GetItemConfig(rewardList[itemnum].id);
                UISprite icon = card.transform.Find("icon/Sprite").gameObject.GetComponent<UISprite>();
                icon.spriteName = itemConfig.Icon;
                // Equipment cards show one quality pip per quality level in Grid/1 to Grid/3; for
                // example, Quality 2 turns on 1 and 2 and hides 3.
                if (itemConfig.Type == (int)ECardType.Equip)
                {
                    card.transform.Find("Grid").gameObject.SetActive(true);
                    for (int j = 0; j < 3; j++)
                    {
                        if (j + 1 <= itemConfig.Quality)
                        {
                            card.transform.Find("Grid/" + (j + 1)).gameObject.SetActive(true);
                        }
                        else
                        {
                            card.transform.Find("Grid/" + (j + 1)).gameObject.SetActive(false);
                        }
                    }
                    card.transform.Find("Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
                }
                else
                {
                    card.transform.Find("Grid").gameObject.SetActive(false);
                }
                card.transform.Find("name").gameObject.GetComponent<UILabel>().text = itemConfig.Name;
                UITools.SetCardBg(card.transform.Find("bg").gameObject, itemConfig);
                // Since && binds tighter than ||, the glow shows for equipment of quality 3 or for
                // any item type above Equip.
                if (itemConfig.Type == (int)ECardType.Equip && itemConfig.Quality == 3 || itemConfig.Type > (int)ECardType.Equip)
                {
                    card.transform.Find("effect").gameObject.SetActive(true);
                }
                else
                {
                    card.transform.Find("effect").gameObject.SetActive(false);
                }
                // Icon size depends on the equipment subtype: subtype 2 gets a tall 90x127 icon
                // raised by 15, other subtypes below 3 get 64x90, and everything else gets 90x90.
                if (itemConfig.Type == (int)ECardType.Equip)
                {
                    if (itemConfig.Subtype < 3)
                    {
                        if (itemConfig.Subtype == 2)
                        {
                            icon.width = 90;
                            icon.height = 127;
                            card.transform.Find("icon/Sprite").localPosition = new Vector3(0f, 15f, 0f);
                        }
                        else
                        {
                            icon.width = 64;
                            icon.height = 90;
                        }
                    }
                    else
                    {
                        icon.width = 90;
                        icon.height = 90;
                    }
                }
                else
                {
                    icon.width = 90;
                    icon.height = 90;
                }
            }
            else if (rewardList[itemnum].type == 3)
            {
                // Diamond reward: it uses a fixed sprite and shows the amount as the name, for
                // example "x15".
                card.transform.Find("effect").gameObject.SetActive(false);
                UISprite icon = card.transform.Find("icon/Sprite").gameObject.GetComponent<UISprite>();
                icon.spriteName = "c98";
                icon.width = 90;
                icon.height = 90;
                card.transform.Find("name").gameObject.GetComponent<UILabel>().text = "x" + rewardList[itemnum].num;
            }
            // Every new card rises from y -210 to its slot at y 0.
            TweenPosition cardTween = card.GetComponent<TweenPosition>();
            cardTween.from = new Vector3(0f, -210f, 0f);
            cardTween.to = new Vector3(0f, 0f, 0f);
            cardTween.ResetToBeginning();
            cardTween.PlayForward();
            itemlist.Add(card);
            // Puts the state back to 1 after half a second. Until then the card stays in state 2
            // and taps are ignored; the timer disposes itself so it fires once.
            Singleton<TimerManager>.Instance.Schedule(0.5f, delegate(Timer timer)
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                boxState = 1;
            });
            itemnum++;
            transform.Find("info/num/Label").gameObject.GetComponent<UILabel>().text = (rewardList.Count - itemnum).ToString() ?? "";
            // After the last reveal, the box glow is turned off and the box is dimmed to about 78%
            // grey.
            if (itemnum == rewardList.Count)
            {
                transform.Find("info/box/effect").gameObject.SetActive(false);
                transform.Find("info/box/boxsprite").gameObject.GetComponent<UISprite>().color = new Color(0.78431374f, 0.78431374f, 0.78431374f);
            }
        }
        else if (boxState == 5)
        {
            PackageUI.Instance.updateBoxAndKey();
            PackageUI.Instance.InitPackageItem();
            TweenAlpha fadeTween = gameObject.GetComponent<TweenAlpha>();
            fadeTween.ResetToBeginning();
            fadeTween.PlayForward();
            Singleton<TimerManager>.Instance.Schedule(0.2f, delegate(Timer timer)
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                CloseUI();
            });
            // Disables the background collider so further taps cannot start a second close during
            // the fade.
            transform.Find("bg").GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Charges for the box, rolls its rewards into rewardList, grants all of them, and saves. The
    /// diamond flag takes priority over boxid; any other boxid gets no table rewards and only the
    /// possible bonus card.
    /// </summary>
    private void OpenItem()
    {
        if (!bzuanshi)
        {
            // Box opened from the inventory: it removes the items with ids boxid and boxid + 3.
            if (!bMoviemodel)
            {
                Singleton<GameData>.Instance.RemoveItemByID(boxid);
                Singleton<GameData>.Instance.RemoveItemByID(boxid + 3);
            }
            else
            {
                // Movie box: it sets the cooldown slot for 1001 or 1002 and refreshes the shop.
                // Other ids only refresh the shop.
                if (boxid == 1001)
                {
                    Singleton<GameData>.Instance.SetMovieBoxCDTime(1);
                }
                else if (boxid == 1002)
                {
                    Singleton<GameData>.Instance.SetMovieBoxCDTime(2);
                }
                BuyUI.Instance.UpdateMovieBox();
            }
        }
        else
        {
            // Diamond purchase costs a fixed 300 diamonds.
            Singleton<GameData>.Instance.UseDiamond(300);
        }
        rewardList.Clear();
        if (bzuanshi)
        {
            // Diamond table: with fewer than 7 heroes owned, a hero is always given along with 3
            // cards. Otherwise a hero comes with a roll below 70 while some hero is still missing,
            // and without a hero it is 6 cards.
            int randomPCT = BattleFuncion.GetRandomPCT();
            int count = Singleton<GameData>.Instance.HeroDataList.Count;
            int cardNum = 3;
            if (count < 7)
            {
                cardNum = 3;
                rewardList.Add(new RewardItem
                {
                    type = 1,
                    id = GetHeroID()
                });
            }
            else
            {
                // With all heroes but one owned and hero 8 not among them, count is pushed to 100
                // so the hero roll below cannot pass.
                if (count == GameData.AllHeroNum - 1 && !Singleton<GameData>.Instance.BHaveHero(8))
                {
                    count = 100;
                }
                if (randomPCT < 70 && count < GameData.AllHeroNum)
                {
                    cardNum = 3;
                    rewardList.Add(new RewardItem
                    {
                        type = 1,
                        id = GetHeroID()
                    });
                }
                else
                {
                    cardNum = 6;
                }
            }
            // Hero path: two cards drawn from the common pool, plus one drawn by GetCard(), which
            // is 20% rare.
            if (cardNum == 3)
            {
                rewardList.Add(new RewardItem
                {
                    type = 2,
                    id = GetCard(1)
                });
                rewardList.Add(new RewardItem
                {
                    type = 2,
                    id = GetCard()
                });
                rewardList.Add(new RewardItem
                {
                    type = 2,
                    id = GetCard(1)
                });
            }
            else
            {
                // Counts "good" cards (any non-card item, or a card of quality 3 or more) among
                // five random draws. After the check below, needRare is true exactly when fewer than
                // two were good.
                bool needRare = true;
                int goodNum = 0;
                for (int i = 0; i < 5; i++)
                {
                    RewardItem rewardItem = new RewardItem();
                    rewardItem.type = 2;
                    rewardItem.id = GetCard();
                    rewardList.Add(rewardItem);
                    ItemConfig itemConfig = Singleton<DataManager>.Instance.GetItemConfig(rewardItem.id);
                    if (itemConfig.Type != (int)ECardType.Equip || itemConfig.Quality >= 3)
                    {
                        goodNum++;
                        needRare = false;
                    }
                }
                if (goodNum < 2)
                {
                    needRare = true;
                }
                // When none of the five draws was good, the first draw is dropped and a guaranteed
                // rare-pool card is put at index 1. The list stays at 5 items, and needRare then
                // adds a second rare-pool card.
                if (goodNum == 0)
                {
                    rewardList.RemoveAt(0);
                    rewardList.Insert(1, new RewardItem
                    {
                        type = 2,
                        id = GetCard(2)
                    });
                    Debug.LogError("钻石 再保底");
                }
                // The sixth card is from the rare pool when fewer than two draws were good. For
                // example, 1 good draw gives 5 plus 1 rare, and 0 good gives 1 replaced plus 1
                // rare.
                if (needRare)
                {
                    rewardList.Add(new RewardItem
                    {
                        type = 2,
                        id = GetCard(2)
                    });
                }
                else
                {
                    rewardList.Add(new RewardItem
                    {
                        type = 2,
                        id = GetCard()
                    });
                }
            }
        }
        else if (boxid == 1000)
        {
            // Box 1000 gives two cards: one from GetCard() and one from the common pool.
            rewardList.Add(new RewardItem
            {
                type = 2,
                id = GetCard()
            });
            rewardList.Add(new RewardItem
            {
                type = 2,
                id = GetCard(1)
            });
        }
        else if (boxid == 1001)
        {
            // Box 1001 gives two draws, then a third card and 2 diamonds. needRare stays true only
            // if both draws were common equipment below quality 3.
            bool needRare = true;
            for (int j = 0; j < 2; j++)
            {
                RewardItem rewardItem2 = new RewardItem();
                rewardItem2.type = 2;
                rewardItem2.id = GetCard();
                rewardList.Add(rewardItem2);
                ItemConfig itemConfig = Singleton<DataManager>.Instance.GetItemConfig(rewardItem2.id);
                if (itemConfig.Type != (int)ECardType.Equip || itemConfig.Quality >= 3)
                {
                    needRare = false;
                }
            }
            if (needRare)
            {
                RewardItem rewardItem3 = new RewardItem();
                rewardItem3.type = 2;
                // The first time this pity case is hit, the preference key is 0, so item 87 is
                // given and the key is set to 10. Later pity draws use the rare pool.
                if (PlayerPrefs.GetInt("box1001_1") == 0)
                {
                    rewardItem3.id = 87;
                    PlayerPrefs.SetInt("box1001_1", 10);
                }
                else
                {
                    rewardItem3.id = GetCard(2);
                }
                rewardList.Add(rewardItem3);
            }
            else
            {
                RewardItem rewardItem4 = new RewardItem();
                rewardItem4.type = 2;
                rewardItem4.id = GetCard();
                rewardList.Add(rewardItem4);
            }
            // Diamond reward; num is read by the grant loop and the "x" label.
            RewardItem rewardItem5 = new RewardItem();
            rewardItem5.type = 3;
            rewardItem5.num = 2;
            rewardList.Add(rewardItem5);
        }
        else if (boxid == 1002)
        {
            // Box 1002 gives a hero plus 2 cards, or 5 cards, and then diamonds.
            int randomPCT = BattleFuncion.GetRandomPCT();
            int count = Singleton<GameData>.Instance.HeroDataList.Count;
            int cardNum = 2;
            // On the first gold box the roll is forced to 1, so the hero is given whenever fewer
            // than AllHeroNum - 3 heroes are owned.
            if (Singleton<GameData>.Instance.goldboxOpenTimes == 0)
            {
                randomPCT = 1;
                Singleton<GameData>.Instance.goldboxOpenTimes = 1;
            }
            // The hero chance is a roll below 15, or below 22 when GameData.bPay is false.
            int heroPCT = 15;
            if (!GameData.bPay)
            {
                heroPCT = 22;
            }
            if (count < GameData.AllHeroNum - 3 && randomPCT < heroPCT)
            {
                RewardItem rewardItem6 = new RewardItem();
                rewardItem6.type = 1;
                rewardItem6.id = GetHeroID();
                rewardList.Add(rewardItem6);
                cardNum = 2;
            }
            else
            {
                cardNum = 5;
            }
            if (cardNum == 2)
            {
                RewardItem rewardItem7 = new RewardItem();
                rewardItem7.type = 2;
                rewardItem7.id = GetCard(1);
                rewardList.Add(rewardItem7);
                rewardItem7 = new RewardItem();
                rewardItem7.type = 2;
                rewardItem7.id = GetCard();
                rewardList.Add(rewardItem7);
            }
            else
            {
                // Four draws, then a fifth card from the rare pool only if none of the four was
                // good, otherwise from GetCard().
                bool needRare = true;
                for (int k = 0; k < 4; k++)
                {
                    RewardItem rewardItem8 = new RewardItem();
                    rewardItem8.type = 2;
                    rewardItem8.id = GetCard();
                    rewardList.Add(rewardItem8);
                    ItemConfig itemConfig = Singleton<DataManager>.Instance.GetItemConfig(rewardItem8.id);
                    if (itemConfig.Type != (int)ECardType.Equip || itemConfig.Quality >= 3)
                    {
                        needRare = false;
                    }
                }
                if (needRare)
                {
                    RewardItem rewardItem9 = new RewardItem();
                    rewardItem9.type = 2;
                    rewardItem9.id = GetCard(2);
                    rewardList.Add(rewardItem9);
                }
                else
                {
                    RewardItem rewardItem10 = new RewardItem();
                    rewardItem10.type = 2;
                    rewardItem10.id = GetCard();
                    rewardList.Add(rewardItem10);
                }
            }
            // Diamond amount is 15, or 30 when GameData.bPay is false.
            RewardItem rewardItem11 = new RewardItem();
            rewardItem11.type = 3;
            rewardItem11.num = 15;
            if (!GameData.bPay)
            {
                rewardItem11.num = 30;
            }
            rewardList.Add(rewardItem11);
        }
        // Bonus card: if any team equipment slot holds an item whose ID is 99, one extra GetCard()
        // card is added. The break stops the search at the first match, so at most one is added.
        for (int l = 0; l < Singleton<GameData>.Instance.TeamEquipCardUIDs.Length; l++)
        {
            if (Singleton<GameData>.Instance.TeamEquipCardUIDs[l] > 0 && Singleton<GameData>.Instance.GetItemData(Singleton<GameData>.Instance.TeamEquipCardUIDs[l]).ID == 99)
            {
                RewardItem rewardItem12 = new RewardItem();
                rewardItem12.type = 2;
                rewardItem12.id = GetCard();
                rewardList.Add(rewardItem12);
                break;
            }
        }
        // Grants every reward by type: type 1 goes to the hero lists in GameData and TeamUI, type
        // 2 adds an item, and type 3 adds num diamonds. Entries of any other type are skipped.
        for (int m = 0; m < rewardList.Count; m++)
        {
            if (rewardList[m].type == 1)
            {
                Singleton<GameData>.Instance.AddHero(rewardList[m].id);
                TeamUI.Instance.AddHero(rewardList[m].id);
            }
            else if (rewardList[m].type == 2)
            {
                Singleton<GameData>.Instance.AddItem(rewardList[m].id);
            }
            else if (rewardList[m].type == 3)
            {
                Singleton<GameData>.Instance.AddDiamond(rewardList[m].num);
            }
        }
        // Counts the opening and saves, so the rewards persist even if the reveal is never
        // finished.
        Singleton<GameData>.Instance.AddOpenBox();
        Singleton<GameData>.Instance.Save();
    }

    /// <summary>
    /// Picks a random hero id from 1 to AllHeroNum that is not owned, never choosing 8. Owning 4 to
    /// 7 heroes can swap that pick for 12 or 13, or for 15 or 16. The candidate list must not be
    /// empty, since the pick indexes into it.
    /// </summary>
    private int GetHeroID()
    {
        List<int> list = new List<int>();
        for (int i = 1; i <= GameData.AllHeroNum; i++)
        {
            if (i != 8 && !Singleton<GameData>.Instance.BHaveHero(i))
            {
                list.Add(i);
            }
        }
        int heroId = list[BattleFuncion.GetRandom(0, list.Count - 1)];
        // With 4 to 7 heroes owned, there is a 40% roll to give 12 or 13 when neither is owned.
        // Otherwise, when neither 15 nor 16 is owned, the same roll gives one of those.
        if (Singleton<GameData>.Instance.HeroDataList.Count > 3 && Singleton<GameData>.Instance.HeroDataList.Count < 8)
        {
            if (!Singleton<GameData>.Instance.BHaveHero(12) && !Singleton<GameData>.Instance.BHaveHero(13))
            {
                if (BattleFuncion.GetRandomPCT() < 40)
                {
                    heroId = BattleFuncion.GetRandom(12, 13);
                }
            }
            else if (!Singleton<GameData>.Instance.BHaveHero(15) && !Singleton<GameData>.Instance.BHaveHero(16) && BattleFuncion.GetRandomPCT() < 40)
            {
                heroId = BattleFuncion.GetRandom(15, 16);
            }
        }
        return heroId;
    }

    /// <summary>
    /// Rare pool with a roll below 20, otherwise the common pool.
    /// </summary>
    private int GetCard()
    {
        if (BattleFuncion.GetRandomPCT() < 20)
        {
            return GetCard(2);
        }
        return GetCard(1);
    }

    /// <summary>
    /// Returns a random item id from a pool filtered from the item table. Type 1 means Type 3 items
    /// below quality 3. Any other value rolls the rare pool: below 70 gives Type 3 of quality 3, 70
    /// to 87 gives Type 4, and the rest gives Type 5.
    /// </summary>
    private int GetCard(int type)
    {
        ItemConfigTable itemTable = Singleton<DataManager>.Instance.GetItemTable();
        List<int> list = new List<int>();
        if (type == 1)
        {
            for (int i = 0; i < itemTable.Data.Count; i++)
            {
                if (itemTable.Data[i].Type == 3 && itemTable.Data[i].Quality < 3)
                {
                    list.Add(itemTable.Data[i].Id);
                }
            }
        }
        else
        {
            int randomPCT = BattleFuncion.GetRandomPCT();
            if (randomPCT < 70)
            {
                for (int j = 0; j < itemTable.Data.Count; j++)
                {
                    if (itemTable.Data[j].Type == 3 && itemTable.Data[j].Quality == 3)
                    {
                        list.Add(itemTable.Data[j].Id);
                    }
                }
            }
            else if (randomPCT < 88)
            {
                for (int k = 0; k < itemTable.Data.Count; k++)
                {
                    if (itemTable.Data[k].Type == 4)
                    {
                        list.Add(itemTable.Data[k].Id);
                    }
                }
            }
            else
            {
                for (int l = 0; l < itemTable.Data.Count; l++)
                {
                    if (itemTable.Data[l].Type == 5)
                    {
                        list.Add(itemTable.Data[l].Id);
                    }
                }
            }
        }
        // The filtered pool must hold at least one id, since the pick indexes into it.
        return list[BattleFuncion.GetRandom(0, list.Count - 1)];
    }

    /// <summary>
    /// Restarts the box hop from y -185 to -125; it runs on opening and on each reveal.
    /// </summary>
    private void BoxEffect()
    {
        TweenPosition boxTween = transform.Find("info/box").gameObject.GetComponent<TweenPosition>();
        boxTween.from = new Vector3(0f, -185f, 0f);
        boxTween.to = new Vector3(0f, -125f, 0f);
        boxTween.ResetToBeginning();
        boxTween.PlayForward();
    }
}
/// <summary>
/// One rolled reward: type 1 is a hero and type 2 an item, both using id, while type 3 is diamonds
/// using num.
/// </summary>
public class RewardItem
{
    public int type;

    public int id;

    /// <summary>
    /// Defaults to 1 and is only read for diamond rewards.
    /// </summary>
    public int num = 1;
}
