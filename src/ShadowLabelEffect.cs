/*
 * Adds a drop shadow to the UILabel on the same object. Start creates a child label that copies
 * the parent's font, spacing, effects, size and pivot, tints it shadowColor, offsets it offsetY on
 * the local y axis and gives it a depth one below the parent. The parent's TextUpdateAction then
 * copies each new text into the shadow. Nothing is created when the object has no UILabel.
 */
using UnityEngine;
public class ShadowLabelEffect : MonoBehaviour {
    private UILabel ShadowLabel;
    private UILabel parentLabel;
    
    /// <summary>
    /// Vertical offset of the shadow in local units; the default of -3 places it 3 units below the
    /// text.
    /// </summary>
    public float offsetY = -3f;
    public Color shadowColor = Color.gray;
	// Use this for initialization
	void Start () {
        parentLabel = gameObject.GetComponent<UILabel>();
        if (parentLabel != null)
        {
            GameObject l_Go = new GameObject();
            l_Go.transform.parent = transform;
            l_Go.transform.localPosition = new Vector3(0, this.offsetY, 0);
            l_Go.transform.localScale = Vector3.one;
            l_Go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            ShadowLabel = l_Go.AddComponent<UILabel>();
            CopyLabel(ShadowLabel, parentLabel);
            ShadowLabel.color = shadowColor;
            // This assignment replaces any handler already stored in TextUpdateAction.
            parentLabel.TextUpdateAction = delegate()
            {
                ShadowLabel.text = parentLabel.text;
            };
            l_Go.transform.localPosition = new Vector3(0, this.offsetY, 0);
        }
	}
    /// <summary>
    /// Colour is not copied here; Start sets the shadow colour after this call.
    /// </summary>
    private void CopyLabel(UILabel newl, UILabel parent)
    {
        newl.ambigiousFont = parent.ambigiousFont;
        newl.fontSize = parent.fontSize;
        newl.fontStyle = parent.fontStyle;
        newl.overflowMethod = parent.overflowMethod;
        newl.useFloatSpacing = parent.useFloatSpacing;
        newl.floatSpacingX = parent.floatSpacingX;
        newl.floatSpacingY = parent.floatSpacingY;
        newl.spacingX = parent.spacingX;
        newl.spacingY = parent.spacingY;
        newl.maxLineCount = parent.maxLineCount;
        newl.supportEncoding = parent.supportEncoding;
        newl.applyGradient = parent.applyGradient;
        newl.gradientBottom = parent.gradientBottom;
        newl.gradientTop = parent.gradientTop;
        newl.effectStyle = parent.effectStyle;
        newl.effectColor = parent.effectColor;
        newl.effectDistance = parent.effectDistance;
        // A depth one below the parent makes the shadow draw behind the original text.
        ShadowLabel.depth = parent.depth - 1;
        newl.text = parent.text;
        newl.width = parent.width;
        newl.height = parent.height;
        newl.pivot = parent.pivot;
    }
}
