using UnityEngine;

/// <summary>
/// The logic of one screen. Its panel's UIMonoBehaviourBase binds it in Awake and unbinds it in
/// OnDestroy, so mono is null while the screen is closed.
/// </summary>
public abstract class UILogicBase
{
    public Transform transform;
    public GameObject gameObject;
    public UIMonoBehaviourBase mono;

    public virtual void Awake(UIMonoBehaviourBase uibase)
    {
        mono = uibase;
        gameObject = uibase.gameObject;
        transform = uibase.transform;
    }

    public virtual void Destroy()
    {
        mono = null;
        gameObject = null;
        transform = null;
    }

    /// <summary>
    /// Destroys the panel; nothing happens when it is not open.
    /// </summary>
    public virtual void CloseUI()
    {
        if (gameObject != null)
        {
            Object.Destroy(gameObject);
        }
    }

    public virtual void Show()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(true);
        }
    }

    public virtual void Hide()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
}
