// Stand-in for NGUI's TypewriterEffect (with the game's SetFullText): types a label's text out 20 characters a second.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    private string mFullText = null;
    private float mShown = 0f;
    private bool mTyping = false;

    /// <summary>
    /// The game's addition: the text to type out (by default the label's text when typing starts).
    /// </summary>
    public void SetFullText(string text)
    {
        mFullText = text ?? "";
    }

    /// <summary>
    /// Empties the label and types the full text again from its first character.
    /// </summary>
    public void ResetToBeginning()
    {
        UILabel label = GetComponent<UILabel>();
        if (mFullText == null)
        {
            mFullText = label != null ? label.text : "";
        }
        mShown = 0f;
        mTyping = true;
        if (label != null)
        {
            label.text = "";
        }
    }

    protected virtual void Start()
    {
        if (mFullText == null)
        {
            ResetToBeginning();
        }
    }

    protected virtual void Update()
    {
        if (!mTyping)
        {
            return;
        }
        UILabel label = GetComponent<UILabel>();
        mShown += 20 * Time.unscaledDeltaTime;
        int count = Mathf.Min(mFullText.Length, (int)mShown);
        if (label != null)
        {
            label.text = mFullText.Substring(0, count);
        }
        if (count >= mFullText.Length)
        {
            mTyping = false;
        }
    }
}
