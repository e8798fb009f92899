// Stand-in for NGUI's UIScrollBar: a bar whose value is the scroll position.
using UnityEngine;

public class UIScrollBar : UIProgressBar
{
}
