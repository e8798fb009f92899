/*
 * Animates one renderer material's color and main-texture tiling and offset over time, then
 * disables itself. Start takes the material from a MeshRenderer, or otherwise a
 * SkinnedMeshRenderer, and remembers its original color. Every color written afterwards is a phase
 * color added to that original. Update measures elapsed time from TimeControl and steps through
 * FadeIn, Max, MaxInStay, Stay and FadeOut, each phase ending at a running sum of the duration
 * fields. OnEnable restarts the sequence from FadeIn.
 */
using UnityEngine;

public class ChangeMatColor : MonoBehaviour
{
    /// <summary>
    /// Phases in the order Update moves through them. Update advances at most one phase per frame,
    /// and in None it does nothing.
    /// </summary>
    public enum ChangeMatState
    {
        None, // 无效
        FadeIn, // 淡入
        Max, // 在最大值
        MaxInStay,  // 普通值与最大值变化过程中
        Stay,   // 普通值
        FadeOut, // 淡出
    }

    /// <summary>
    /// Material found in Start. While it is null, Update returns at once, so the component does
    /// nothing on objects that have neither renderer type.
    /// </summary>
    private Material m_ChangeMat;
    static private string MAT_COLOR = "_Color";
    static private string MAT_UV = "_MainTex";

    public Color StartColor = Color.white;
    public Color MaxColor = Color.white;
    public Color StayColor = Color.white;
    public Color EndColor = Color.white;
    /// <summary>
    /// Material color read once in Start. Every phase color is added to it, so the phase colors act
    /// as offsets on the original instead of replacing it.
    /// </summary>
    private Color oldColor;

    public Vector2 StartTiling = Vector2.one;
    public Vector2 StartOffset = Vector2.zero;

    public Vector2 StayTiling = Vector2.one;
    public Vector2 StayOffset = Vector2.zero;

    public Vector2 EndTiling = Vector2.one;
    public Vector2 EndOffset = Vector2.zero;

    public float FadeInTime = 1.0f;
    public float Durtime = 1.0f;
    public float FadeOutTime = 1.0f;

    // fade in的另一种
    public float MaxStayTime = 1.0f;
    public float MaxFadeStayTime = 1.0f;

    /// <summary>
    /// Time from TimeControl at which the sequence began. Every phase boundary is measured from
    /// this point, not from the start of the current phase.
    /// </summary>
    private float m_StartTime;
    private ChangeMatState m_eState;

	void Start ()
    {
	    // 普通的MeshRender
        MeshRenderer meshRender = GetComponent<MeshRenderer>();
        if( null != meshRender )
        {
            // Reading .material gives this renderer its own material instance, so these changes do
            // not reach other objects that share the asset.
            m_ChangeMat = meshRender.material;
            if( null != m_ChangeMat )
            {
                // 只修改需要修改的部分
                oldColor = m_ChangeMat.GetColor(MAT_COLOR);
                m_ChangeMat.SetColor(MAT_COLOR, StartColor + oldColor);
                m_ChangeMat.SetTextureScale(MAT_UV, StartTiling);
                m_ChangeMat.SetTextureOffset(MAT_UV, StartOffset);
            }

            m_StartTime = TimeControl.Instance.GetTime();
            m_eState = ChangeMatState.FadeIn;
            // Returning here means the SkinnedMeshRenderer is used only when no MeshRenderer is
            // present.
            return;
        }

        SkinnedMeshRenderer skinnedMeshRender = GetComponent<SkinnedMeshRenderer>();
        if( null != skinnedMeshRender )
        {
            m_ChangeMat = skinnedMeshRender.material;
            if( null != m_ChangeMat )
            {
                // 只修改需要修改的部分
                oldColor = m_ChangeMat.GetColor(MAT_COLOR);
                m_ChangeMat.SetColor(MAT_COLOR, StartColor + oldColor);
                m_ChangeMat.SetTextureScale(MAT_UV, StartTiling);
                m_ChangeMat.SetTextureOffset(MAT_UV, StartOffset);
            }

            m_StartTime = TimeControl.Instance.GetTime();
            m_eState = ChangeMatState.FadeIn;
        }
	}
    /// <summary>
    /// Restarts the timing from FadeIn each time the component is enabled, including after FadeOut
    /// has disabled it.
    /// </summary>
    void OnEnable()
    {
        m_StartTime = TimeControl.Instance.GetTime();
        m_eState = ChangeMatState.FadeIn;
    }

    void OnDisable()
    {
        m_StartTime = 0;
        m_eState = ChangeMatState.None;
    }
	
