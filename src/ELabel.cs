/*
 * Lays out a string of text mixed with emoticon codes as separate child label and sprite objects,
 * wrapping at a fixed pixel width. Assigning estring runs CreateELabel. It first cuts the text
 * into pieces in mStrList through Split, isNeedNewLine and GetSplitPos, measuring widths with
 * GetPerCharLength on text that DisplayStr has stripped of markup. It then walks the pieces,
 * creating a sprite for each emoticon code and a label for the rest. A cursor advances along the
 * row and drops by mPadding when the row fills. Set isme, isEquipment, equipmentStr,
 * equipmentQuality and wight before estring, since CreateELabel reads them.
 */
using UnityEngine;
using System.Collections;

public class ELabel : MonoBehaviour {

    /// <summary>
    /// Running measured width used only while cutting pieces in Split; it restarts at 0 each time a
    /// piece is cut at the wrap width.
    /// </summary>
    int mOffset = 0;
    /// <summary>
    /// Placement cursor for the next child; on wrap x returns to 0 and mOffsety drops by mPadding.
    /// </summary>
    int mOffsetx = 0;
    int mOffsety = 0;

    /// <summary>
    /// Set once any placed piece reaches mNextline; after that no right shift is applied and wight
    /// reports mNextline.
    /// </summary>
    bool mNeedNewLine = false;
    bool mIsEquipment = false;

    int mEquipmentQuality = 0;

    public GameObject mLabel;
    public GameObject mSprite;

    /** 大写字母 */
    string muppercase = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    /** 小写字母 */
    string mlowcase = "abcdefghijklmnopqrstuvwxyz";
    /** 数字 */
    string mnumber = "0123456789";
    /** 特殊字符 */
    string mspeicalstr = " ,./?:@+-*/&][";

    /** 26大小写字母的宽度 */
    int[] muppersize = new int[] { 22, 19, 20, 20, 19, 17, 22, 20, 8, 22, 19, 16, 24, 20, 22, 19, 22, 20, 19, 17, 20, 20, 27, 20, 20, 18 };
    /// <summary>
    /// Each width array is indexed like its character string, so the width of mlowcase[i] is
    /// mlowsize[i].
    /// </summary>
    int[] mlowsize = new int[] { 18, 18, 16, 18, 16, 18, 18, 18, 7, 7, 18, 7, 25, 18, 18, 18, 18, 17, 17, 15, 18, 17, 21, 17, 19, 16 };
    int[] mnumbersize = new int[] { 20, 10, 20, 20, 20, 20, 20, 20, 20, 20 };
    int[] mspecialsize = new int[] { 7, 8, 9, 8, 15, 8, 27, 16, 12, 8, 20, 20, 8, 8 };

