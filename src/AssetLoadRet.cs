/// <summary>
/// What AssetManager.LoadLocalResource returns: the id the load's callback will carry.
/// </summary>
public class AssetLoadRet
{
    public int id;
}