	void Update ()
    {
        if( null == m_ChangeMat )
            return;

        // Elapsed time since m_StartTime. With every duration at 1, FadeIn ends at 1, Max at 2,
        // MaxInStay at 3, Stay at 4 and FadeOut at 5.
        float timeUpDate = TimeControl.Instance.GetTime() - m_StartTime;
        switch( m_eState )
        {
            case ChangeMatState.None:
                break;
            case ChangeMatState.FadeIn:
                {
                    // The ratio is computed only while timeUpDate is below FadeInTime. A
                    // FadeInTime of 0 therefore goes straight to the else branch and never divides
                    // by zero.
                    if( timeUpDate < FadeInTime )
                    {
                        float ratio = timeUpDate / FadeInTime;
                        m_ChangeMat.SetColor( MAT_COLOR, Color.Lerp( StartColor, MaxColor, ratio ) + oldColor);
                        m_ChangeMat.SetTextureScale( MAT_UV, Vector2.Lerp( StartTiling, StayTiling, ratio ) );
                        m_ChangeMat.SetTextureOffset( MAT_UV, Vector2.Lerp( StartOffset, StayOffset, ratio ) );
                    }
                    else
                    {
                        m_ChangeMat.SetColor( MAT_COLOR, MaxColor + oldColor);
                        m_ChangeMat.SetTextureScale( MAT_UV, StayTiling );
                        m_ChangeMat.SetTextureOffset( MAT_UV, StayOffset );
                        m_eState = ChangeMatState.Max;
                    }

                    break;
                }
            case ChangeMatState.Max:
                {
                    if( timeUpDate > FadeInTime + MaxStayTime )
                    {
                        m_eState = ChangeMatState.MaxInStay;
                    }
                    else
                    {
                        m_ChangeMat.SetColor( MAT_COLOR, MaxColor + oldColor);
                        m_ChangeMat.SetTextureScale( MAT_UV, StayTiling );
                        m_ChangeMat.SetTextureOffset( MAT_UV, StayOffset );
                    }

                    break;
                }
            case ChangeMatState.MaxInStay:
                {
                    if( timeUpDate < FadeInTime + MaxStayTime + MaxFadeStayTime )
                    {
                        // Time into this phase divided by its length. With FadeInTime 1,
                        // MaxStayTime 1, MaxFadeStayTime 2 and timeUpDate 3, ratio is (3 - 1 - 1)
                        // / 2 = 0.5, halfway from MaxColor to StayColor. Tiling and offset stay at
                        // the Stay values.
                        float ratio = (timeUpDate - FadeInTime - MaxStayTime) / MaxFadeStayTime;
                        m_ChangeMat.SetColor( MAT_COLOR, Color.Lerp( MaxColor, StayColor, ratio ) + oldColor);
                        m_ChangeMat.SetTextureScale( MAT_UV, StayTiling );
                        m_ChangeMat.SetTextureOffset( MAT_UV, StayOffset );
                    }
                    else
                    {
                        m_ChangeMat.SetColor( MAT_COLOR, StayColor + oldColor);
                        m_ChangeMat.SetTextureScale( MAT_UV, StayTiling );
                        m_ChangeMat.SetTextureOffset( MAT_UV, StayOffset );
                        m_eState = ChangeMatState.Stay;
                    }

                    break;
                }
            case ChangeMatState.Stay:
                {
                    if( timeUpDate >= FadeInTime + MaxStayTime + MaxFadeStayTime + Durtime )
                    {
                        m_eState = ChangeMatState.FadeOut;
                    }

                    break;
                }
            case ChangeMatState.FadeOut:
                {
                    float endTime = FadeInTime + MaxStayTime + MaxFadeStayTime + Durtime;
                    if( timeUpDate < endTime + FadeOutTime )
                    {
                        float ratio = (timeUpDate - endTime) / FadeOutTime;
                        m_ChangeMat.SetColor( MAT_COLOR, Color.Lerp( StayColor, EndColor, ratio ) + oldColor);
                        m_ChangeMat.SetTextureScale( MAT_UV, Vector2.Lerp( StayTiling, EndTiling, ratio ) );
                        m_ChangeMat.SetTextureOffset( MAT_UV, Vector2.Lerp( StayOffset, EndOffset, ratio ) );
                    }
                    else
                    {
                        m_ChangeMat.SetColor( MAT_COLOR, EndColor + oldColor);
                        m_ChangeMat.SetTextureScale( MAT_UV, EndTiling );
                        m_ChangeMat.SetTextureOffset( MAT_UV, EndOffset );
                        m_eState = ChangeMatState.None;
                        // Disabling stops Update and runs OnDisable, which sets the state to None.
                        // Enabling the component again replays the sequence through OnEnable.
                        this.enabled = false;
                    }
                    break;
                }
        }
	}
}
