using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one logic scene per step and switches between them. m_CurStep stays Logic_Null until the
/// first change.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public string m_Testmapname = "";
    public Vector3 m_pos = Vector3.zero;

    /// <summary>
    /// The logic scene dictionary.
    /// The key is scene type ,the value is logic script 
    /// </summary>
    private Dictionary<eLogicStep, LogicSceneBase> m_LogicScene;

    /// <summary>
    /// The current step.
    /// </summary>
    private eLogicStep m_CurStep;
    /// <summary>
    /// The next step.
    /// </summary>
    private eLogicStep m_NextStep;

    /// <summary>
    /// The last step.
    /// </summary>
    private eLogicStep m_eLastStep;

    /// <summary>
    /// Get the last Scene
    /// </summary>
    public eLogicStep GetLastScene()
    {
        return m_eLastStep;
    }

    /// <summary>
    /// Gets the current scene.
    /// </summary>
    /// <value>The current scene.</value>
    public LogicSceneBase CurScene
    {
        get
        {
           // Throws KeyNotFoundException while m_CurStep is still Logic_Null, because that step
           // has no entry.
           return  m_LogicScene[m_CurStep];
        }
    }

    /// <summary>
    /// Gets the current step.
    /// </summary>
    /// <returns>The current step.</returns>
    public eLogicStep GetCurrntStep()
    {
        return m_CurStep;
    }

    /// <summary>
    /// Get the LogicScene Script by LogicType
    /// </summary>
    /// <param name="type">LogicScene Type</param>
    public LogicSceneBase GetLogicScene(eLogicStep type)
    {
        // Throws for any step that has no entry in m_LogicScene, including Logic_Null.
        return m_LogicScene[type];
    }

    /// <summary>
    /// Requests the change logic.
    /// </summary>
    /// <param name="nextStep">Next step.</param>
    /// <param name="isLoading">If set to <c>true</c> is loading.</param>
    public void RequestChangeLogic(eLogicStep nextStep, bool isLoading = false)
    {
        m_NextStep = nextStep;

        // Both branches switch at once; with loading set, the loading panel is created first.
        if (isLoading)
        {
            PanelManager.Instance.CreatePanel(EUILogicType.LoadingUI);
            ChangeLogic();
        }
        else
        {
            ChangeLogic();
        }
    }


    private void UILoadCallBack()
    {

        ChangeLogic();
    }

    /// <summary>
    /// Changes the logic logicStep.
    /// </summary>
    public void ChangeLogic()
    {
        ChangeLogicStep(m_NextStep);
    }

    /// <summary>
    /// Update the current logicStep.
    /// </summary>
    public void Update()
    {
        // Skipped before the first step is set, and a scene only updates once its isInit is true.
        if (m_CurStep != eLogicStep.Logic_Null && m_LogicScene[m_CurStep].isInit)
        {
            m_LogicScene[m_CurStep].Update();
        }
    }

    /// <summary>
    /// Change the game step to the selected step.
    /// </summary>
    /// <param name="step">Step.</param>
    void ChangeLogicStep(eLogicStep step)
    {
        // Requests for Logic_Null are ignored, so the manager never goes back to having no step.
        if (step == eLogicStep.Logic_Null) return;
        if (m_CurStep != step)
        {
            // The old scene is always deactivated before the new one is activated.
            if (m_CurStep != eLogicStep.Logic_Null)
                m_LogicScene[m_CurStep].Deactive();
            // m_eLastStep never records Logic_Null. For example, Login then Main leaves the last
            // step as Login.
            if (m_eLastStep != m_CurStep && m_CurStep != eLogicStep.Logic_Null)
            {
                m_eLastStep = m_CurStep;
            }
            m_CurStep = step;
            m_LogicScene[m_CurStep].Active();
        }
        else
        {
            // Asking for the current step again restarts it by deactivating and then activating
            // the same scene.
            m_LogicScene[m_CurStep].Deactive();
            m_LogicScene[m_CurStep].Active();
        }
    }

    //GameManager构造函数
    public GameManager()
    {
        m_CurStep = eLogicStep.Logic_Null;
        m_NextStep = eLogicStep.Logic_Null;
        m_eLastStep = eLogicStep.Logic_Null;
        // Only these three steps have scenes; a change to any other non-null step throws in
        // ChangeLogicStep.
        m_LogicScene = new Dictionary<eLogicStep, LogicSceneBase>()
        {
            { eLogicStep.Logic_Login, new LoginSceneLogic() },//Login Scene
            { eLogicStep.Logic_Main, new LogicMainScene() },//Main Scene
            { eLogicStep.Logic_Battle, new LogicBattleScene() }//Battle Scene
        };
    }
}
