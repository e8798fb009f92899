/*
 * Holds a single lazily created instance of a panel; Open asks PanelManager to build it, and Awake
 * makes a click on the background close it.
 */
using UnityEngine;

public class CardAttUI : UILogicBase
{
    private static CardAttUI _instance;
    public static CardAttUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CardAttUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.CardAttUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, o => { CloseUI(); });
    }
}
