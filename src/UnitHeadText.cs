/*
 * Plays a head-top text pop animation with NGUI tweens chained by method name. First comes a scale
 * tween to mVOldScale * m_fScale over Durtime * (1 - m_TS1Prop) with ease-out, for example 0.3 *
 * 0.4 = 0.12 s. After Alivetime it shrinks to ScaleFromFactor of the old scale while alpha fades
 * to zero over fadeOutTime. One more Alivetime wait follows before the object hides and destroys
 * itself. Each stage names the next through callWhenFinished with this object as eventReceiver, so
 * renaming a stage method breaks the chain.
 */
using UnityEngine;


public class     UnitHeadText : MonoBehaviour
{
    public  int     FontSize = 48;

    public  float   ScaleFromFactor = 0.3f;
    public  float   PositionFromFactor = 0.8f;
    public  float   FinalPositionFromFactor = 1.5f;
    public  float   Durtime = 0.3f;
    public  float   Alivetime = 0.2f;
    public  float   Alphatime = 0.5f;
    public float fadeOutTime = 0.5f;
    public  float   ExtendFactor = 1.2f;

    public Color AddHPGraTop = Color.green;
    public Color AddHPGraBtm = Color.green;
    public Color AddHPEffCol = Color.black;

    public Color AddSPGraTop = Color.yellow;
    public Color AddSPGraBtm = Color.yellow;
    public Color AddSPEffCol = Color.black;

    public Color DecHPGraTop = Color.red;
    public Color DecHPGraBtm = Color.red;
    public Color DecHPEffCol = Color.black;


    public Color MissGraTop = Color.red;
    public Color MissGraBtm = Color.red;
    public Color MissEffCol = Color.black;

    #region 需要与UnitHeadText中得参数一致
    private float m_TS1Factor = 1.8f;
    private float m_TS1Prop = 0.6f;

    public void     Active(bool bActive)
    {
        gameObject.SetActive(bActive);
    }
    #endregion

    private Vector3 mVOldPos;
    private Vector3 mVOldScale;

    public Transform mBindBone = null;

    private float m_fScale;

    private void ScaleHeadTopTextWhenFinish1()
    {
        TweenScale ts = TweenScale.Begin(gameObject, Durtime * (1.0f - m_TS1Prop), mVOldScale * m_fScale);

        ts.callWhenFinished = "ScaleHeadTopTextWhenFinish2";
        ts.eventReceiver = gameObject;
        ts.method = UITweener.Method.EaseOut;
    }

    /// <summary>
    /// The scale and alpha tweens share the same delay and duration, so the text shrinks and fades
    /// together.
    /// </summary>
    private void ScaleHeadTopTextWhenFinish2()
    {
        TweenScale.Begin(gameObject, fadeOutTime, mVOldScale * ScaleFromFactor).delay = Alivetime;

        TweenAlpha ta = TweenAlpha.Begin(gameObject, fadeOutTime, 0.0f);
        ta.callWhenFinished = "ColorHeadTopTextWhenFinish";
        ta.eventReceiver = gameObject;
        ta.delay = Alivetime;
    }

    /// <summary>
    /// Waits one more Alivetime after the fade, 0.2 s by default, before hiding.
    /// </summary>
    private void ColorHeadTopTextWhenFinish()
    {
        Invoke("DelayHide", Alivetime);
    }

    /// <summary>
    /// Deactivates first so the text disappears at once, because Destroy takes effect only at the
    /// end of the frame.
    /// </summary>
    private void DelayHide()
    {
        Active(false);
        Destroy(gameObject);
    }
}
