// Stand-in for NGUI's UIButton (with the game's ButtonDataID): a button that can be disabled and carries an id.

public class UIButton : UIButtonColor
{
    /// <summary>
    /// The game's addition: an id the screen attaches to the button (UIMonoBehaviourBase.SetButtonID).
    /// </summary>
    public int ButtonDataID = 0;
}
