/*
 * Lazily created singleton logic for a panel opened as a tip panel; Awake hides the "UI" child,
 * then wires BtnOpenGM to show it and closebtn to hide it again.
 */
using UnityEngine;


public class GMUI : UILogicBase
{
    static GMUI _instance;

    public static GMUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GMUI();
            }
            return _instance;
        }

    }
    public void Open()
    {
        PanelManager.Instance.CreateTipPanel(EUILogicType.GMUI, null);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        // Starts collapsed, so only the open button is visible until it is clicked.
        transform.Find("UI").gameObject.SetActive(false);
        mono.AddClick(transform.Find("BtnOpenGM").gameObject, (g) => {
            transform.Find("UI").gameObject.SetActive(true);
        });

        mono.AddClick(transform.Find("UI/closebtn").gameObject, (g) => {
            transform.Find("UI").gameObject.SetActive(false);
        });

        mono.AddClick(transform.Find("UI/item/Button").gameObject, (g) => {

        });

    }
}
