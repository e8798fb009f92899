/*
 * Represents one battle unit on top of Life: identity fields, root and model transforms, a
 * waypoint mover, legacy Animation playback, head-top name, blood bar and floating text, and
 * counted resource loading. UpdateUnitState is the per-tick entry. In Move it calls
 * UpdateMoveState, which consumes the m_vMovePath set by StartMove and ends through StopMove,
 * where the optional completion callback runs. Position, Rotation and Scale forward to
 * rootTransform and fall back to defaults when it is absent. Resources are requested per name and
 * counted back in callbacks until the list length is reached. ReleaseResource destroys created
 * objects, marks the unit released and frees otherResourceList entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Unit : Life
{
    /// <summary>
    /// Current state. Within this class it is written only by setLifeState, which also keeps the
    /// previous value in m_eunitStateLast.
    /// </summary>
    public    ELifeState  m_eUnitState;
    public float m_modelRadius = 0.5f;

    public   bool  isBoss = false;

    #region 成员函数
    /// <summary>
    /// The base version only sets isInstanceOk to true.
    /// </summary>
    public virtual  void  Instance()
    {
        isInstanceOk = true;
    }

    public float m_modelHeight = 0.0f;
    public Quaternion tempRotation;
    public Vector3 tempPosition = Vector3.zero;
    /// <summary>
    /// Does nothing until modelTransform is assigned. Idle does nothing, Move advances along the
    /// path, and any other state, including None after ReleaseResource, is ignored. fCurrtime is
    /// only passed on.
    /// </summary>
    public  void UpdateUnitState(float fCurrtime)
    {
        if (modelTransform == null)
        {
            return;
        }
        ELifeState eState = this.getLifeState();

        switch (eState)
        {
            case ELifeState.Idle:
                {
                }
                break;
            case ELifeState.Move:
                {
                    UpdateMoveState(fCurrtime);
                }
                break;
        }
    }

    #endregion
    #region 移動
    /// <summary>
    /// Pending waypoints, consumed from index 0. StartMove stores the caller's list reference
    /// rather than a copy, so the caller's list empties as the unit walks.
    /// </summary>
    public List<Vector3> m_vMovePath = new List<Vector3> ();



    /// <summary>
    /// Returns true when there is no Animation component or the name is null or empty, whereas
    /// IsPlaying below returns false without a component.
    /// </summary>
    public  bool  isPlaying(string szAnimName)
    {
        if (null == m_Animation || szAnimName == null || szAnimName.Length < 1)
        {
            return true;
        }
        return m_Animation.IsPlaying(szAnimName);
    }


    public bool isInstanceOk = false;
    public float MoveSpeed = 1.0f;

    /// <summary>
    /// Stored by StartMove and run by StopMove. It stays set after running, so each further
    /// StopMove call runs it again until StartMove replaces it.
    /// </summary>
    private System.Action m_movebackAction;    

    Unit m_target = null;    

    protected Animator      m_Animator = null;

    public HeroConfig resConfig;

    public Unit AttackTarget
    {
        get { return m_target; }
        set { m_target = value; }
    }

    private Vector3     lastposition;

    /// <summary>
    /// Saves the outgoing state before overwriting it. Setting the same state twice leaves both
    /// fields equal.
    /// </summary>
    public virtual void setLifeState(ELifeState p_state)
    {
        
        m_eunitStateLast = m_eUnitState;
        m_eUnitState = p_state;
        
    }




    public ELifeState getLifeState()
    {
        return m_eUnitState;
    }

    /// <summary>
    /// Moves toward m_vMovePath[0] by at most MoveSpeed * Time.deltaTime per call. For example,
    /// MoveSpeed 1 at 60 fps steps about 0.0167 units, so a waypoint 1 unit away takes about 60
    /// calls. The step uses Time.deltaTime, not fCurrtime.
    /// </summary>
    public virtual void UpdateMoveState(float fCurrtime)
    {
        // An empty path ends the move, including the call after the last waypoint was removed: the
        // state goes Idle and StopMove runs the callback.
        if (m_vMovePath.Count <= 0)
        {
            setLifeState(ELifeState.Idle);
            StopMove();
            return;
        }

        Vector3 end = m_vMovePath[0];
        // offset points from the waypoint to the unit, so a positive x means the waypoint lies to the
        // left. A zero x keeps the current facing, so a purely vertical step never flips the unit.
        Vector3 offset = this.Position - end;

        if (offset.x > 0)
        {
            SetLeft();
        }
        else if (offset.x < 0)
        {
            SetRight();
        }

        // MoveTowards never overshoots end, so a large step lands exactly on the waypoint.
        this.Position = Vector3.MoveTowards(this.Position, end, MoveSpeed * Time.deltaTime);


        // Arrival is tested on XZ distance only, under 0.2. Intermediate waypoints are dropped
        // without snapping, so the unit can turn up to 0.2 early. Only the final waypoint snaps
        // Position onto end.
        if (GlobalFunction.XZDistance(Position, end) < 0.2f)
        {
            if (m_vMovePath.Count <= 1)
            {
                Position = end;
            }
            m_vMovePath.RemoveAt(0);
        }
 
    }

    /// <summary>
    /// An empty list is ignored and leaves any current move running. A move already in progress is
    /// stopped first, which runs its old callback before the new one replaces it. moveBack may be
    /// null.
    /// </summary>
    public void StartMove(List<Vector3> pathlist, System.Action moveBack = null)
    {


        if (pathlist.Count == 0)
            return;

        if (m_eUnitState == ELifeState.Move)
        {
            StopMove();
        }

        m_vMovePath = pathlist;

        m_movebackAction = moveBack;

        setLifeState(ELifeState.Move);


    }


    public void StopMove()
    {
        setLifeState(ELifeState.Idle);
        if (m_movebackAction != null)
        {
            m_movebackAction.Invoke();
        }

    }





    /// <summary>
    /// Replaces the whole local scale with a unit-size x mirror, overwriting any other scale on
    /// rootTransform. Heroes face left with x = -1, and other unit types use the opposite sign.
    /// </summary>
    public void SetLeft()
    {
        if (UnitType == EUnitType.Hero)
        {
            this.rootTransform.localScale = new Vector3(-1, 1, 1);
        }
        else
                    this.rootTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// Mirror of SetLeft: heroes get x = 1 and other unit types get x = -1.
    /// </summary>
    public void SetRight()
    {
        if (UnitType == EUnitType.Hero)
        {
            this.rootTransform.localScale = Vector3.one;
        }
        else
        this.rootTransform.localScale = new Vector3(-1, 1, 1);
    }





    #endregion

    /// <summary>
    /// Returns without playing after ReleaseResource, without a component or name, or when the clip
    /// is absent. The cross-fade lasts ANIM_CROSS_TIME plus 0.3 s, which is longer than PlayAnim's
    /// fade.
    /// </summary>
    public void PlayAnimation(string szAnimName)
    {
        if (isReleaseResource)
        {
            return;
        }

        if (null == m_Animation || szAnimName == null || szAnimName.Length < 1)
        {
            return ;
        }

        if (m_Animation.GetClip(szAnimName))
        {
            m_Animation.CrossFade(szAnimName, GlobalVariable.ANIM_CROSS_TIME+0.3f);
        }
    }



    /// <summary>
    /// Compares the local x of both root transforms, so both units need RootTrans set. Equal x
    /// falls to SetLeft.
    /// </summary>
    public void FaceToUnit(Unit unit)
    {
        if (RootTrans.localPosition.x < unit.RootTrans.localPosition.x)
        {
            SetRight();
        }
        else
        {
            SetLeft();
        }
    }

    #region 动画播放

    protected List<string>  m_PlaytAnimLst = new List<string>();
    /// <summary>
    /// 播放一组动画
    /// </summary>
    /// <param name="szAnimName"></param>
    public void PlayAnim(params string[] szAnimName)
    {
        // Only the first name is cross-faded now, and only if its clip exists. The remaining names
        // are stored in m_PlaytAnimLst in call order, which is cleared first so an earlier call's
        // list is dropped.
        if (null == m_Animation || szAnimName == null || szAnimName.Length < 1)
        {
            return;
        }
        m_PlaytAnimLst.Clear();
        for (int i = 0; i < szAnimName.Length; i++)
        {
            if (i == 0)
            {
                if (m_Animation.GetClip(szAnimName[i]))
                {
                    m_Animation.CrossFade(szAnimName[i], GlobalVariable.ANIM_CROSS_TIME);
                }
            }
            else
            {
                m_PlaytAnimLst.Add(szAnimName[i]);
            }
        }        
    }

    //停止动画
    public void StopAnim(string strAniName = "")
    {
        if (null == m_Animation)
            return;
        // An empty or null name stops every clip; otherwise only the named one stops.
        if (string.IsNullOrEmpty(strAniName))
            m_Animation.Stop();
        else
            m_Animation.Stop(strAniName);
    }

    //设置动画时间
    public void SetAnimTime(string strAniName, float fTime)
    {
        // Seeks the named state's playhead. The name should refer to a clip on the component,
        // because the indexer result is used directly.
        if (null == m_Animation || string.IsNullOrEmpty(strAniName))
            return;
        m_Animation[strAniName].time = fTime;
    }

    //设置播放速度
    public void SetAnimSpeed(string strAniName, float fSpeed)
    {
        if (null == m_Animation || string.IsNullOrEmpty(strAniName))
            return;
        m_Animation[strAniName].speed = fSpeed;
    }

    /// <summary>
    /// Starts a cross-fade and then seeks. fTime beyond the clip length is clamped; for example,
    /// length 1.2 with fTime 2 starts at 1.2. The name should match an existing clip.
    /// </summary>
    public void PlayAnim(string strAniName, float fTime, bool bCrossfade = true)
    {
        if (null == m_Animation || string.IsNullOrEmpty(strAniName))
            return;

        m_Animation.CrossFade(strAniName, GlobalVariable.ANIM_CROSS_TIME);

        if (fTime > m_Animation[strAniName].length)
        {
            fTime = m_Animation[strAniName].length;
        }

        m_Animation[strAniName].time = fTime;
    }

    //获取某个动画当前播放的时间
    public float GetAnimCurrTime(string szAnimName)
    {
        // Returns 0 for an empty name, a missing component or an unknown clip, so 0 does not
        // distinguish those cases from a clip at its start.
        if (string.IsNullOrEmpty(szAnimName) || null == m_Animation || null == m_Animation.GetClip(szAnimName))
            return 0.0f;
        return m_Animation[szAnimName].time;
    }

    //获取某个动画总的时间
    public float GetAnimTime(string szAnimName)
    {
        // Same guards as GetAnimCurrTime; 0 also stands for "no such clip".
        if (string.IsNullOrEmpty(szAnimName) || null == m_Animation || null == m_Animation.GetClip(szAnimName))
            return 0.0f;
        return m_Animation[szAnimName].length;
    }

    //判断一个动画是否在播放
    public bool IsPlaying(string szAnimName = "")
    {
        if (null == m_Animation)
            return false;
        // With no name or an unknown clip, the answer is whether any clip on the component is
        // playing.
        if (string.IsNullOrEmpty(szAnimName) || null == m_Animation.GetClip(szAnimName))
            return m_Animation.isPlaying;
        return m_Animation.IsPlaying(szAnimName);
    }

    public void EnableAnim(bool bEnable)
    {
        if (null == m_Animation)
            return;
        // Applies to every state on the component, not to a single clip.
        foreach (AnimationState state in m_Animation)
        {
            state.enabled = bEnable;
        }
    }
    #endregion
    /// <summary>
    /// Previous state as saved by setLifeState.
    /// </summary>
    protected ELifeState    m_eunitStateLast;
    /// <summary>
    /// Legacy Animation component used by all playback helpers. Each helper returns early when it
    /// is null.
    /// </summary>
    protected Animation     m_Animation = null;


    #region UI显示    头顶字

    public Transform        m_HeadText = null;
    public HUDText          m_HudTextComponent = null;

    /// <summary>
    /// Instantiates the HUD text prefab and parents it under a new wrapper object named with the
    /// UID plus "_blood". The wrapper carries a UIFollowTarget that tracks the head bind point
    /// through the game camera. ReleaseResource destroys that wrapper through the component's
    /// parent. Nothing is created when the prefab is not loaded.
    /// </summary>
    private void CreateHudTextComponent()
    {
        if (ResourceManager.Instance.GetResource(GlobalVariable.HudTextName) == null)
            return;
        m_HudTextObj = GameObject.Instantiate(ResourceManager.Instance.GetResource(GlobalVariable.HudTextName)) as GameObject;
        if (null != m_HudTextObj)
        {
            m_HudTextComponent = m_HudTextObj.GetComponent<HUDText>();
            GameObject go = new GameObject();
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.layer = m_HudTextObj.layer;
            go.name = UID + "_blood";
            m_HudTextObj.transform.localPosition = Vector3.zero;
            m_HudTextObj.transform.localScale = new Vector3(1, 1, 1);
            m_HudTextObj.transform.parent = go.transform;
            UIFollowTarget target = go.AddComponent<UIFollowTarget>();
            if (target == null)
                return;
            // The missing bind point is only logged; the follower's target is still assigned, as
            // null.
            if(getBindPoint(GlobalVariable.V_UNIT_HEAD_POINT)==null)
                Debug.LogError("AddHeadTextInfo   getBindPoint==null ");
            target.target = getBindPoint(GlobalVariable.V_UNIT_HEAD_POINT);
            target.m_ChildTxtObj = m_HudTextObj;
            target.gameCamera = GlobalScripts.Instance.mGameCamera.gameObject.GetComponent<Camera>();
        }

    }

    /// <summary>
    /// m_HeadText works only as a gate: when it is null, nothing is shown. The HUD component is
    /// created on first use and reused, and each entry stays for the component's own stayDuration.
    /// </summary>
    public void AddHeadText(HeadTextColorType bufftype, string szFont)
    {
        if (null == m_HeadText)
        {
            return;
        }

        if (null == m_HudTextComponent)
        {
            CreateHudTextComponent();
        }

        if (null != m_HudTextComponent)
        {
            m_HudTextComponent.Add(szFont, m_HudTextComponent.stayDuration, bufftype, false);
        }
    }

    /// <summary>
    /// Picks the colour from the sign of iValue and the level. Negative HP gives DecHp, or DecRage
    /// when bBig is set. Zero or positive HP gives AddHp. Miss uses the fixed miss label either
    /// way, and other levels keep AddHp. The number is appended only when it is non-zero: HP with
    /// -25 shows "-25" in DecHp, while Miss with 0 shows only the label.
    /// </summary>
    public void AddHeadTextInfo(EHeroHeadTextLevel eLevel, int iValue = 0, bool bBig = false, bool bCamp = true)
    {
        if (null == m_HeadText)
        {
            return;
        }

        string szText = bBig ? "" : "";

        HeadTextColorType eType = HeadTextColorType.AddHp;
        if (iValue < 0)
        {
            switch (eLevel)
            {
                case EHeroHeadTextLevel.HP:
                    if (bBig)
                        eType = HeadTextColorType.DecRage;
                    else
                        eType = HeadTextColorType.DecHp;
                    break;
                case EHeroHeadTextLevel.Miss:
                    eType = HeadTextColorType.Miss;
                    szText = "闪避";
                    break;
            }
        }
        else
        {
            switch (eLevel)
            {
                case EHeroHeadTextLevel.HP:
                    eType = HeadTextColorType.AddHp;
                    break;
                case EHeroHeadTextLevel.Miss:
                    eType = HeadTextColorType.Miss;
                    szText = "闪避";
                    break;
            }
        }

        szText += (iValue != 0) ? iValue.ToString() : "";

        if (null == m_HudTextComponent)
        {
            CreateHudTextComponent();
        }

        if (null != m_HudTextComponent)
        {
            m_HudTextComponent.Add(szText, m_HudTextComponent.stayDuration, eType, false);
        }
    }

    private void              AddHeadBubble(string msg)
    {
    }
    #endregion


    #region 头顶信息

    private     UISprite   m_BloodBar             = null;
    private     UISprite   m_BloodBarBG           = null;
    private     UILabel     m_NameLab = null;
    private     UILabel     m_TitleLab = null;
    private     GameObject  m_BloodBarObj = null;

    private GameObject m_HudTextObj                = null;

    /// <summary>
    /// The value goes straight into fillAmount, so it is a fraction from 0 to 1 rather than a
    /// percentage; 0.25 shows a quarter bar.
    /// </summary>
    public void         SetBloodBar(float fPrecent)
    {
        if (null != m_BloodBar)
        {
            m_BloodBar.fillAmount = fPrecent;
        }
    }    

    public void     VisibelBloodBar(bool bVis)
    {
        if (null != m_BloodBarObj)
        {
            m_BloodBarObj.SetActive(bVis);
        }
    }

    /// <summary>
    /// Enemy uses a 78x8 fill inside an 80x10 background. Friend and ControlHero use 108x8 inside
    /// 110x10 with different sprites. EnemyBoss changes only the sprite and keeps the current size.
    /// Every case except EnemyBoss also writes m_BloodBarBG, so that field must be set for them.
    /// </summary>
    public void     SetBloodBarColor(EBloodBarType type)
    {
        if (null != m_BloodBar)
        {
            switch (type)
            {
                case EBloodBarType.Enemy:
                    {

                        m_BloodBar.spriteName = "jindutiao_zhandou_08";


                        m_BloodBar.height = 8;
                        m_BloodBar.width = 78;

                       
                        m_BloodBarBG.height = 10;
                        m_BloodBarBG.width = 80;

                        break;
                    }
                case EBloodBarType.EnemyBoss:
                    m_BloodBar.spriteName = "jindutiao_zhandou_08";
                    break;

                    

                case EBloodBarType.Friend: //local others
                    {

                        m_BloodBar.height = 8;
                        m_BloodBar.width = 108;

                        m_BloodBarBG.height = 10;
                        m_BloodBarBG.width = 110;


                        m_BloodBar.spriteName = "jindutiao_zhandou_09";

                        break;
                    }

                case EBloodBarType.ControlHero:
                    {


                        m_BloodBar.height = 8;
                        m_BloodBar.width = 108;

                        m_BloodBarBG.height = 10;
                        m_BloodBarBG.width = 110;
                        
                        m_BloodBar.spriteName = "jindutiao_zhandou_07";
                        break;
                    }
            }
        }
    }

    public void     VisibleName(bool bVisible)
    {
        if (null != m_NameLab)
        {
            m_NameLab.gameObject.SetActive(bVisible);
        }
    }

    public void     VisibleTitle(bool bVisible)
    {
        if (null != m_TitleLab)
        {
            m_TitleLab.gameObject.SetActive(bVisible);
        }
    }

    public void     SetName(string szName)
    {
        if (null != m_NameLab)
        {
            m_NameLab.text = szName;
        }
    }

    /// <summary>
    /// Returns an empty string when there is no name label.
    /// </summary>
    public string GetName()
    {
        if (null != m_NameLab)
        {
            return m_NameLab.text;
        }
        return "";
    }

    public void     SetNameColor(Color color)
    {
        if (null != m_NameLab)
        {
            m_NameLab.color = color;
        }
    }

    public void     SetNameSize(int size)
    {
        if (null != m_NameLab)
        {
            m_NameLab.fontSize = size;
        }
    }

    /// <summary>
    /// A null title is shown as an empty title.
    /// </summary>
    public void     ResetTitle(string title)
    {
        if (title != null)
        {
            this.SetTitle(title);
            return;
        }
        else
        {
            this.SetTitle("");
        }
    }
    float lastheight = 0;
    /// <summary>
    /// Places the name 0.05 above y and the blood bar 0.22 above y, keeping their x and z; y = 2
    /// puts them at 2.05 and 2.22. m_TitleLab, m_NameLab and m_BloodBarObj must all be set.
    /// </summary>
    public void SetHeadInfoPosition(float y)
    {
        if (lastheight == 0)
        {
            lastheight = y;
        }

        Vector3 pos = m_TitleLab.transform.localPosition;

        pos = m_NameLab.transform.localPosition;
        m_NameLab.transform.localPosition = new Vector3(pos.x, y+0.05f, pos.z);

        pos = m_BloodBarObj.transform.localPosition;
        m_BloodBarObj.transform.localPosition = new Vector3(pos.x, y + 0.22f, pos.z);
    }

    public void     SetTitle(string szName)
    {
        if (null != m_TitleLab)
        {

            m_TitleLab.text = szName;
        }
    }

    /// <summary>
    /// Turns camera-facing on or off for the name and title labels. Turning it off also resets
    /// rotation to identity, so a label does not keep the last angle it faced. Both labels must
    /// exist, and a label without LookAtCamera is skipped.
    /// </summary>
    public void     SetNameTitleLookCam(bool IsLook)
    {
        LookAtCamera cam = m_NameLab.GetComponent<LookAtCamera>();
        if (cam != null)
        {
            if (IsLook)
            {
                cam.enabled = true;
            }
            else
            {
                cam.enabled = false;
                cam.transform.eulerAngles = new Vector3(0, 0, 0);
                cam.transform.localRotation = Quaternion.identity;                
            }
        }

        cam = m_TitleLab.GetComponent<LookAtCamera>();
        if (cam != null)
        {
            if (IsLook)
            {
                cam.enabled = true;
            }
            else
            {
                cam.enabled = false;
                cam.transform.eulerAngles = new Vector3(0, 0, 0);
                cam.transform.localRotation = Quaternion.identity;
            }
        }
    }

    #endregion

    /// <summary>
    /// Sets the fill colour and the outline or effect colour together; nothing happens without a
    /// name label.
    /// </summary>
    public void     SetNameColor(Color col, Color outLineColor)
    {
        if (null != m_NameLab)
        {
            m_NameLab.color = col;
            m_NameLab.effectColor = outLineColor;
        }
    }

    #region 属性

    protected int           m_iUniqueID;

    protected int           m_iResID;

    protected EUnitType     m_eUnitType;

    protected int           m_camp;


    /// <summary>
    /// Sets only the UID and unit type. Transforms, animation and UI stay null until assigned, so
    /// most helpers return early until then.
    /// </summary>
    public Unit(int _UID, EUnitType _eType)
    {
        UID = _UID;
        UnitType = _eType;
    }

    public int UID
    {
        get
        {
            return m_iUniqueID;
        }

        set
        {
            m_iUniqueID = value;
        }
    }

    public int Camp
    {
        get
        {
            return m_camp;
        }

        set
        {
            m_camp = value;
        }
    }


    public int ResID
    {
        get
        {
            return m_iResID;
        }

        set
        {
            m_iResID = value;
        }
    }

    public EUnitType UnitType
    {
        get
        {
            return m_eUnitType;
        }

        set
        {
            m_eUnitType = value;
        }
    }

    /// <summary>
    /// Before rootTransform exists, reads return tempPosition and writes are dropped; the setter
    /// never changes tempPosition.
    /// </summary>
    public    virtual Vector3 Position
    {
        get
        {
            if (null != rootTransform)
            {
                 return rootTransform.localPosition;
            }
            else
            {
                return tempPosition;
            }
        }
        set
        {
            if (null != rootTransform)
            {
                rootTransform.localPosition = value;
            }
        }
    }

    /// <summary>
    /// Uses world rotation, while Position and Scale use local values. Without a root it returns
    /// identity, and writes are dropped.
    /// </summary>
    public virtual Quaternion Rotation
    {
        get
        {
            if (null != rootTransform)
            {
                return rootTransform.rotation;
            }
            else
            {
                return Quaternion.identity;
            }
        }
        set
        {
            if (null != rootTransform)
            {
                rootTransform.rotation = value;
            }
        }
    }

    /// <summary>
    /// Returns a zero vector without a root transform, and writes are dropped.
    /// </summary>
    public virtual  Vector3 Scale
    {
        get
        {
            if (null != rootTransform)
            {
                return rootTransform.localScale;
            }
            return Vector3.zero;

        }
        set
        {
            if (null != rootTransform)
            {
                rootTransform.localScale = value;
            }
        }
    }

    protected Transform     rootTransform = null;

    public virtual Transform RootTrans
    {
        get
        {
            return rootTransform;
        }

        set
        {
            rootTransform = value;
        }
    }

    private Dictionary<string,Transform> m_BindPoint = new Dictionary<string, Transform>();
    /// <summary>
    /// Returns null when the name has no entry. ReleaseResource clears every entry.
    /// </summary>
    public Transform getBindPoint(string bindName)
    {
        if(m_BindPoint.ContainsKey(bindName))
            return m_BindPoint[bindName];
        return null;
    }

    /// <summary>
    /// Walks the active transforms under check, including check itself, skips any whose name equals
    /// check's name, and returns the first one with the requested name in that order, or null.
    /// </summary>
    public Transform findChildTransform(Transform check,string name)
    {
        if (check == null)
            return null;
        Transform[] trans = check.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            if(check.name == trans[i].name)
            {
                continue;
            }
            if (trans[i].name == name)
            {
                return trans[i];
            }
            else
            {
                findChildTransform(trans[i],name);
            }
        }
        return null;
    }

    public Transform   modelTransform = null;
    /// <summary>
    /// Tags the model with a UnitMonoBehaviour carrying this UID, adding the component if absent.
    /// UID must therefore be set before assignment; a later UID change is not pushed to the
    /// component. Assigning null only clears the field.
    /// </summary>
    public Transform ModelTrans
    {
        get
        {
            return modelTransform;
        }

        set
        {
            modelTransform = value;

            if (null != modelTransform)
            {                
                UnitMonoBehaviour unitBehaviour = modelTransform.GetComponent<UnitMonoBehaviour>();

                if (null != unitBehaviour)
                {
                    unitBehaviour.OwnerUID = UID;
                }
                else
                {
                    unitBehaviour = modelTransform.gameObject.AddComponent<UnitMonoBehaviour>();
                    unitBehaviour.OwnerUID = UID;
                }
            }
        }
    }

    public Transform VHeadPoint = null;        // vHead
    public Transform VFootPoint = null;        // vFoot

    public Transform VBodyPoint = null;        // vBody

    public Transform AttackEffectPoint = null;   // 攻击特效位置

    #endregion
    #region 资源相关
    public float m_modelScale = 1.0f;

    /// <summary>
    /// Sets state None, so UpdateUnitState ignores the unit, and sets isReleaseResource so
    /// PlayAnimation returns early. It then destroys the root object with everything under it, the
    /// HUD wrapper and the HUD object, drops the bind points and the animation copy, and releases
    /// each otherResourceList name through ResourceManager before emptying the list.
    /// </summary>
    public virtual void        ReleaseResource(bool bReleaseBaseResource = true)
    {
        setLifeState(ELifeState.None);       


        if (m_Animation != null)
        {
            m_Animation.Stop();

        }
        

        isReleaseResource = true;
        if (null != RootTrans)
        {            
            GameObject.Destroy(RootTrans.gameObject);
            RootTrans = null;
        }

        if (m_HudTextComponent != null)
        {
            GameObject.Destroy(m_HudTextComponent.gameObject.transform.parent.gameObject);
        }


        // After this, instance resources must be listed again before another LoadInstanceResrouces
        // call has anything to request.
        m_szInstanceResList.Clear();
        if (m_HudTextObj != null)
        {
            GameObject.Destroy(m_HudTextObj);
        }

        m_BindPoint.Clear();
        ReleaseAni();

        for (int i = 0; i < otherResourceList.Count; ++i)
        {
            ResourceManager.Instance.ReleaseResource(otherResourceList[i]);
        }
        otherResourceList.Clear();
        
    }

    /// <summary>
    /// Resets the counter and requests every name. LoadBaseResourceCallBack calls callback(param)
    /// once completions reach the list size, so three names fire it after the third load. An empty
    /// list makes no request, so the callback is not reached from here.
    /// </summary>
    protected virtual void  LoadBaseResources(ResourceLoadFinish callback, System.Object param)
    {
        m_iLoadBaseCount = 0;
        m_LoadBaseCallback = callback;
        m_LoadBaseCallbackParam = param;
        for (int i = 0; i < m_szBaseResList.Count; ++i)
        {
            ResourceManager.Instance.CreateResource(m_szBaseResList[i], LoadBaseResourceCallBack, null, null);
        }
    }

    /// <summary>
    /// Same counting scheme as LoadBaseResources, but completion goes through
    /// LoadInstanceResourceCallBack, which may delay the callback and then clears it.
    /// </summary>
    public virtual void   LoadInstanceResrouces(ResourceLoadFinish callback, System.Object param)
    {
        m_iLoadInstanceCount = 0;
        m_LoadInstanceCallback = callback;
        m_LoadInstanceCallbackParam = param;
        for (int i = 0; i < m_szInstanceResList.Count; ++i)
        {
            ResourceManager.Instance.CreateResource(m_szInstanceResList[i], LoadInstanceResourceCallBack, null, null);
        }
    }

    /// <summary>
    /// resid and param are not used; each completion only adds one to the count.
    /// </summary>
    protected void         LoadBaseResourceCallBack(int resid, object param)
    {
        if (null != m_szBaseResList)
        {
            m_iLoadBaseCount = m_iLoadBaseCount + 1;
            if (m_iLoadBaseCount >= m_szBaseResList.Count)
            {
                if (null != m_LoadBaseCallback)
                {
                    m_LoadBaseCallback(m_LoadBaseCallbackParam);
                }
            }
        }
    }
    private const int MAX_TEXT_POS = 3;
    /// <summary>
    /// Three horizontal offsets, matching MAX_TEXT_POS: centre, 0.6 to the left and 0.6 to the
    /// right.
    /// </summary>
    private Vector2[] mHeadTextBias = new Vector2[]{new Vector2(0,0),new Vector2(-0.6f,0),new Vector2(0.6f,0)};
    /// <summary>
    /// When the last instance resource arrives, the callback runs at once for MonsterIndex 0, or
    /// after MonsterIndex * 0.15 s otherwise; index 4 waits 0.6 s, which staggers units by index.
    /// The timer disposes itself before calling, and the callback field is nulled afterwards, so
    /// completions beyond the count do nothing.
    /// </summary>
    protected void         LoadInstanceResourceCallBack(int resid, object param)
    {
        m_iLoadInstanceCount = m_iLoadInstanceCount + 1;
        if (m_iLoadInstanceCount >= m_szInstanceResList.Count)
        {
            if (null != m_LoadInstanceCallback)
            {
                if (MonsterIndex > 0)
                {
                    TimerManager.Instance.Schedule(MonsterIndex * 0.15f, (timer) =>
                    {
                        TimerManager.Instance.Dispose(timer.onTimerTick);
                        m_LoadInstanceCallback(m_LoadInstanceCallbackParam);
                        m_LoadInstanceCallback = null;
                    }, true);
                }
                else
                {
                    m_LoadInstanceCallback(m_LoadInstanceCallbackParam);
                    m_LoadInstanceCallback = null;
                }

            }

        }
    }


    #endregion

    protected ResourceLoadFinish                            m_LoadBaseCallback = null;
    protected object                                        m_LoadBaseCallbackParam = null;
    protected int                                           m_iLoadBaseCount = 0;

    protected ResourceLoadFinish                            m_LoadInstanceCallback = null;
    protected object                                        m_LoadInstanceCallbackParam = null;
    protected int                                           m_iLoadInstanceCount = 0;

    /// <summary>
    /// Set by ReleaseResource; PlayAnimation checks it and returns early once the unit is released.
    /// </summary>
    public bool                                             isReleaseResource = false;
    /// <summary>
    /// Multiplier for the instance-load callback delay; 0 means no delay.
    /// </summary>
    public int                                              MonsterIndex = 0;

    public static string          UNIT_COMMON_BASE = "modelbase_modelpkg";
    public static string          UNIT_POINT = "point_modelpkg";
    public static string          UNIT_HEAD_TEXT = "Text";
    public static string          UNIT_HEAD_BLOODBAR = "BloodBar";
    public static string          UNIT_HEAD_TITLE = "Title";
    public static string          UNIT_HEAD_NAME = "Name";

    #region 成员变量
    protected List<string>                                  m_szBaseResList = new List<string>();

    protected List<string>                                  m_szInstanceResList = new List<string>();

    #endregion

    public void         InitAnimation(string name)
    {
    }
    /// <summary>
    /// Instantiates the animation prefab once and then reuses animObj. The method finds the state
    /// with the given name, puts it on layer 0 and adds its clip to m_Animation under the clip's
    /// own name; only the first match is added.
    /// </summary>
    protected void         InitAnimation(string anipkg,string name)
    {
        if (animObj == null)
        {
            LoadAniGameObject(anipkg);
        }
        if (animObj != null)
        {
            Animation ac = animObj.GetComponent<Animation>();
            if (null != ac)
            {
                foreach (AnimationState State in ac)
                {
                    if (State.name == name)
                    {
                       
                        State.layer = 0;
                        m_Animation.AddClip(State.clip, State.clip.name);
                        break;
                    }
                }
            }
        }
        else
        {
            // When the prefab is not in ResourceManager yet, the method logs, requests it, and
            // calls itself again from the load callback, which repeats the full lookup.
            Debug.LogError("anipkg  error  name=" + anipkg);
            ResourceManager.Instance.CreateResource(anipkg, (int id, object param) =>
            {
                InitAnimation(anipkg,name);
            }, null, null);
        }
    }

    public void     InitAnimData(int iSkillID)
    {
    }





    private GameObject animObj = null;
    private string aniName = "";
    /// <summary>
    /// Stores a new instance of the cached prefab in animObj. In this class, animObj is read only
    /// for its Animation component, and ReleaseAni destroys it.
    /// </summary>
    private void LoadAniGameObject(string name)
    {
        aniName = name;
        UnityEngine.Object ePrefab = ResourceManager.Instance.GetResource(name);
        if (ePrefab != null)
        {
            animObj = GameObject.Instantiate(ePrefab) as GameObject;
        }
        else
        {
            Debug.LogError(" ResourceManager.Instance.GetResource  null "+name);
        }
    }

    /// <summary>
    /// Destroys the copy and clears the field, so the next InitAnimation loads it again.
    /// </summary>
    protected void  ReleaseAni()
    {
        if (animObj != null)
        {
            GameObject.Destroy(animObj);
            animObj = null;
        }
    }
    #region 游戏模型


    /// <summary>
    /// Names released through ResourceManager in ReleaseResource and then cleared.
    /// </summary>
    public  List<string>                                  otherResourceList = new List<string>();

    #endregion
}
