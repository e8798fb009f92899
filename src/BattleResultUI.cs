/*
 * Builds the end-of-battle result panel and applies its rewards in one pass when the panel wakes.
 * Awake first raises the battle's gold and gutou totals from equipped cards. It then picks a
 * layout by scene config Id: 400 for the shilian layer result, 200 for the kongjian boss result,
 * and any other Id for stage results, with 300 as a variant inside that branch. Each layout
 * credits GameData, saves, and shows the jixu button after a delay; clicking it runs BattleEnd,
 * which returns control to MainUI. Only the stage layout binds the movie button, through which
 * ShowMovie and ADBack pay the gold and gutou a second time.
 */
using UnityEngine;

public class BattleResultUI : UILogicBase
{
    private static BattleResultUI _instance;
    /// <summary>
    /// Created lazily on first access and never cleared in this class, so Open, Awake and the click
    /// handlers all act on the same object.
    /// </summary>
    public static BattleResultUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BattleResultUI();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Only requests the panel from PanelManager; all reading of Battlelogic results and all
    /// crediting happen in Awake, not here.
    /// </summary>
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.BattleResultUI);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        // Each equipped card with ID 94 adds 30% of the current battle gold, and each with ID 95
        // adds 30% of the gutou. This runs before any layout reads these totals, so the counters,
        // the stage credit and the ad double all see the raised sums. The int cast truncates: 100
        // gold becomes 130, while 5 gold gains only 1. Each card reads the already raised total,
        // so two ID 94 cards take 100 to 130 and then to 169.
        for (int i = 0; i < Singleton<GameData>.Instance.TeamEquipCardUIDs.Length; i++)
        {
            if (Singleton<GameData>.Instance.TeamEquipCardUIDs[i] > 0)
            {
                CardData data = Singleton<GameData>.Instance.GetItemData(Singleton<GameData>.Instance.TeamEquipCardUIDs[i]);
                if (data.ID == 94)
                {
                    int goldnum = Singleton<Battlelogic>.Instance.GetGoldNum();
                    goldnum = (int)(goldnum * 0.3f);
                    Singleton<Battlelogic>.Instance.AddGoldNum(goldnum);
                }
                else if (data.ID == 95)
                {
                    int gutounum = Singleton<Battlelogic>.Instance.GetGutouNum();
                    gutounum = (int)(gutounum * 0.3f);
                    Singleton<Battlelogic>.Instance.AddGutouNum(gutounum);
                }
            }
        }
        // Defaults for every layout; each branch below then switches on only the parts it needs.
        transform.Find("info/item/Sprite").gameObject.SetActive(true);
        transform.Find("info/movie/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(10082);
        transform.Find("info/item/gutou").gameObject.SetActive(false);
        SceneConfig config = Singleton<DataManager>.Instance.GetSceneConfig(Singleton<Battlelogic>.Instance.mapID);
        transform.Find("info/title").gameObject.GetComponent<UILabel>().text = config.Name;
        transform.Find("info/shilian").gameObject.SetActive(false);
        // Id 400 layout: the stage widgets are hidden, leaving the shilian block, an orange title
        // and an optional reward item.
        if (config.Id == 400)
        {
            transform.Find("info/shilian").gameObject.SetActive(true);
            transform.Find("info/movie").gameObject.SetActive(false);
            transform.Find("info/bar").gameObject.SetActive(false);
            transform.Find("info/jinduLabel").gameObject.SetActive(false);
            transform.Find("info/jilu").gameObject.SetActive(false);
            transform.Find("info/m1").gameObject.SetActive(false);
            transform.Find("info/m2").gameObject.SetActive(false);
            transform.Find("info/title").gameObject.GetComponent<UILabel>().color = new UnityEngine.Color(255f / 255f, 160f / 255f, 0f);
            UILabel shilianTips = transform.Find("info/shilian/Label").gameObject.GetComponent<UILabel>();
            // The layer shown is the one just fought, because it is read before a success raises
            // Layer.
            transform.Find("info/shilian/layer").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.cengshu) + ":" + Singleton<ShiLianData>.Instance.Layer.ToString();
            if (Singleton<Battlelogic>.Instance.bSuccess)
            {
                shilianTips.text = Language.GetLanguage(Language.shengli);
                shilianTips.color = new UnityEngine.Color(1f, 0, 0);
                // On success Layer is advanced and ShiLianData.Init is called after the change. A
                // fixed 2000 bone is credited and shown on the info/item template itself with its
                // gutou icon, instead of on a clone in the grid.
                Singleton<ShiLianData>.Instance.Layer += 1;
                Singleton<ShiLianData>.Instance.Init();
                Singleton<GameData>.Instance.AddBone(2000);
                transform.Find("info/item").gameObject.SetActive(true);
                transform.Find("info/item/gutou").gameObject.SetActive(true);
                transform.Find("info/item/diamond").gameObject.SetActive(false);
                transform.Find("info/item/Sprite").gameObject.SetActive(false);
                transform.Find("info/item/Label").gameObject.GetComponent<UILabel>().text = "x" + 2000;
            }
            else
            {

                shilianTips.color = new UnityEngine.Color(200f / 255f, 200f / 255f, 200f / 255f);
                shilianTips.text = Language.GetLanguage(Language.shibai);
                // A failed layer pays nothing, so the item row is hidden.
                transform.Find("info/item").gameObject.SetActive(false);
            }
            Singleton<GameData>.Instance.Save();
            // jixu is hidden and bound to BattleEnd at once, then revealed by a one-second timer
            // whose callback disposes its own tick handler before acting; the later delayed steps
            // follow the same pattern.
            transform.Find("info/jixu").gameObject.SetActive(false);
            mono.AddClick(transform.Find("info/jixu").gameObject, BattleEnd);
            Singleton<TimerManager>.Instance.Schedule(1f, (timer) =>
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                transform.Find("info/jixu").gameObject.SetActive(true);
            }, true);
        }
        else if (config.Id != 200)
        {
            transform.Find("info/kongjian").gameObject.SetActive(false);
            transform.Find("info/movie").gameObject.SetActive(true);
            transform.Find("info/bar").gameObject.SetActive(true);
            transform.Find("info/jinduLabel").gameObject.SetActive(true);
            transform.Find("info/jilu").gameObject.SetActive(true);
            transform.Find("info/m1").gameObject.SetActive(true);
            transform.Find("info/m2").gameObject.SetActive(true);
            transform.Find("info/m1/Label").gameObject.GetComponent<UILabel>().text = "0";
            transform.Find("info/m2/Label").gameObject.GetComponent<UILabel>().text = "0";
            // After half a second the UILabelCount counters get their targets. Speed is the total
            // divided by 15 in integer math, with a floor of 2: 300 gold gives speed 20, while 20
            // gold gives 1, which is raised to 2.
            Singleton<TimerManager>.Instance.Schedule(0.5f, (timer) =>
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

                UILabelCount labelCount = transform.Find("info/m1/Label").gameObject.GetComponent<UILabelCount>();
                labelCount.AimNum = Singleton<Battlelogic>.Instance.GetGoldNum();
                labelCount.Speed = Singleton<Battlelogic>.Instance.GetGoldNum() / 15;
                if (labelCount.Speed < 2)
                {
                    labelCount.Speed = 2;
                }

                labelCount = transform.Find("info/m2/Label").gameObject.GetComponent<UILabelCount>();
                labelCount.AimNum = Singleton<Battlelogic>.Instance.GetGutouNum();
                labelCount.Speed = Singleton<Battlelogic>.Instance.GetGutouNum() / 15;
                if (labelCount.Speed < 2)
                {
                    labelCount.Speed = 2;
                }
            }, true);

            // The battle gold and gutou are credited here whether the fight was won or lost, and
            // before the counters start moving; ADBack credits the same amounts again.
            Singleton<GameData>.Instance.AddGold(Singleton<Battlelogic>.Instance.GetGoldNum());
            Singleton<GameData>.Instance.AddBone(Singleton<Battlelogic>.Instance.GetGutouNum());
            transform.Find("info/jixu").gameObject.SetActive(false);
            mono.AddClick(transform.Find("info/jixu").gameObject, BattleEnd);
            Singleton<TimerManager>.Instance.Schedule(1.5f, (timer) =>
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                transform.Find("info/jixu").gameObject.SetActive(true);
            }, true);
            //记录通关信息
            bool update = Singleton<GameData>.Instance.UpdateStageInfo();
            // The boolean returned by UpdateStageInfo decides whether the jilu marker shows.
            transform.Find("info/jilu").gameObject.SetActive(update);
            // Progress is currentStage after a win and one less after a loss. For example, a loss
            // at stage 5 with Stagenum 10 shows 4/10 and moves the bar from 0 toward an AimValue
            // of 0.4.
            if (config.Id != 300)
            {
                int aimNum = Singleton<Battlelogic>.Instance.currentStage;
                if (!Singleton<Battlelogic>.Instance.bSuccess)
                {
                    aimNum = aimNum - 1;
                }
                transform.Find("info/jinduLabel").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jindu) + ":" + aimNum.ToString() + "/" + config.Stagenum.ToString();
                UISlider jindutiao = transform.Find("info/bar").gameObject.GetComponent<UISlider>();
                jindutiao.value = 0;
                jindutiao.AimValue = aimNum * 1f / config.Stagenum;

                // The item row is switched on as a template so every clone made below starts
                // active; it is switched off again once cloning ends.
                GameObject itemGO = transform.Find("info/item").gameObject;
                itemGO.SetActive(true);

                // RewardBox is called before RewardBoxNum is read for its three box kinds. Each
                // kind with a positive count gets a clone showing box1 to box3, credits item 1000
                // plus its index, and appears after 1, 1.3 or 1.6 seconds.
                Singleton<Battlelogic>.Instance.RewardBox();
                Transform gridTransform = transform.Find("info/Grid");
                for (int i = 0; i < 3; i++)
                {
                    if (Singleton<Battlelogic>.Instance.RewardBoxNum[i] > 0)
                    {
                        //生成宝箱UI
                        GameObject newItem = GameObject.Instantiate(itemGO);
                        newItem.transform.parent = gridTransform;
                        newItem.transform.localScale = UnityEngine.Vector3.one;
                        newItem.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "box" + (i + 1);
                        newItem.transform.Find("diamond").gameObject.SetActive(false);
                        newItem.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "x" + Singleton<Battlelogic>.Instance.RewardBoxNum[i];
                        //发奖励
                        Singleton<GameData>.Instance.AddItem(1000 + i, Singleton<Battlelogic>.Instance.RewardBoxNum[i]);
                        //等待1s显示
                        newItem.AddComponent<ShowWaitTime>().WaitTime = 1 + i * 0.3f;
                    }
                }
                //双倍登录额外奖励
                int doubleLogReward = 0;
                // An equipped ID 98 card adds 30 only on a win, and only once because of the
                // break. A win then adds 10 on mapID 1, 20 on mapID 2 and 30 on any other map. For
                // example, a win on mapID 2 with that card gives 50; any loss gives 0, so no
                // diamond row is made.
                for (int i = 0; i < Singleton<GameData>.Instance.TeamEquipCardUIDs.Length; i++)
                {
                    if (Singleton<GameData>.Instance.TeamEquipCardUIDs[i] > 0)
                    {
                        CardData data = Singleton<GameData>.Instance.GetItemData(Singleton<GameData>.Instance.TeamEquipCardUIDs[i]);
                        if (data.ID == 98 && Singleton<Battlelogic>.Instance.bSuccess)
                        {
                            doubleLogReward += 30;
                            break;
                        }
                    }
                }
                if (Singleton<Battlelogic>.Instance.bSuccess)
                {
                    if (Singleton<Battlelogic>.Instance.mapID == 1)
                    {
                        doubleLogReward += 10;
                    }
                    else if (Singleton<Battlelogic>.Instance.mapID == 2)
                    {
                        doubleLogReward += 20;
                    }
                    else
                    {
                        doubleLogReward += 30;
                    }
                }
                // The diamond clone hides the box sprite and shows the diamond icon instead. Its
                // delay, 1 + 3 × 0.3, continues the box pattern as a fourth slot, even when fewer
                // boxes appear.
                if (doubleLogReward > 0)
                {
                    //生成钻石item
                    GameObject newItem = GameObject.Instantiate(itemGO);
                    newItem.transform.parent = gridTransform;
                    newItem.transform.localScale = UnityEngine.Vector3.one;
                    newItem.transform.Find("Sprite").gameObject.SetActive(false);
                    newItem.transform.Find("diamond").gameObject.SetActive(true);
                    newItem.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "x" + doubleLogReward;
                    //发奖励
                    Singleton<GameData>.Instance.AddDiamond(doubleLogReward);
                    //等待1.9秒显示
                    newItem.AddComponent<ShowWaitTime>().WaitTime = 1 + 3 * 0.3f;
                }

                // With the template hidden again, repositionNow makes the UIGrid lay out the new
                // clones.
                itemGO.SetActive(false);
                gridTransform.GetComponent<UIGrid>().repositionNow = true;

            }
            else if (config.Id == 300)
            {
                transform.Find("info/jinduLabel").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jindu) + ":" + Singleton<Battlelogic>.Instance.killShilaimuNum.ToString() + "/20";
                UISlider jindutiao = transform.Find("info/bar").gameObject.GetComponent<UISlider>();
                jindutiao.value = 0;
                jindutiao.AimValue = Singleton<Battlelogic>.Instance.killShilaimuNum * 1f / 20;
                // Reaching 20 kills pays (Index + 1) × 10000 gold, so Index 2 pays 30000. It then
                // calls KillBoss and raises ShilaimuOpenIndex by one, but only while it is below
                // Index + 1.
                if (Singleton<Battlelogic>.Instance.killShilaimuNum >= 20)
                {
                    transform.Find("info/item").gameObject.SetActive(true);
                    transform.Find("info/item/Sprite").gameObject.SetActive(false);
                    transform.Find("info/item/diamond").gameObject.SetActive(false);
                    transform.Find("info/item/gold").gameObject.SetActive(true);
                    transform.Find("info/item/Label").gameObject.GetComponent<UILabel>().text = "+" + ((Singleton<Battlelogic>.Instance.ShilaimuData.Index + 1) * 10000);
                    Singleton<GameData>.Instance.AddGold((Singleton<Battlelogic>.Instance.ShilaimuData.Index + 1) * 10000);
                    Singleton<Battlelogic>.Instance.ShilaimuData.KillBoss();
                    if (Singleton<GameData>.Instance.ShilaimuOpenIndex < Singleton<Battlelogic>.Instance.ShilaimuData.Index + 1)
                    {
                        Singleton<GameData>.Instance.ShilaimuOpenIndex++;
                    }
                }
                else
                {
                    transform.Find("info/item").gameObject.SetActive(false);
                }
                // One Shilaimu attempt is spent whether or not 20 kills were reached.
                Singleton<GameData>.Instance.DelShilaimuTimes();
            }
            // One Save covers every credit in this branch. Only this layout binds the movie
            // button, so the ad double is offered only for these results.
            Singleton<GameData>.Instance.Save();
            mono.AddClick(transform.Find("info/movie").gameObject, ShowMovie);
        }
        else if (config.Id == 200)
        {
            transform.Find("info/movie").gameObject.SetActive(false);
            transform.Find("info/bar").gameObject.SetActive(false);
            transform.Find("info/jinduLabel").gameObject.SetActive(false);
            transform.Find("info/jilu").gameObject.SetActive(false);
            transform.Find("info/m1").gameObject.SetActive(false);
            transform.Find("info/m2").gameObject.SetActive(false);
            transform.Find("info/title").gameObject.GetComponent<UILabel>().color = new UnityEngine.Color(1, 0, 0);
            BossData bossData = Singleton<Battlelogic>.Instance.KongjianBossData;
            transform.Find("info/kongjian").gameObject.SetActive(true);
            transform.Find("info/kongjian/level").gameObject.GetComponent<UILabel>().text = "Lv." + bossData.GetLevel();
            MonsterConfig monsterConfig = Singleton<DataManager>.Instance.GetMonsterConfig(bossData.ID);
            transform.Find("info/kongjian/name").gameObject.GetComponent<UILabel>().text = monsterConfig.Name;
            // lasthp holds the boss HP before this fight. The bar is 370 px wide at full HP. For
            // example, 800 of 1000 HP gives lastv a width of 296.
            int lasthp = bossData.getBossCurrentHP();
            transform.Find("info/kongjian/funcbar/lastv").gameObject.GetComponent<UISprite>().width = (int)(370f * (lasthp * 1f / bossData.GetBossMaxHP()));
            // Negative HP left is clamped to 0 before it sets the Foreground width, is stored with
            // SetHP and is subtracted, so damage never counts overkill: 800 HP before and -50
            // after shows 800 damage.
            int currenthp = Singleton<Battlelogic>.Instance.GetKongjianBossLeftHP();
            if (currenthp < 0)
            {
                currenthp = 0;
            }
            transform.Find("info/kongjian/funcbar/Foreground").gameObject.GetComponent<UISprite>().width = (int)(370f * (currenthp * 1f / bossData.GetBossMaxHP()));
            bossData.SetHP(currenthp);
            int damage = lasthp - currenthp;
            transform.Find("info/kongjian/damage").gameObject.GetComponent<UILabel>().text = "0";
            // Damage counter as in the stage layout, except that speed is the damage divided by
            // 20, again with a floor of 2.
            Singleton<TimerManager>.Instance.Schedule(0.5f, (timer) =>
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

                UILabelCount labelCount = transform.Find("info/kongjian/damage").gameObject.GetComponent<UILabelCount>();
                labelCount.AimNum = damage;
                labelCount.Speed = damage / 20;
                if (labelCount.Speed < 2)
                {
                    labelCount.Speed = 2;
                }

            }, true);
            // A boss at 0 HP is marked killed and its Index is passed to KillBossCheckOpen. The
            // same zero test below decides the rewards, so a boss left alive pays nothing.
            if (currenthp == 0)
            {
                transform.Find("info/kongjian/jisha").gameObject.SetActive(true);
                bossData.KillBoss();
                Singleton<GameData>.Instance.KillBossCheckOpen(bossData.Index);
            }
            else
            {
                transform.Find("info/kongjian/jisha").gameObject.SetActive(false);
            }
            //奖励
            GameObject itemGO = transform.Find("info/item").gameObject;
            itemGO.SetActive(true);
            Transform gridTransform = transform.Find("info/Grid");
            // A kill also hides the Foreground bar. The diamond row starts from BossDiamond at the
            // boss Index and adds 30 once for an equipped ID 98 card when bSuccess is set.
            if (currenthp == 0)
            {
                transform.Find("info/kongjian/funcbar/Foreground").gameObject.SetActive(false);
                //生成宝箱UI
                GameObject newItem = GameObject.Instantiate(itemGO);
                newItem.transform.parent = gridTransform;
                newItem.transform.localScale = UnityEngine.Vector3.one;
                newItem.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "box3";
                newItem.transform.Find("diamond").gameObject.SetActive(false);
                newItem.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "x2";
                //发奖励
                Singleton<GameData>.Instance.AddItem(1002, 2);//击杀首领的奖励是2个宝箱3
                //等待0.3秒显示
                newItem.AddComponent<ShowWaitTime>().WaitTime = 0.3f;
                //钻石
                int diamond = Singleton<GameData>.Instance.BossDiamond[bossData.Index];
                for (int i = 0; i < Singleton<GameData>.Instance.TeamEquipCardUIDs.Length; i++)
                {
                    if (Singleton<GameData>.Instance.TeamEquipCardUIDs[i] > 0)
                    {
                        CardData data = Singleton<GameData>.Instance.GetItemData(Singleton<GameData>.Instance.TeamEquipCardUIDs[i]);
                        if (data.ID == 98 && Singleton<Battlelogic>.Instance.bSuccess)
                        {
                            diamond += 30;
                            break;
                        }
                    }
                }
                if (diamond > 0)
                {
                    //生成钻石item
                    GameObject diamondItem = GameObject.Instantiate(itemGO);
                    diamondItem.transform.parent = gridTransform;
                    diamondItem.transform.localScale = UnityEngine.Vector3.one;
                    diamondItem.transform.Find("Sprite").gameObject.SetActive(false);
                    diamondItem.transform.Find("diamond").gameObject.SetActive(true);
                    diamondItem.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "x" + diamond;
                    //发奖励
                    Singleton<GameData>.Instance.AddDiamond(diamond);
                    //等待1.6秒显示
                    diamondItem.AddComponent<ShowWaitTime>().WaitTime = 1.6f;
                }
            }
            itemGO.SetActive(false);
            gridTransform.GetComponent<UIGrid>().repositionNow = true;
            // An attempt is spent and the game saved after every boss fight, killed or not; battle
            // in BossListUI only checks that attempts remain.
            Singleton<GameData>.Instance.DelBossTimes();
            Singleton<GameData>.Instance.Save();
            transform.Find("info/jixu").gameObject.SetActive(false);
            mono.AddClick(transform.Find("info/jixu").gameObject, BattleEnd);
            Singleton<TimerManager>.Instance.Schedule(1.5f, (timer) =>
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                transform.Find("info/jixu").gameObject.SetActive(true);
            }, true);
        }
    }
    /// <summary>
    /// Passes ADBack to AdManager.ShowAd; nothing is credited unless that callback runs.
    /// </summary>
    void ShowMovie(UnityEngine.GameObject go)
    {
        //显示广告再给双倍
        AdManager.instance.ShowAd(ADBack);
    }
    /// <summary>
    /// Hides the movie button so it cannot be pressed again, then credits the battle gold and gutou
    /// a second time. The counters are retargeted to twice each total, with speed taken from the
    /// doubled value: 300 gold aims at 600 with speed 40. GetGoldNum is read again, so the doubled
    /// amount includes the card bonuses applied in Awake.
    /// </summary>
    void ADBack()
    {
        transform.Find("info/movie").gameObject.SetActive(false);
        //播放广告双倍奖励
        Singleton<GameData>.Instance.AddGold(Singleton<Battlelogic>.Instance.GetGoldNum());
        Singleton<GameData>.Instance.AddBone(Singleton<Battlelogic>.Instance.GetGutouNum());
        UILabelCount labelCount = transform.Find("info/m1/Label").gameObject.GetComponent<UILabelCount>();
        labelCount.AimNum = Singleton<Battlelogic>.Instance.GetGoldNum() * 2;
        labelCount.Speed = Singleton<Battlelogic>.Instance.GetGoldNum() * 2 / 15;
        if (labelCount.Speed < 2)
        {
            labelCount.Speed = 2;
        }

        labelCount = transform.Find("info/m2/Label").gameObject.GetComponent<UILabelCount>();
        labelCount.AimNum = Singleton<Battlelogic>.Instance.GetGutouNum() * 2;
        labelCount.Speed = Singleton<Battlelogic>.Instance.GetGutouNum() * 2 / 15;
        if (labelCount.Speed < 2)
        {
            labelCount.Speed = 2;
        }
    }
    /// <summary>
    /// Resets the time scale to 1, starts a 1.1-second ChangeDayEffectUI transition and clears the
    /// battle state. After 0.4 seconds, while that effect is still running, it closes this panel
    /// and the battle and opens MainUI.
    /// </summary>
    void BattleEnd(UnityEngine.GameObject go)
    {
        Time.timeScale = 1f;
        ChangeDayEffectUI.Instance.Open(1.1f);
        Singleton<Battlelogic>.Instance.ChangeState(EBattleState.EBattleState_null);
        Singleton<TimerManager>.Instance.Schedule(0.4f, (timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            CloseUI();
            BattleUI.Instance.CloseBattle();
            MainUI.Instance.Open();
        }, true);
    }
}
