/*
 * Shows a timed tip panel through one lazily created shared instance. Open stores the display
 * time, then asks PanelManager for the panel; Awake reads that time, so it must be set first.
 * Awake fades the panel in, fades its "Sprite" child out, and closes the panel when the time is
 * up.
 */
using UnityEngine;

public class ChangeDayEffectUI : UILogicBase
{
    private static ChangeDayEffectUI _instance;
    private float showTime = 1f;

    public static ChangeDayEffectUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChangeDayEffectUI();
            }

            return _instance;
        }
    }

    public void Open(float time)
    {
        showTime = time;
        PanelManager.Instance.CreateTipPanel(EUILogicType.ChangeDayEffectUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        var tween = gameObject.GetComponent<TweenAlpha>();
        tween.from = 0;
        tween.to = 1;
        tween.duration = 0.4f;
        tween.ResetToBeginning();
        tween.PlayForward();
        
        var tweenLine = this.transform.Find("Sprite").gameObject.GetComponent<TweenAlpha>();
        tweenLine.from = 1;
        tweenLine.to = 0;
        // The delay makes the 0.4-second fade end exactly at showTime. For example, a showTime of
        // 1 gives a delay of 0.6, so the fade ends at 1.0.
        tweenLine.delay = showTime - 0.4f;
        tweenLine.duration = 0.4f;
        tweenLine.ResetToBeginning();
        tweenLine.PlayForward();
        Singleton<TimerManager>.Instance.Schedule(showTime, timer =>
        {
            // The tick handler is removed here so the close runs only once.
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            PanelManager.Instance.CloseTipPanel(gameObject.name);
        }, true);
    }


}
