/*
 * Bootstraps startup: Start creates the loading panel and picks Language.Type. About 0.1 s later
 * it asks GameManager to switch to Logic_Main and destroys this component.
 */
using UnityEngine;
using System;


public class GameStartLogic : MonoBehaviour {
  

	void Start () {

        
        PanelManager.Instance.CreatePanel(EUILogicType.LoadingUI);

        // GetInt returns 0 for an unset key, so a first launch falls through to system-language
        // detection. Only saved values 1 to 3 are used directly.
        int languagetype = PlayerPrefs.GetInt(Language.LanguageTag);


        if (GameData.bPay == false)
            Language.Type = 1;

        if (languagetype > 0 && languagetype < 4)
        {
            Language.Type = languagetype;
        }
        else
        {
            //中文简体 ChineseSimplified
            //中文 Chinese
            //中文繁體 ChineseTraditional

            string language = Application.systemLanguage.ToString();
            // Chinese variants map to 1 or 2. Any other language becomes 3 when GameData.bPay is
            // true and 1 otherwise, so English without bPay gives 1.
            if (language.CompareTo("ChineseSimplified") == 0 || language.CompareTo("Chinese") == 0)
            {
                Language.Type = 1;
            }
            else if(language.CompareTo("ChineseTraditional") == 0)
            {
                Language.Type = 2;
            }else if (GameData.bPay == false)
                Language.Type = 1;
            else
                Language.Type = 3;
        }


        Singleton<TimerManager>.Instance.Schedule(0.1f, (Timer timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            Singleton<GameManager>.Instance.RequestChangeLogic(eLogicStep.Logic_Main, true);
            Destroy(this);
        }, true);

       
	}
    void LoginUICreateBack()
    {
        Destroy(this);
    }

}
