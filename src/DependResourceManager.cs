using System;

/// <summary>
/// Loads a UI package (a screen's name followed by _uipkg) with what it depends on, then registers
/// it with ResourceManager. In resource-path mode a view holds its atlases and fonts, so it loads
/// alone.
/// </summary>
public class DependResourceManager : Singleton<DependResourceManager>
{
    public void CreateResource(string name, Action onLoaded)
    {
        Singleton<ResourceManager>.Instance.CreateResource(name, (id, param) =>
        {
            if (onLoaded != null)
            {
                onLoaded();
            }
        });
    }

    public void ReleaseResource(string name)
    {
        Singleton<ResourceManager>.Instance.ReleaseResource(name);
    }

    /// <summary>
    /// Reads the bundle dependency list; resource-path mode has none.
    /// </summary>
    public void InitDependInfo()
    {
    }
}
