/// <summary>
/// Holds one global integer per attribute slot in a singleton array; Reset zeroes it.
/// </summary>
public class GlobalAtt : Singleton<GlobalAtt>
{
    public int[] GAtt = new int[(int)EAttType.EAttType_Normal_MaxNum];
    public void Reset()
    {
        GAtt = new int[(int)EAttType.EAttType_Normal_MaxNum];
    }

    public int GetGlobalAtt(EAttID type)
    {
        return GAtt[(int)type];
    }
}
