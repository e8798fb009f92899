/*
 * Lazily created singleton whose Open clears the bopen flag and requests its panel from
 * PanelManager; Awake only runs the base setup.
 */
using UnityEngine;

public class BossBoxOpenUI : UILogicBase
{
	private static BossBoxOpenUI _instance;
    private bool bopen;
	public static BossBoxOpenUI Instance{
		get{ 
			if (_instance == null) {
				_instance = new BossBoxOpenUI ();
			}
			return _instance;
		}
	}
	public void Open()
    {
        bopen = false;
        PanelManager.Instance.CreatePanel (EUILogicType.BossBoxOpenUI);
	}
	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake (uibase);
	}
}
