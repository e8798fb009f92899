// Stand-in for NGUI's NGUIText: the colour codes of label markup ("[RRGGBB]").
using UnityEngine;

public static class NGUIText
{
    /// <summary>
    /// The colour written as 6 hex digits at text[offset]; a digit that isn't hex counts as 0.
    /// </summary>
    public static Color ParseColor24(string text, int offset)
    {
        int r = (HexDigit(text, offset) << 4) | HexDigit(text, offset + 1);
        int g = (HexDigit(text, offset + 2) << 4) | HexDigit(text, offset + 3);
        int b = (HexDigit(text, offset + 4) << 4) | HexDigit(text, offset + 5);
        return new Color(r / 255f, g / 255f, b / 255f, 1f);
    }

    /// <summary>
    /// The colour as 6 upper-case hex digits, "RRGGBB".
    /// </summary>
    public static string EncodeColor24(Color c)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
        return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
    }

    private static int HexDigit(string text, int index)
    {
        if (text == null || index < 0 || index >= text.Length)
        {
            return 0;
        }
        char ch = text[index];
        if (ch >= '0' && ch <= '9')
        {
            return ch - '0';
        }
        if (ch >= 'a' && ch <= 'f')
        {
            return ch - 'a' + 10;
        }
        if (ch >= 'A' && ch <= 'F')
        {
            return ch - 'A' + 10;
        }
        return 0;
    }
}
