// Stand-in for NGUI's UIScrollBar: a bar whose value is the scroll position.

public class UIScrollBar : UIProgressBar
{
}
