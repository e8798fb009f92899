/// <summary>
/// One logic step of GameManager. Active loads its scene; once the level is in, isInit is set and
/// OnInit runs, and from then on GameManager calls Update every frame.
/// </summary>
public abstract class LogicSceneBase
{
    public bool isInit = false;

    public virtual void OnInit()
    {
    }

    public virtual void OnDestroy()
    {
    }

    public virtual void Active()
    {
    }

    public virtual void Deactive()
    {
        isInit = false;
        OnDestroy();
    }

    /// <summary>
    /// SceneManager's callback: the level load has been started.
    /// </summary>
    public virtual void LoadSceneFinish()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// AppMain.OnLevelWasLoaded: the level is in.
    /// </summary>
    public virtual void OnLevelLoadEnd(int level)
    {
        isInit = true;
        OnInit();
    }

    protected void LoadScene(string sceneName)
    {
        SceneManager.Instance.CreateScene(new SceneInfo(sceneName, LoadSceneFinish));
    }
}
