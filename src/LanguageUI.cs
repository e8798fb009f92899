/*
 * Runs a language picker with options named 1, 2 and 3. Picking the current language just closes
 * the panel. Picking another one saves it to PlayerPrefs, sets Language.Type and plays a
 * transition. It then reloads the text tables, closes every panel and reopens the main UI.
 */
using UnityEngine;

public class LanguageUI : UILogicBase
{
    private static LanguageUI _instance;
    public static LanguageUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LanguageUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.LanguageUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, Close);
        mono.AddClick(transform.Find("setting/Grid/1").gameObject, choice);
        mono.AddClick(transform.Find("setting/Grid/2").gameObject, choice);
        mono.AddClick(transform.Find("setting/Grid/3").gameObject, choice);
    }

    private void choice(GameObject obj)
    {
        // The option's object name is the language index, so the grid children must be named as
        // integers.
        int index = System.Convert.ToInt32(obj.name);
        if(Language.Type==index)
        {
            CloseUI();
            return;
        }

        PlayerPrefs.SetInt(Language.LanguageTag, index);
        Language.Type = index;
        ChangeDayEffectUI.Instance.Open(1.1f);
        // At 0.3 s, under the transition, the tables reload and all panels close. At 0.5 s MainUI
        // reopens, built with the new text.
        TimerManager.Instance.Schedule(0.3f, (timer) =>
        {
            Language.ChangeTableLanguage();
            TimerManager.Instance.Dispose(timer.onTimerTick);
            PanelManager.Instance.CloseAllPanel();
        });

        TimerManager.Instance.Schedule(0.5f, (timer) =>
        {
            TimerManager.Instance.Dispose(timer.onTimerTick);
            MainUI.Instance.Open();
        });
    }

    void Close(GameObject obj)
    {
        CloseUI();
    }
}
