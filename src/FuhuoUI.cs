/*
 * Runs the revive prompt shown after a battle is lost: a six-second countdown leads to the battle
 * result screen unless the player revives. Awake wires three buttons and hooks Update into the
 * panel's per-frame update. Watching an ad (movie, then MovieBack) or paying 30 diamonds (qiYue)
 * revives every hero and restarts the round a second later, while Jiesuan or the countdown running
 * out opens BattleResultUI. Each exit goes through Close, which sets pause so the countdown stops,
 * shrinks the panel, and closes it 0.15 seconds later.
 */
using UnityEngine;

public class FuhuoUI : UILogicBase
{
    private static FuhuoUI _instance;

    public static FuhuoUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FuhuoUI();
            }

            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.FuhuoUI);
    }

    /// <summary>
    /// Resets the countdown and pause flag on every opening, since the singleton keeps its fields
    /// between panels; Time.timeScale is forced to 1 so the Time.deltaTime countdown runs at normal
    /// speed.
    /// </summary>
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("info/Button").gameObject, movie);
        mono.AddClick(transform.Find("info/Button1").gameObject, qiYue);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Jiesuan);
        ctime = 6;
        countdown = transform.Find("info/count").gameObject.GetComponent<UILabel>();
        mono.UpdateAction = Update;
        pause = false;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Pauses the countdown only when ShowAd reports the ad was shown, so the panel cannot expire
    /// while it plays; if ShowAd returns false the countdown keeps running.
    /// </summary>
    void movie(GameObject go)
    {
        if (AdManager.instance.ShowAd(MovieBack))
        {
            pause = true;
        }
    }

    /// <summary>
    /// Ad reward callback: revives heroes with 0.3f, then restarts the round after one second; the
    /// timer callback disposes its own timer before acting.
    /// </summary>
    void MovieBack()
    {
        for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
        {
            (Singleton<Battlelogic>.Instance.HeroList[i] as BHero).ReviveHero(0.3f);
        }

        Singleton<TimerManager>.Instance.Schedule(1f, (timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            Singleton<Battlelogic>.Instance.ChangeState(EBattleState.EBattleState_RoundStart);
            Singleton<Battlelogic>.Instance.SetTimeScale();
        });
        Close();
    }

    /// <summary>
    /// Same as MovieBack but costs 30 diamonds and revives with 1f; with fewer than 30 diamonds
    /// nothing is spent and a red message is shown.
    /// </summary>
    void qiYue(GameObject go)
    {
        if (Singleton<GameData>.Instance.GetDiamond() < 30)
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.zhanshibuzu), Color.red);
            return;
        }

        Singleton<GameData>.Instance.UseDiamond(30);
        for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
        {
            (Singleton<Battlelogic>.Instance.HeroList[i] as BHero).ReviveHero(1f);
        }

        Singleton<TimerManager>.Instance.Schedule(1f, (timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            Singleton<Battlelogic>.Instance.ChangeState(EBattleState.EBattleState_RoundStart);
            Singleton<Battlelogic>.Instance.SetTimeScale();
        });
        Close();
    }

    /// <summary>
    /// Counts ctime down by frame time and shows its whole seconds, e.g. 5.7 shows "5". Once it
    /// reaches zero, Close sets pause, so this branch runs only once.
    /// </summary>
    void Update()
    {
        if (pause)
        {
            return;
        }

        ctime -= Time.deltaTime;
        if (ctime <= 0)
        {
            Close();
            Singleton<TimerManager>.Instance.Schedule(0.2f, (timer) =>
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                BattleResultUI.Instance.Open();
            });
            return;
        }

        countdown.text = (int)ctime + "";
    }

    void Jiesuan(GameObject go)
    {
        Close();
        Singleton<TimerManager>.Instance.Schedule(0.2f, (timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            BattleResultUI.Instance.Open();
        });
    }

    /// <summary>
    /// Shared exit: pause stops Update, the info node tweens from full size to zero, and CloseUI
    /// runs 0.15 seconds later.
    /// </summary>
    private void Close(GameObject go = null)
    {
        pause = true;
        TweenScale ts = transform.Find("info").gameObject.GetComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = Vector3.zero;
        ts.ResetToBeginning();
        ts.PlayForward();
        Singleton<TimerManager>.Instance.Schedule(0.15f, (timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            CloseUI();
        });
    }

    UILabel countdown;
    float ctime = 6f;
    bool pause;
}
