/*
 * Shows a tip popup with one of two preset texts, picked by the index passed to Open. Awake hides
 * both labels and enables only the matching one, so any other index leaves the box empty. Clicking
 * the background shrinks the box and closes the panel.
 */
using UnityEngine;

public class InfoTipUI : UILogicBase
{
    private static InfoTipUI _instance;
    public static InfoTipUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new InfoTipUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Defaults to 1, but the shared instance keeps whatever index was last passed to Open.
    /// </summary>
    int tipindex = 1;
    public void Open(int index)
    {
        tipindex = index;
        PanelManager.Instance.CreatePanel(EUILogicType.InfoTipUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, delegate(GameObject o)
        {
            close();
        });

        transform.Find("info/des1").gameObject.SetActive(false);
        transform.Find("info/des2").gameObject.SetActive(false);

        if (tipindex==1)
        {
            transform.Find("info/des1").gameObject.SetActive(true);
            transform.Find("info/des1").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(10120);
        }
        else if(tipindex==2)
        {
            transform.Find("info/des2").gameObject.SetActive(true);
            transform.Find("info/des2").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(10121);
        }
    }

    private void close(GameObject go = null)
    {
        TweenScale ts0 = transform.Find("info").gameObject.GetComponent<TweenScale>();
        ts0.from = Vector3.one;
        ts0.to = Vector3.zero;
        ts0.ResetToBeginning();
        ts0.PlayForward();
        // Hiding the background stops further clicks from scheduling a second close while the
        // shrink plays.
        transform.Find("bg").gameObject.SetActive(false);

        // Waits 0.11 s for the shrink, then closes once, since the timer disposes itself on its
        // first tick.
        TimerManager.Instance.Schedule(0.11f, (timer) =>
        {
            TimerManager.Instance.Dispose(timer.onTimerTick);
            CloseUI();
        });
    }
    
}
