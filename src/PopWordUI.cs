using UnityEngine;

/// <summary>
/// The floating message layer: opened with the title screen and kept. Each Pop clones the template
/// label, lets it float up and fade, and destroys it.
/// </summary>
public class PopWordUI : UILogicBase
{
    private static PopWordUI _instance;
    public static PopWordUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PopWordUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// LoginUI calls this on every opening; the layer is made once. It is a tip panel, above the
    /// screens, so closing all panels (the language switch) keeps it.
    /// </summary>
    public void Open()
    {
        if (mono != null)
        {
            return;
        }
        PanelManager.Instance.CreateTipPanel(EUILogicType.PopWordUI);
    }

    public void Pop(string text)
    {
        Pop(text, Color.white);
    }

    /// <summary>
    /// The text is shown as given, so NGUI colour markup such as "[00ff00]" keeps its colour.
    /// Nothing shows before the layer is open.
    /// </summary>
    public void Pop(string text, Color color)
    {
        if (mono == null)
        {
            return;
        }
        GameObject item = transform.Find("item").gameObject;
        GameObject go = GameObject.Instantiate(item);
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = item.transform.localPosition;
        go.SetActive(true);
        UILabel label = go.GetComponent<UILabel>();
        label.text = text;
        label.color = color;

        // It rises 120 units, and fades after 0.8 s; it is destroyed once both tweens are done.
        TweenPosition tp = go.GetComponent<TweenPosition>();
        tp.from = go.transform.localPosition;
        tp.to = go.transform.localPosition + new Vector3(0, 120, 0);
        tp.ResetToBeginning();
        tp.PlayForward();
        TweenAlpha ta = go.GetComponent<TweenAlpha>();
        ta.from = 1;
        ta.to = 0;
        ta.delay = 0.8f;
        ta.ResetToBeginning();
        ta.PlayForward();
        GameObject.Destroy(go, 1.5f);
    }
}
