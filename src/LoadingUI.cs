/*
 * Drives the loading screen's progress bar. Awake finds the slider, resets it to zero and
 * subscribes to the loading-progress event. Each event then sets the slider's value, and Destroy
 * removes the subscription.
 */
using UnityEngine;

public class LoadingUI : UILogicBase
{
    static private LoadingUI _instance;
    private UISlider progressbar;
    static public LoadingUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadingUI();
            }
            return _instance;
        }
    }
    override public void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        progressbar = transform.Find("BottomAnchor/ProgressBar").gameObject.GetComponent<UISlider>();
        progressbar.value = 0;
        Singleton<GameEventMgr>.Instance.RegisterEvent(GlobalVariable.Event_LoadingProgressbar, UpdateProgressbar);
    }
    private void UpdateProgressbar(object param)
    {
        // The event parameter must be a boxed float; any other type, such as a boxed int, makes
        // this cast throw.
        progressbar.value = (float)param;
    }

    override public void Destroy()
    {
        Singleton<GameEventMgr>.Instance.UnRegisterEvent(GlobalVariable.Event_LoadingProgressbar, UpdateProgressbar);
    }
}
