// Stand-in for NGUI's UIDrawCall: only its clipping kinds, which a panel reports.
public class UIDrawCall
{
    public enum Clipping
    {
        None,
    }
}