    /** 21个表情代码 */
    string[] mETextCode = new string[] { "::01", "::02", "::03", "::04", "::05", "::06", "::07", "::08", "::09", "::10", "::11", "::12", "::13", "::14", "::15", "::16", "::17", "::18", "::19", "::20", "::21" };
    string[] mEEName = new string[] { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12", "13", "14", "15", "16", "17", "18", "19", "20", "21" };

    /** 表情特殊字符 */
    string mSpecialStr = "::";

    /// <summary>
    /// Width given to any character not in the four lookup strings, and the per-character width
    /// used to size each label.
    /// </summary>
    int mFontSize_w = 24;
    int mFontSize_h = 24;
    int mSpriteSize = 36;

    int mPadding = 36;             //换行高度
    /// <summary>
    /// Wrap width in pixels, set through the wight setter; both cutting and placement compare
    /// against it.
    /// </summary>
    int mNextline = 550;    

    bool mIsme = true;

    string mEquipmentStr ="";

    System.Collections.ArrayList mStrList = new System.Collections.ArrayList();

    /// <summary>
    /// Setting this builds the children at once, so the other setters must already have run.
    /// </summary>
    public string estring
    {
        set { CreateELabel(value); }
    }

    public int offsetX
    {
        get { return mOffsetx; }
    }

    public int offsety
    {
        get { return mOffsety; }
    }

    /// <summary>
    /// Reports the width the content takes: the full wrap width if any row wrapped, else how far
    /// the single row reaches.
    /// </summary>
    public int wight
    {
        get
        {
            if (mNeedNewLine)
                return mNextline;
            return mOffsetx; 
        }
        set { mNextline = value; }
    }

    public int padding
    {
        get { return mPadding; }
    }

    public bool isme
    {
        set { mIsme = value; }
    }

    public bool isEquipment
    {
        set { mIsEquipment = value; }
    }

    public string equipmentStr
    {
        set { mEquipmentStr = value; }
    }

    public int equipmentQuality
    {
        set { mEquipmentQuality = value; }
    }

    void CreateELabel(string s)
    {
        // Line breaks are dropped because rows are broken here purely by measured width.
        s = s.Replace("\n", string.Empty).Replace("\r", string.Empty);
        mOffset = 0;
        mOffsetx = 0;
        mNeedNewLine = false;
        mStrList.Clear();

        // Only the first occurrence is pulled out and put first in the list, so the equipment text
        // is always laid out first; AddLabel later recognises it by equality.
        if (mIsEquipment && s.Contains(mEquipmentStr))
        {
            mStrList.Add(mEquipmentStr);
            mOffset += CalcStringLength(mEquipmentStr);
            s = s.Remove(s.IndexOf(mEquipmentStr), mEquipmentStr.Length);
        }
        Split(s);

        foreach (string ss in mStrList )
        {
            // A piece that exactly matches one of the 21 codes becomes a sprite named by the two
            // characters after "::", e.g. "::07" gives "07".
            if (isETextCode(ss))
            {
                AddSprite(ss.Substring(mSpecialStr.Length, 2));
            }
            else
            {
                AddLabel(ss);
            }
        }

        if (mNeedNewLine)
        {
        }
        else
        {
            // With one unwrapped row, the whole object moves right by mNextline - mOffsetx so the
            // row ends at the wrap width; e.g. 550 - 130 moves it 420 px.
            if (mIsme)
            {
                Vector3 pos = this.transform.localPosition;
                this.transform.localPosition = new Vector3(pos.x + mNextline - mOffsetx, pos.y, pos.z);
            }
        }
    }

    /// <summary>
    /// Each label is sized at 24 px per visible character, e.g. "[u]ab[/u]" shows "ab" and gets
    /// width 48. It is placed at the cursor with a left pivot, and the cursor then advances by the
    /// measured width. If that reaches mNextline, the next child starts a new row at x 0, while
    /// this piece stays on the old row.
    /// </summary>
    void AddLabel(string s)
    {
        if (mLabel == null) return;
        GameObject obj = Instantiate<GameObject>(mLabel);
        UILabel label = obj.GetComponent<UILabel>();
        if (label != null)
        {
            DisplayStr(s);
            label.width = mFontSize_w * displayStr.Length;
            label.height = mFontSize_h;
            label.pivot = UIWidget.Pivot.Left;
            label.transform.localScale = Vector3.one;
            label.text = s;
            obj.transform.parent = this.transform;
            obj.transform.localPosition = new Vector3(mOffsetx, mOffsety, 0);
            obj.transform.localScale = Vector3.one;
            obj.name = "word";
            obj.SetActive(true);
            mOffsetx += Mathf.RoundToInt(CalcStringLength(s));
            if (mOffsetx >= mNextline)
            {
                mOffsety -= mPadding;
                mOffsetx = 0;
                mNeedNewLine = true;
            }

            Color c = Color.white;
            // Only the equipment piece is underlined and coloured by quality; values outside 0 to
            // 5 keep white.
            if (s.Equals(mEquipmentStr))
            {
                switch (mEquipmentQuality)
                {
                    case 0:
                        c = new Color(54 / 255.0f, 67 / 255.0f, 80 / 255.0f);
                        break;
                    case 1:
                        c = new Color(6 / 255.0f, 199 / 255.0f, 0 / 255.0f);
                        break;
                    case 2:
                        c = new Color(91 / 255.0f, 166 / 255.0f, 250 / 255.0f);
                        break;
                    case 3:
                        c = new Color(211 / 255.0f, 106 / 255.0f, 255 / 255.0f);
                        break;
                    case 4:
                        c = Color.red;
                        break;
                    case 5:
                        c = new Color(252 / 255.0f, 210 / 255.0f, 34 / 255.0f);
                        break;

                }
                label.text = string.Format("[u]{0}[/u]", s);
                label.color = c;
            }
           
        }
    }

    /// <summary>
    /// Each emoticon is a fixed 36 px square, so the cursor advances by mSpriteSize and wraps by
    /// the same rule as labels.
    /// </summary>
    void AddSprite(string s)
    {
        if (mSprite == null) return;
        GameObject obj = Instantiate<GameObject>(mSprite);
        UISprite us = obj.GetComponent<UISprite>();
        if (us != null)
        {
            us.pivot = UIWidget.Pivot.Left;
            us.width = mSpriteSize;
            us.height = mSpriteSize;
            us.transform.localScale = Vector3.one;
            us.spriteName = s;
            obj.transform.parent = this.transform;
            obj.transform.localPosition = new Vector3(mOffsetx, mOffsety, 0);
            obj.transform.localScale = Vector3.one;
            obj.name = "sprite";
            obj.SetActive(true);
            mOffsetx += mSpriteSize;
            if (mOffsetx >= mNextline)
            {
                mOffsety -= mPadding;
                mOffsetx = 0;
                mNeedNewLine = true;
            }
        }
    }

    /// <summary>
    /// Cuts text around emoticon codes, e.g. "hi::03yo" gives "hi", "::03", "yo". A "::" whose
    /// four-character slice matches no code is kept as a text piece. If fewer than four characters
    /// remain from "::", the whole rest is treated as text. Each text piece goes through
    /// isNeedNewLine, which may cut it further.
    /// </summary>
    void Split(string str)
    {
        if (string.IsNullOrEmpty(str)) return;
        
        string s;
        int pos = str.IndexOf(mSpecialStr);
        if (pos != -1)
        {
            // 判断截取点是否合法
            if (str.Length >= pos + 4)
            {
                s = str.Substring(0, pos);
                if (s.CompareTo("") != 0)
                {
                    isNeedNewLine(s);
                }

                s = str.Substring(pos, 4);
                if (isETextCode(s))
                {
                    mOffset += mSpriteSize;
                    mStrList.Add(s);
                    s = str.Substring(pos + 4, str.Length - (pos + 4));            
                }
                else
                {
                    isNeedNewLine(s);
                    s = str.Substring(pos + 4, str.Length - (pos + 4));  
                }

                Split(s);
            }
            else
            {
                isNeedNewLine(str);
            }
        }
        else
        {
            isNeedNewLine(str);
        }
    }

    /// <summary>
    /// Visible text produced by DisplayStr; CalcStringLength and AddLabel read it right after
    /// calling DisplayStr.
    /// </summary>
    string displayStr = "";

    /// <summary>
    /// Strips [u], [/u] and six-hex-digit colour tags, rescanning after each removal. Each round
    /// looks only at the first '['; if it opens no recognised tag, scanning stops and any later
    /// tags stay in.
    /// </summary>
    void DisplayStr(string str)
    {
        displayStr = str;
        int pos = str.IndexOf('[');
        if (pos == -1) return;

        if (displayStr.Length > pos + 2 && displayStr[pos+2] == ']')
	    {
            if (displayStr.Substring(pos,3).Equals("[u]"))
		    {
	            displayStr = displayStr.Remove(pos,3);
		        DisplayStr(displayStr);
                return;
		    }		     
	    }

        if (displayStr.Length > pos + 3 && displayStr[pos + 3] == ']')
        {
            if (displayStr.Substring(pos, 4).Equals("[/u]"))
            {
                displayStr = displayStr.Remove(pos, 4);
                DisplayStr(displayStr);
                return;
            }
        }

        if (displayStr.Length > pos + 7 && displayStr[pos + 7] == ']')
        {
            string temp = displayStr.Substring(pos + 1, 6);
            // The colour tag counts only when parsing and re-encoding its digits gives back the
            // same six characters in upper case.
            string tempCheck = NGUIText.EncodeColor24(NGUIText.ParseColor24(displayStr,pos+1));

            if (tempCheck == temp.ToUpper())
            {
                displayStr = displayStr.Remove(pos, 8);
                DisplayStr(displayStr);
                return;
            }
        }
    }

    /// <summary>
    /// Adds the piece's width to the running total and cuts it when the wrap width is reached.
    /// Example: total 540 and wrap 550 with "AB" (22 + 19): the total is 581. GetSplitPos(str, 540)
    /// reaches 562 at the first character and returns 1, so "A" is kept and "B" is split again from
    /// a zero total.
    /// </summary>
    void isNeedNewLine(string str)
    {
        int length = CalcStringLength(str);
        mOffset += length;
        if (mOffset >= mNextline)
        {
            int pos = GetSplitPos(str, mOffset -length);
            mStrList.Add(str.Substring(0, pos));
            str = str.Substring(pos, str.Length - pos);
            mOffset = 0;
            Split(str);
        }
        else
        {
            mStrList.Add(str);
        }
    }

    /// <summary>
    /// Returns how many characters, counted on from width n, make the row reach mNextline, or 0 if
    /// it never does.
    /// </summary>
    int GetSplitPos(string str, int n)
    {
        int length = n;
        for (int i = 0; i < str.Length; i++ )
        {
           length += GetPerCharLength(str[i]);
           if (length >= mNextline)
           {
               return i + 1;
           }
        }

        return 0;
    }

    /// <summary>
    /// Measures the visible text only, so markup adds no width; this also overwrites the displayStr
    /// field.
    /// </summary>
    int CalcStringLength(string str)
    {
        int length = 0;
        DisplayStr(str);
        str = displayStr;
        for (int i = 0; i < str.Length; i++)
        {
            length += GetPerCharLength(str[i]);
        }

        return length;
    }

    /// <summary>
    /// Looks up the character in capitals, small letters, digits and then symbols; the first match
    /// gives its width.
    /// </summary>
    int GetPerCharLength(char ch)
    {
        for ( int i = 0; i < muppercase.Length; i++ )
        {
            if (ch == muppercase[i])
                return muppersize[i];
        }
        for (int i = 0; i < mlowcase.Length; i++)
        {
            if (ch == mlowcase[i])
                return mlowsize[i];
        }
        for (int i = 0; i < mnumber.Length; i++)
        {
            if (ch == mnumber[i])
                return mnumbersize[i];
        }
        for (int i = 0; i < mspeicalstr.Length; i++)
        {
            if (ch == mspeicalstr[i])
                return mspecialsize[i];
        }

        return mFontSize_w;
    }

    bool isETextCode(string s)
    {
        for (int i = 0; i < mETextCode.Length; i++)
        {
            if (s.CompareTo(mETextCode[i]) == 0)
            {
                return true;
            }
        }
        return false;
    }
}
