/*
 * Lists five Shilaimu boss stages with level, reward, lock state and model, and tracks an attempt
 * counter that refills over time. Awake clones one row per stage from a template and ties each
 * row's button to battle. It then calls updateTimes, which converts elapsed seconds into attempts
 * and arms a countdown that calls it again. battle reads the row index from the clicked button's
 * grandparent name and checks the counter. It then hands that stage's BossData to Battlelogic and
 * switches to BattleUI.
 */
using UnityEngine;
using System;

public class ShilaimuListUI : UILogicBase {
    private static ShilaimuListUI _instance;
    public static ShilaimuListUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShilaimuListUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 打开窗口方式
    /// </summary>
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.ShilaimuListUI);
    }

    /// <summary>
    /// Monster config ids by row: row i loads the model of mids[i], so the array needs one entry
    /// for each of the five rows.
    /// </summary>
    public int[] mids = new int[] { 600, 602, 603, 604, 605 };

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);

        GameObject itemPrefab = transform.Find("info/item").gameObject;
        Transform grid = transform.Find("info/ScrollView/Grid");

        itemPrefab.SetActive(true);

        for (int i = 0; i < 5; i++)
        {
            // GetShilaimuData(i) supplies the row's boss data; here it is used only for the level
            // text.
            BossData bdata = Singleton<GameData>.Instance.GetShilaimuData(i);

            GameObject item = GameObject.Instantiate(itemPrefab);
            item.transform.parent = grid;
            item.transform.localScale = Vector3.one;
            // Rows are named by their index, and battle parses this name back from the button two
            // levels below.
            item.name = i.ToString() + "";
            mono.AddClick(item.transform.Find("Sprite1/Button").gameObject, battle);

            item.transform.Find("name").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.shilaimu) + Language.LevelN[i + 1];

            item.transform.Find("lv/level").gameObject.GetComponent<UILabel>().text = "Lv." + bdata.GetLevel().ToString();

            // The shown reward grows by 10000 per row: row 0 shows x10000 and row 4 shows x50000.
            item.transform.Find("reward/dnum").gameObject.GetComponent<UILabel>().text = "x" + ((i + 1) * 10000).ToString();

            // Rows up to and including ShilaimuOpenIndex are open. With an index of 1, rows 0 and
            // 1 are open, and rows 2 to 4 show the lock with their button hidden.
            if (i <= Singleton<GameData>.Instance.ShilaimuOpenIndex)
            {
                item.transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                item.transform.Find("lock").gameObject.SetActive(true);
                item.transform.Find("Sprite1").gameObject.SetActive(false);
            }
            Transform mparent = item.transform.Find("model");
            MonsterConfig mc = Singleton<DataManager>.Instance.GetMonsterConfig(this.mids[i]);
            // The model loads asynchronously. mc and mparent are captured per iteration, so each
            // callback places its own monster at panel depth 2500.
            Singleton<ResourceManager>.Instance.CreateResource(mc.Model, delegate (int para, object lid)
            {
                GameObject m = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(mc.Model) as GameObject);
                m.transform.parent = mparent;
                m.transform.localScale = Vector3.one;
                m.transform.localPosition = Vector3.zero;
                m.GetComponent<UIPanel>().depth = 2500;
            }, null, null);
        }

        itemPrefab.SetActive(false);

        // The grid is told to reposition so the newly parented rows are laid out.
        transform.Find("info/ScrollView/Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;

        updateTimes();
    }

    private void updateTimes()
    {
        // 得到系统时间
        TimeSpan ts = DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);
        // 从2010年1月1日到现在经历的 秒数
        int nowtimes = (int)ts.TotalSeconds;
        // 得到现在时间距离开始计时的时间
        int addtime = nowtimes - Singleton<GameData>.Instance.ShilaimuTimesAddTime;

        // If the clock reads earlier than the stored start, the start moves to now and no time is
        // counted.
        if (addtime < 0)
        {
            Singleton<GameData>.Instance.ShilaimuTimesAddTime = (int)ts.TotalSeconds;
            addtime = 0;
        }

        // Each full 600 seconds adds one attempt, and the start moves forward by whole periods
        // only. For example, 1500 seconds add 2 attempts, move the start by 1200 and leave a
        // remainder of 300.
        if (addtime >= 10 * 60)
        {
            Singleton<GameData>.Instance.ShilaimuTimes += addtime / (10 * 60);
            Singleton<GameData>.Instance.ShilaimuTimesAddTime += 10 * 60 * (addtime / (10 * 60));
            // Attempts are capped at 6; at the cap the stored start is set to 0.
            if (Singleton<GameData>.Instance.ShilaimuTimes >= 6)
            {
                Singleton<GameData>.Instance.ShilaimuTimes = 6;
                Singleton<GameData>.Instance.ShilaimuTimesAddTime = 0;
            }
            addtime = addtime % (10 * 60);
        }

        //更新label
        transform.Find("info/time/num").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.ShilaimuTimes.ToString() + "/6";//次数
        // Below the cap, the countdown shows the rest of the period (600 - 300 = 300 seconds in
        // the example) and calls updateTimes again when it ends. At the cap, the timer and its tip
        // are hidden.
        if (Singleton<GameData>.Instance.ShilaimuTimes < 6)//更新时间
        {
            var uiUpDown = transform.Find("info/time/times").gameObject.GetComponent<UILabelTimeUpDownCount>();
            uiUpDown.SetTimeDown(10 * 60 - addtime);
            uiUpDown.RegiserTimeFunc(updateTimes);
            transform.Find("info/time/timetip").gameObject.SetActive(true);
            transform.Find("info/time/times").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("info/time/timetip").gameObject.SetActive(false);
            transform.Find("info/time/times").gameObject.SetActive(false);
        }
    }

    public void battle(GameObject go)
    {
        // The button sits under Sprite1 inside the row, so the row name is two parents up.
        int n = Convert.ToInt32(go.transform.parent.parent.name);
        // With zero or fewer attempts, the cishubuzu message pops and nothing else happens.
        if (Singleton<GameData>.Instance.ShilaimuTimes <= 0)
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.cishubuzu), Color.red);
            return;
        }

        Singleton<GameData>.Instance.Save();

        // The chosen stage's BossData is set before the delayed switch, which then loads map 300.
        Singleton<Battlelogic>.Instance.ShilaimuData = Singleton<GameData>.Instance.GetShilaimuData(n);

        ChangeDayEffectUI.Instance.Open(1.1f);

        Singleton<TimerManager>.Instance.Schedule(0.4f, delegate (Timer timer)
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

            Singleton<Battlelogic>.Instance.mapID = 300;

            MainUI.Instance.CloseUI();
            BattleUI.Instance.Open();
            ActivityUI.Instance.CloseUI();

            CloseUI();
        }, true);
    }

    private void Close(GameObject go)
    {
        CloseUI();
    }
}
