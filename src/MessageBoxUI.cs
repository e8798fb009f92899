/*
 * Shows a shared message box in one of two modes: a tip with a single OK button, or a confirmation
 * with confirm and cancel buttons. The open methods store the text, mode and callback on the
 * single instance and then build the panel. Awake reads those fields to fill the label and pick
 * which buttons are visible. Each button closes the box and then reports to the stored callback.
 */
using UnityEngine;

public class MessageBoxUI : UILogicBase
{
    public enum EMassageType
    {
	    Tip,
	    Confim,
    }

    static private MessageBoxUI _instance;
    static public MessageBoxUI Instance
    {
		get
        {
			if (_instance == null)
            {
				_instance = new MessageBoxUI();
			}
			return _instance;
		}
	}
    private EMassageType massageType;
    private string tipstr;
    private System.Action back_tip;
    private ActionBoolBack back_confim;
    /// <summary>
    /// back may be null, in which case OK just closes the box.
    /// </summary>
    public void OpenMassageTip(string tipinfo,System.Action back=null)
    {

        tipstr = tipinfo;
        massageType = EMassageType.Tip;
        back_tip = back;
        PanelManager.Instance.CreatePanel(EUILogicType.MessageBoxUI);
    }
    public void OpenMassageConfim(string tipinfo,ActionBoolBack back)
    {
        tipstr = tipinfo;
        massageType = EMassageType.Confim;
        back_confim = back;
        PanelManager.Instance.CreatePanel(EUILogicType.MessageBoxUI);
    }

    override public void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        transform.Find("infoLabel").gameObject.GetComponent<UILabel>().text = tipstr;

        // All three buttons get click handlers below regardless of mode, so visibility alone
        // decides which callback can fire: back_tip in Tip mode, back_confim in Confim mode.
        if (massageType == EMassageType.Tip)
        {
            transform.Find("ButtonOK").gameObject.SetActive(true);
            transform.Find("ButtonConfim").gameObject.SetActive(false);
            transform.Find("ButtonCancle").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("ButtonOK").gameObject.SetActive(false);
            transform.Find("ButtonConfim").gameObject.SetActive(true);
            transform.Find("ButtonCancle").gameObject.SetActive(true);
        }   

        mono.AddClick(transform.Find("ButtonOK/Button").gameObject, BtnOKClick);
        mono.AddClick(transform.Find("ButtonConfim/Button").gameObject, BtnConfimClick);
        mono.AddClick(transform.Find("ButtonCancle/Button").gameObject, BtnCancleClick);
        transform.Find("ButtonCancle/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.Cancle);
        transform.Find("ButtonConfim/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.queren);
        transform.Find("ButtonOK/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.queren);
    }
    void BtnOKClick(GameObject obj)
    {
        CloseUI();
        if (back_tip != null)
        {
            back_tip();
        }
    }
    void BtnConfimClick(GameObject obj)
    {
        CloseUI();
        // The confirm callback receives true here and false from cancel.
        if (back_confim != null)
        {
            back_confim(true);
        }
    }
    void BtnCancleClick(GameObject obj)
    {
        CloseUI();
        if (back_confim != null)
        {
            back_confim(false);
        }
    }
}
