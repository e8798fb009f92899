using UnityEngine;

/// <summary>
/// Opens the screens: loads the view named after the screen's type followed by _uipkg, puts a copy
/// named exactly as the type under the UI root (tip panels under UIRoot/Tip, a layer above) and
/// gives it a UIMonoBehaviourBase where the view has none, so UILogicManager binds the screen's
/// logic. A screen already open is not opened twice.
/// </summary>
public class PanelManager : Singleton<PanelManager>
{
    private Transform m_Root;
    private Transform m_TipRoot;

    public void CreatePanel(EUILogicType type)
    {
        LoadPanel(type, false);
    }

    public void CreateTipPanel(EUILogicType type, object arg = null)
    {
        LoadPanel(type, true);
    }

    public void CloseTipPanel(string panelName)
    {
        Transform panel = GetRoot(true).Find(panelName);
        if (panel != null)
        {
            Object.Destroy(panel.gameObject);
        }
    }

    /// <summary>
    /// Closes every normal panel; tip panels (a transition that covers the switch) stay.
    /// </summary>
    public void CloseAllPanel()
    {
        foreach (Transform panel in GetRoot(false))
        {
            if (panel != m_TipRoot)
            {
                Object.Destroy(panel.gameObject);
            }
        }
    }

    private void LoadPanel(EUILogicType type, bool tip)
    {
        string pkgName = UILogicManager.GetUIName(type) + "_uipkg";
        Singleton<DependResourceManager>.Instance.CreateResource(pkgName, () =>
        {
            ShowPanel(type, tip, true);
        });
    }

    private void ShowPanel(EUILogicType type, bool tip, bool lookAgain)
    {
        string panelName = UILogicManager.GetUIName(type);
        string pkgName = panelName + "_uipkg";
        Transform parent = GetRoot(tip);
        if (parent.Find(panelName) != null)
        {
            // One already open stays. One closed just before is destroyed at the end of the
            // frame, so look again a frame later (the loader calls back in its next Update).
            if (lookAgain)
            {
                Singleton<AssetManager>.Instance.LoadLocalResource(EAssetType.UI, pkgName, (t, n, obj, id, param) =>
                {
                    ShowPanel(type, tip, false);
                }, null, null);
            }
            return;
        }
        GameObject template = Singleton<ResourceManager>.Instance.GetResource(pkgName) as GameObject;
        if (template == null)
        {
            Debug.LogError("PanelManager: no view " + pkgName);
            return;
        }
        // The copy stays inactive until it is named, so UIMonoBehaviourBase.Awake finds its logic.
        template.SetActive(false);
        GameObject panel = Object.Instantiate(template);
        panel.name = panelName;
        panel.transform.parent = parent;
        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        if (panel.GetComponent<UIMonoBehaviourBase>() == null)
        {
            panel.AddComponent<UIMonoBehaviourBase>();
        }
        panel.SetActive(true);
    }

    private Transform GetRoot(bool tip)
    {
        if (m_Root == null)
        {
            GameObject root = new GameObject("UIRoot");
            root.AddComponent<UIRoot>();
            Object.DontDestroyOnLoad(root);
            m_Root = root.transform;
            GameObject tipRoot = new GameObject("Tip");
            tipRoot.transform.parent = m_Root;
            m_TipRoot = tipRoot.transform;
        }
        return tip ? m_TipRoot : m_Root;
    }
}
