/*
 * Lazily created shared logic for the waiting overlay. bshow remembers the last requested state,
 * so if Hide runs before the panel exists, Awake hides the panel once it is created. Show
 * reactivates the panel or asks PanelManager to create it.
 */
using UnityEngine;

public class WaitLoadingUI : UILogicBase
{
	private static WaitLoadingUI _instance;
	public static WaitLoadingUI Instance
	{
		get {
			if (_instance == null)
				_instance = new WaitLoadingUI ();
			return _instance;
		}
	}

	private bool bshow=true;

	public void Show()
	{
		bshow = true;
		if(gameObject!=null)
		{
			gameObject.SetActive(true);
		}
		else
		{
			PanelManager.Instance.CreatePanel(EUILogicType.WaitLoadingUI);
		}
	}
	
	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake (uibase);
		
		if (!bshow) {
			gameObject.SetActive(false);
		}
	}
	
	public void Hide()
	{
		bshow = false;
		if (gameObject == null) {
			return;		
		}
		gameObject.SetActive(false);
	}
}
