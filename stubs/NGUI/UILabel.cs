// Stand-in for NGUI's UILabel (with the game's TextUpdateAction): a widget holding a text and how it is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Outline,
    }

    public enum Overflow
    {
        ShrinkContent,
    }

    /// <summary>
    /// The game's addition: called after every change of text (ShadowLabelEffect keeps its shadow in step).
    /// </summary>
    public System.Action TextUpdateAction;

    private string mText = "";

    public UnityEngine.Object ambigiousFont;
    public int fontSize = 16;
    public FontStyle fontStyle = FontStyle.Normal;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public bool useFloatSpacing = false;
    public float floatSpacingX = 0f;
    public float floatSpacingY = 0f;
    public int spacingX = 0;
    public int spacingY = 0;
    public int maxLineCount = 0;
    public bool supportEncoding = true;
    public bool applyGradient = false;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = new Vector2(1f, 1f);

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null)
            {
                value = "";
            }
            if (mText == value)
            {
                return;
            }
            mText = value;
            if (TextUpdateAction != null)
            {
                TextUpdateAction();
            }
        }
    }
}
