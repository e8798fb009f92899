/*
 * Start-screen logic: clicking the "next" child fades this panel from alpha 1 to 0, then after one
 * second a timer callback removes its timer and closes the UI.
 */
using UnityEngine;
using System.Linq;

public class StartGameUI : UILogicBase
{
    private static StartGameUI _instance;

    public static StartGameUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StartGameUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        // The "next" button only gets its handler once Awake has run.
        uibase.AddClick(transform.Find("next").gameObject, StartGame);
    }
    private void StartGame(GameObject obj)
    {
        TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
        tweenAlpha.from = 1;
        tweenAlpha.to = 0;
        // Resetting first makes each click restart the fade from full opacity.
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();

        Singleton<TimerManager>.Instance.Schedule(1f, (Timer timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

            CloseUI();
        }, true);
    }
}
