/*
 * Lazily created battle-screen UI logic: Open has PanelManager build the panel, Awake wires the
 * pause button, feeds the view's per-frame hook into Battlelogic and starts the battle, and
 * CloseBattle clears it before closing.
 */
using UnityEngine;

public class BattleUI : UILogicBase
{
    private static BattleUI _instance;
    public static BattleUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BattleUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.BattleUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("top/pause").gameObject, (o)=>
        {
            BattlePauseUI.Instance.Open();
        });
        // Battlelogic advances only when the view invokes this UpdateAction hook.
        mono.UpdateAction = Update;
        Singleton<Battlelogic>.Instance.InitBattle();

    }

    void Update()
    {
        Singleton<Battlelogic>.Instance.Update();
    }

    public void CloseBattle()
    {
        Singleton<Battlelogic>.Instance.ClearBattle();

        CloseUI();
    }
}
