/*
 * Models one battle unit: it stores HP, MP and attribute arrays, resolves each incoming hit
 * through DecHp's chain of buff, attribute and battle-skill checks, and keeps its health bars,
 * floating head text and buff icons in step. Update drives a small state machine. The playskill
 * state ticks the current skill, the die state counts down to DieRelease, and the Move state walks
 * the model toward a target and then fires a callback. A skill runs through PlayAction, then an
 * optional walk to the centre, then PlaySkill and PlaySkillBack, which may walk the unit home
 * before Battlelogic is told the action is over. baseInstance must run after BarTrans and
 * ModelTrans are assigned, because the bars and the HUD text are found or parented under them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Spine.Unity;

/// <summary>
/// Hero and Monster are the only kinds that get the global BattleSkillManager modifiers in GetAtt
/// and Attack; heroes add heroAtt and monsters subtract enemyAtt.
/// </summary>
public enum EUnitType
{
    Hero = 0,
	Partener = 1, //卡牌
	Monster = 2,  //怪物
	Tower = 3,    //塔
	PartenerCard = 4,  //重建卡牌
}
/// <summary>
/// Subclasses customise the unit through the virtual hooks OnDecHp, OnDie, DieRelease, initAtt,
/// Updatekb, ChangeBianYang, BianYangBack and ReviveHero.
/// </summary>
public class BUnitbase
{
	public int EnemySpeciltype;
    public SkillManager skillManager;
    public BuffManager buffManager;
	protected Animator animator;
	public int PosIndex;    //在队伍中的位置索引
	private int hp;
	private int mp;
    public Transform Point_tou_trans;
	public bool bAction;
    public int OutPut;
    public BUnitbase lastAttackUnit;

	public UISlider HpBar;
	public UILabel HpLabel;
	public UISlider MpBar;
	public UILabel MpLabel;
    protected BUnitbase AttackDieUnit;
    public bool bBoss;
	public bool bShilianHero;
    public bool bjiubing;
	/// <summary>
	/// Both arrays are indexed by EAttID. GetAtt sums them with the global modifier, while ChangAtt
	/// only ever changes addAtt, so baseAtt keeps the unmodified values.
	/// </summary>
	protected int[] baseAtt = new int[(int)EAttID.EAID_COUNT];
	protected int[] addAtt = new int[(int)EAttID.EAID_COUNT];

    /// <summary>
    /// The backing field holds the written value minus random, and the getter adds it back. With
    /// random at -10, setting HP to 100 stores 110 and reading returns 100.
    /// </summary>
    public int HP
    {
        get {
            return hp + random;
        }
        set
        {
            hp = value - random;
        }
    }
    public int MP
    {
        get {
            return mp + random;
        }
        set
        {
            mp = value - random;
        }
    }
    /// <summary>
    /// Shared offset for HP and MP. Because the fields start at 0, HP and MP read as -10 until they
    /// are first assigned, so BDie reports a fresh unit as dead until then.
    /// </summary>
    private int random = -10;
    public int Level = 1;
	public EAIState AIState = EAIState.EAIState_idle;
	/// <summary>
	/// Units per second, scaled by Time.deltaTime in UpdateMove; at 60 frames per second a unit
	/// moves 15 units per frame.
	/// </summary>
	private float MoveSpeed = 900;
    /// <summary>
    /// If MaxHp is 0 the float division gives infinity or NaN, not an exception.
    /// </summary>
    public float GetHPSliderValue()
    {
        return HP*1.0f/MaxHp;
    }
    public float GetMPSliderValue(){
        return MP*1.0f/MaxMP;
    }
	private float die_max_time = 10.0f;
    /// <summary>
    /// Callback for the current MoveTo. UpdateMove invokes it once on arrival, and a later MoveTo
    /// replaces it.
    /// </summary>
    Action m_movebackAction;
    Vector3 MoveDesPosition;
	/// <summary>
	/// ChangeAI sets this to one second on entering the die state, and UpdateAI counts it down to
	/// DieRelease.
	/// </summary>
	public float dieTime = 0.0f;

    /// <summary>
    /// Set by PlayAction, ticked every frame in the playskill state, and cleared in PlaySkillBack.
    /// </summary>
    SkillBase currentskill;
    public UIGrid buffGrid;
    public GameObject buffitem;
    public EUnitType unitType;
	public int Exp;
	public int Gold;
    public Vector3 startPosition;
    public HeroConfig heroConfig;
    public Transform ModelTrans;
    public EEnemyType enemyType;
	public bool bfuhuoshufuhuo;
    public Transform BarTrans;
	public int ID;          //ID  互相独立 如果是英雄 等于配置id
    public int TempAddAttack;   //临时增加的攻击力
	private float addhptime;
    public BUnitbase Enemy;

    public HUDText m_HudTextComponent = null;
    GameObject m_HudTextObj = null;
    /// <summary>
    /// Set by ReleaseUnit so that DecHp ignores any hits arriving after the unit's objects are
    /// destroyed.
    /// </summary>
    private bool brelease = false;
    public SkeletonAnimation spineAnimation;
    public string Ani_idle;    //闲置
    public string Ani_attack;  //攻击
    public void DecHp(DamageResult damage, bool breturn=true,string hitEffect = ""){
        // Each early return below ends the hit before any attacker-side effect, lifesteal or
        // reflect is applied.
        if (brelease || damage.Damage == 0)
        {
            return ;
        }
        // A dead unit still shows non-miss damage numbers but loses no HP and triggers nothing.
        if (BDie())
        {
            if (damage.Type != EDamageType.Miss)
            {
                AddHeadText(damage);
            }
            return ;
        }
        if (damage.Type == EDamageType.Miss)
        {
            AddHeadText(damage);
            // With BuffType_fanji, a dodged attack answers the attacker with damage equal to this
            // unit's Attack. breturn is false, so that counter skips the attacker-side and zuzhou
            // modifiers.
            if(buffManager.BHaveBuffType(EBuffType.BuffType_fanji)&&damage.AttackUnit!=null)
            {
                DamageResult fd = new DamageResult();
                fd.Damage = Attack;
                damage.AttackUnit.DecHp(fd,false);
            }
            return ;
        }
        // EAID_shanghai_changeHP is a percent chance: with a value of 30, a roll below 30 turns
        // the whole hit into healing. bincadd is false, so the heal bonus is not applied.
        if (GetAtt(EAttID.EAID_shanghai_changeHP) > 0 && BattleFuncion.GetRandomPCT() < GetAtt(EAttID.EAID_shanghai_changeHP))
        {
            IncHp(damage.Damage, null, false);
            return;
        }
        // A BuffType_hudun buff cancels exactly one hit, shows it as Mianyi, and is then removed.
        if(buffManager.BHaveBuffType(EBuffType.BuffType_hudun))
        {
            damage.Type = EDamageType.Mianyi;
            AddHeadText(damage);

            buffManager.RemoveBuff(EBuffType.BuffType_hudun);
            return ;
        }
        // A roll below 10 hands the whole hit to the first friend from GetSkillTarget and shows
        // the zhuanyi text. If no friend is found, the hit falls through to normal handling.
        if (buffManager.BHaveBuffType(EBuffType.BuffType_shanghaizhuanyi)&& BattleFuncion.GetRandomPCT()<10)
        {
            List<BUnitbase> l = Singleton<Battlelogic>.Instance.GetSkillTarget(this,ETargetType.ETarget_friend_one);
            if (l.Count > 0)
            {
                l[0].DecHp(damage,false);
                AddHeadText(Language.GetLanguage(Language.zhuanyi));
                return ;
            }

        }
        if (damage.AttackUnit != null)
        {
            damage.AttackUnit.lastAttackUnit = this;
        }
        // These attacker-driven changes apply only to direct hits (breturn true) that are not Buff
        // damage, so redirected, countered and reflected damage cannot chain them again.
        if(damage.Type!=EDamageType.Miss && damage.AttackUnit != null && damage.Type!=EDamageType.Buff && breturn)
        {
            //减伤前 计算伤害修改
            if(damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_normalskill_addBuff)){
                if(damage.skill != null && damage.skill.bnormalskill)
                {
                    // Value1 is the percent chance and Value2 the buff added to this target, with
                    // the attacker as its source.
                    List<Buff> l = damage.AttackUnit.buffManager.GetBuffbyType(EBuffType.BuffType_normalskill_addBuff);
                    if (l.Count > 0)
                    {
                        if (BattleFuncion.GetRandomPCT() < l[0].buffConfig.Value1)
                        {
                            buffManager.AddBuff(l[0].buffConfig.Value2,damage.AttackUnit,false);
                        }
                    }
                }
            }
            if(damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_allskill_addBuff)){
                List<Buff> l = damage.AttackUnit.buffManager.GetBuffbyType(EBuffType.BuffType_allskill_addBuff);
                if (l.Count > 0)
                {
                    if (BattleFuncion.GetRandomPCT() < l[0].buffConfig.Value1)
                    {
                        buffManager.AddBuff(l[0].buffConfig.Value2,damage.AttackUnit,false);
                    }
                }
            }
            if(damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_hp_less_addDamage)){
                // The damage is scaled by 1 plus half the attacker's HP fraction. An attacker at
                // 80% HP gives v = 0.4, so 100 damage becomes 140.
                float v = damage.AttackUnit.GetHPSliderValue()/2.0f;
                damage.Damage = (int)(damage.Damage * (1+v));
            }
        }
        // For heroes holding battle skill EBST_dechp_change1, a roll of 5 or less cuts the hit to
        // 1. This comes before the zuzhou step, and (int)(1 * 1.3) is still 1.
        if (unitType == EUnitType.Hero && Singleton<BattleSkillManager>.Instance.GetBattleSkillItem(EBattleSkillType.EBST_dechp_change1) != null)
        {
            if (BattleFuncion.GetRandomPCT() <= 5)
            {
                damage.Damage = 1;
            }
        }
        if (damage.Type!=EDamageType.Miss && damage.Type != EDamageType.Buff && breturn)
        {
            if (buffManager.BHaveBuffType(EBuffType.BuffType_zuzhou))
            {
                // The product is truncated: 100 becomes 130 and 7 becomes 9.
                damage.Damage = (int)(damage.Damage * 1.3f);
            }
        }
        // On a crit, BuffType_crit_addbuff gives the attacker its own buff Value1, and a hero
        // attacker heals Att_value[0] times the battle skill level. A normal-skill crit under
        // BuffType_normalskill_crit_cd_1 also calls ActiveSkillCDjian1 on the attacker's skill
        // manager.
        if (damage.Type == EDamageType.Crit && damage.AttackUnit!= null)
        {
            if (damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_crit_addbuff))
            {
                List<Buff> l =damage.AttackUnit.buffManager.GetBuffbyType(EBuffType.BuffType_crit_addbuff);
                if(l.Count>0)
                {
                    damage.AttackUnit.buffManager.AddBuff(l[0].buffConfig.Value1,damage.AttackUnit,false);
                }
            }
            if(damage.AttackUnit.unitType == EUnitType.Hero )
            {
                BattleSkillItem skillitem = Singleton<BattleSkillManager>.Instance.GetBattleSkillItem(EBattleSkillType.EBST_crit_addhp);
                if (skillitem != null)
                {
                    damage.AttackUnit.IncHp(skillitem.battleSkillConfig.Att_value[0] * skillitem.Level);
                }
            }
			if(damage.skill != null && damage.skill.bnormalskill && damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_normalskill_crit_cd_1))
			{
				damage.AttackUnit.skillManager.ActiveSkillCDjian1();
			}
        }
        PlayAni("hit");
        AddHeadText(damage);
        
        // The sign is dropped, so a negative damage value still subtracts HP.
        int dv = Math.Abs(damage.Damage);
        HP -= dv;
        // Reaching zero clamps HP, remembers the killer and enters the die state. The rest of the
        // method still runs, so effects, lifesteal, reflect and the bar update still happen on the
        // killing blow.
        if (HP <= 0)
        {
            HP = 0;
            AttackDieUnit = damage.AttackUnit;
            ChangDie();
        }
		// Hit effects land at a random offset of ±40 for bosses and ±15 otherwise, with the
		// vertical maximum 5 lower.
		int random_max = bBoss?40:15;
        // The default hit effect is used only for skill damage with no effect given; other damage
        // shows nothing unless hitEffect is set.
        if(String.IsNullOrEmpty(hitEffect)&&damage.skill != null){
            hitEffect = "shouji1_effectpkg";
			BattleFuncion.ShowEffect(hitEffect, Point_tou_trans, new Vector3(BattleFuncion.GetRandom(-random_max, random_max), BattleFuncion.GetRandom(-random_max, random_max - 5), 0), 1);
        }else if(!String.IsNullOrEmpty(hitEffect)){
			BattleFuncion.ShowEffect(hitEffect, Point_tou_trans, new Vector3(BattleFuncion.GetRandom(-random_max, random_max), BattleFuncion.GetRandom(-random_max, random_max - 5), 0), 1);
        }
        
        // Lifesteal and reflect both use dv after every modifier and cap their percentage at 100.
        // For example, dv 200 with EAID_xixue 30 heals the attacker 60.
        if( damage.AttackUnit != null && damage.Type!=EDamageType.Buff )
        {

            if( damage.AttackUnit.GetAtt(EAttID.EAID_xixue)>0){
                int pct = damage.AttackUnit.GetAtt(EAttID.EAID_xixue);
                if (pct > 100)
                {
                    pct = 100;
                }
                damage.AttackUnit.IncHp((int)(dv * pct * 0.01f), null, false);
            }
            if (GetAtt(EAttID.EAID_fantan) > 0)
            {
                int pct = GetAtt(EAttID.EAID_fantan);
                if (pct > 100)
                {
                    pct = 100;
                }
                DamageResult dd = new DamageResult();
                dd.Damage = (int)(dv * pct * 0.01f);
                // The reflected hit is a new DamageResult with breturn false, so it cannot trigger
                // another round of attacker effects.
                damage.AttackUnit.DecHp(dd,false);
            }
        }
        // Below 10% HP, a BuffType_qiangxinzhiliao buff whose timer has run out is reset to 8 and
        // heals 20% of MaxHp. With MaxHp 1000 that heal is 200, and the heal bonus also applies.
        if (!BDie() && GetHPSliderValue()<0.1f)    //低于10%的血量的时候
        {
            
            List<Buff> l = buffManager.GetBuffbyType(EBuffType.BuffType_qiangxinzhiliao);
            if (l.Count > 0)
            {
                if (l[0].currentBuffTime <= 0)
                {
                    l[0].currentBuffTime = 8;
                    IncHp((int)(MaxHp * 0.2f));
                }
            }
        }
		OnDecHp(damage.AttackUnit);
        UpdateHpBar();
    }
	/// <summary>
	/// Hook called after every hit that reaches HP; the unit argument may be null.
	/// </summary>
	protected virtual void OnDecHp(BUnitbase unit)
	{
	}
    /// <summary>
    /// HpBar and HpLabel must already be set by baseInstance. Heroes without bjiubing also push
    /// their info to Battlelogic and must have MP widgets; other units update MP only when both
    /// widgets exist.
    /// </summary>
    public void UpdateHpBar(){
		HpBar.value = HP*1.0f/MaxHp;
		HpLabel.text = HP.ToString();
		if(unitType == EUnitType.Hero && !bjiubing)
		{
			Singleton<Battlelogic>.Instance.UpdateHeroInfo(this);
			MpBar.value = MP*1.0f/MaxMP;
			MpLabel.text = MP.ToString();
			return;
		}
		if(MpBar != null && MpLabel != null)
		{
			MpBar.value = MP*1.0f/MaxMP;
			MpLabel.text = MP.ToString();
		}
	}
	/// <summary>
	/// The state changes first, which starts the one-second die timer, and then the OnDie hook
	/// runs.
	/// </summary>
	private void ChangDie(){
		ChangeAI(EAIState.EAIState_die);

		OnDie();
    }
	protected virtual void OnDie()
	{
		Singleton<Battlelogic>.Instance.ShakeEffect(0.4f , 10);
	}
	/// <summary>
	/// Does nothing for dead units or a value of 0, and heals by the absolute value. With bincadd,
	/// EAID_HealADD_pct of 50 turns 100 into 150. The head text shows the amount before the MaxHp
	/// clamp.
	/// </summary>
	public void IncHp(int value,BUnitbase addunit = null,bool bincadd = true,string effect="")
	{
		if(BDie() || value == 0)
		{
			return ;
		}
		value = Math.Abs(value);
		if(bincadd)
		{
			if(GetAtt(EAttID.EAID_HealADD_pct)>0)
			{
				value = (int)(value * (1.0f + GetAtt(EAttID.EAID_HealADD_pct)*0.01f));
			}
		}
		HP += value;
		if(HP > MaxHp)
		{
			HP = MaxHp;
		}
		AddHeadTextInfo(HeadTextColorType.AddHp, value);
		UpdateHpBar();
		if(!String.IsNullOrEmpty(effect))
		{
			BattleFuncion.ShowEffect(effect, Point_tou_trans,Vector3.zero ,1.0f);
		}
	}
	/// <summary>
	/// Same scaling as IncHp, using EAID_restoreMP_addpct. With no zero check, a value of 0 still
	/// shows "+0".
	/// </summary>
	public void IncMP(int value ,BUnitbase addunit = null)
	{
		if(BDie())
		{
			return ;
		}
		value = Math.Abs(value);
		if(GetAtt(EAttID.EAID_restoreMP_addpct)>0)
		{
			value = (int)(value * (1.0f + GetAtt(EAttID.EAID_restoreMP_addpct)*0.01f));
		}
		MP += value;
		if(MP > MaxMP)
		{
			MP = MaxMP;
		}
		AddHeadTextInfo(HeadTextColorType.MP, value);
		UpdateHpBar();
	}
	public void DecMp(int value)
	{
		// MP is only clamped at the bottom, and dead units are not skipped.
		MP -= value;
		if(MP < 0)
		{
			MP = 0;
		}
		UpdateHpBar();
	}
	public bool BDie()
	{
		if(HP <= 0)
		{
			return true;
		}
		return false;
	}
	public void PlayAni(string aniname)
	{
		if(animator != null)
		{
			animator.Play(aniname);
		}
	}
	public void ChangeAI(EAIState state)
	{
        // Once a Monster that is not bShilianHero is dead, it can only move into the die state, so
        // late callbacks cannot revive its AI.
        if ((unitType == EUnitType.Monster) && !bShilianHero && BDie() && state != EAIState.EAIState_die)
        {
            return;
        }
        AIState = state;
        switch (AIState)
        {
            case EAIState.EAIState_idle:
                if (null != spineAnimation)
                {
                    // Entering idle restarts the looping idle animation and resets the 1.5 time
                    // scale that ElietPlaySkill sets.
                    spineAnimation.state.SetAnimation(0, Ani_idle, true);
                    spineAnimation.timeScale = 1f;
                }
                break;
            case EAIState.EAIState_die:
                dieTime = 1.0f;
                break;
            case EAIState.EAIState_playskill:
                break;
            default:
                break;
        }
	}
    /// <summary>
    /// Replaces any pending destination and callback.
    /// </summary>
    public void MoveTo(Vector3 pos,Action back)
    {
        MoveDesPosition = pos;
        m_movebackAction = back;
        ChangeAI(EAIState.EAIState_Move);
    }
	private void UpdateMove(){
        Position = Vector3.MoveTowards(Position, MoveDesPosition, MoveSpeed * Time.deltaTime);
        // Arrival means an XZ distance under 0.2. The state is set to idle before the callback
        // runs, so a callback such as PreSkillMoveBack can switch straight to playskill.
        if (GlobalFunction.XZDistance(Position, MoveDesPosition) < 0.2f)
        {
			
			ChangeAI(EAIState.EAIState_idle);
			if(m_movebackAction != null)
			{
				m_movebackAction();
			}
        }
    }
    /// <summary>
    /// Works on ModelTrans's local position. Without a model, the getter returns startPosition and
    /// the setter does nothing.
    /// </summary>
    public Vector3 Position
	{
		get{
			if(ModelTrans == null)
			{
				return startPosition;
			}
			return ModelTrans.localPosition;
		}
		set
		{
			if(ModelTrans != null)
			{
				ModelTrans.localPosition = value;
			}
		}
	}
    public virtual void initAtt()
    {

    }


    private void UpdateAI()
    {
        switch (AIState)
        {
            case EAIState.EAIState_playskill:
                currentskill.Update();
                break;
            case EAIState.EAIState_die:
                dieTime -= Time.deltaTime;
                // When the timer runs out, HP is forced to 0 and the state becomes null, which
                // stops further AI ticks before the DieRelease hook runs.
                if (dieTime < 0)
                {
                    HP = 0;
                    ChangeAI(EAIState.EAIState_null);
                    DieRelease();
                }
                break;
            case EAIState.EAIState_Move:
                UpdateMove();
                break;
        }
    }
	protected virtual void DieRelease()
	{
		
	}
    /// <summary>
    /// Normal skills and in-place skills (Play_position_type 0) report back at once. Other skills
    /// first walk to startPosition, and AntionEnd reports on arrival.
    /// </summary>
    public void PlaySkillBack(SkillBase skill)
    {
        ChangeAI(EAIState.EAIState_null);
        if(skill.bnormalskill || skill.skillConfig.Play_position_type == 0)
        {
            Singleton<Battlelogic>.Instance.PlaySkillBack(this);
        }else
        {
            MoveToStartPosition();
        }
        currentskill = null;
    }
    void PlaySkill()
    {
        currentskill.OnPlay();
        ChangeAI(EAIState.EAIState_playskill);
    }
    public void PlayAction(SkillBase skill)
    {
        currentskill = skill;
        // Type 1 walks to the battle centre before playing; type 0 and all other types play in
        // place.
        if (skill.skillConfig.Play_position_type == 0)
        {
            PlaySkill();
        }
        else if (skill.skillConfig.Play_position_type == 1)
        {
            MoveToCenter();
        }
        else
        {
            PlaySkill();
        }
    }
    void AntionEnd()
    {
        Singleton<Battlelogic>.Instance.PlaySkillBack(this);
    }
    void MoveToCenter()
    {
        // The destination is the local position of Battlelogic's child "c/center".
        MoveDesPosition = Singleton<Battlelogic>.Instance.transform.Find("c/center").localPosition;
        MoveTo(MoveDesPosition, PreSkillMoveBack);
    }

    void MoveToStartPosition()
    {
        MoveTo(startPosition, AntionEnd);
    }

    void PreSkillMoveBack()
    {
        PlaySkill();
    }
    /// <summary>
    /// Matches icon children to GetCDBuffList entries, treating each child's name as a BuffID.
    /// Names must parse as integers or Convert.ToInt32 throws.
    /// </summary>
    public void BuffChangeEvent()
    {
        if(buffGrid == null)
        {
            return;
        }
        List<Buff> l = buffManager.GetCDBuffList();
        if(l.Count == 0)
        {
            GlobalFunction.ClearChild(buffGrid.transform);
        }else
        {
            for (int i = 0; i < buffGrid.transform.childCount;i++)
            {
                Transform t = buffGrid.transform.GetChild(i);
                int id = Convert.ToInt32(t.name);
                bool bfound = false;
                for (int j = 0; j < l.Count;j++ )
                {
                    if(l[j].BuffID ==id)
                    {
                        bfound = true;
                        // Each child takes one matching entry, so two buffs with the same ID keep
                        // two icons. Whatever is left after the loop gets a new icon.
                        l.RemoveAt(j);
                        break;
                    }
                }
                if(!bfound)
                {
                    // DestroyImmediate removes the child at once, so i is stepped back to revisit
                    // the index that now holds the next child.
                    GameObject.DestroyImmediate(t.gameObject);
                    i--;
                }
            }
            for (int i = 0; i < l.Count;i++ )
            {
                GameObject o = GameObject.Instantiate(buffitem);
                o.transform.parent = buffGrid.transform;
                o.transform.localScale = Vector3.one;
                o.SetActive(true);
                o.name = l[i].BuffID.ToString();
                o.GetComponent<UISprite>().spriteName = l[i].buffConfig.Icon;
            }
            buffGrid.repositionNow = true;
        }
    }


    public void ShowEnemyAppearEffect()
    {
        string resstr = "appear_effectpkg";
        // Runs once the resource has loaded. The effect is parented under m/model/point_tou and
        // destroyed after two seconds.
        AssetLoadFinish createfinish = (i1, i2) =>
        {
            GameObject o = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(resstr) as GameObject);
            o.transform.parent = ModelTrans.Find("m/model/point_tou");
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = new Vector3(25.0f, 30.0f, 0);
            UnityEngine.GameObject.Destroy(o, 2);
        };

        Singleton<ResourceManager>.Instance.CreateResource(resstr, createfinish);
    }
    public Transform GetPointShoot()
    {
        return ModelTrans.Find("m/model/weapon1/fazhangpos");
    }
    public Transform GetPointTou()
    {
        // Searches directly under ModelTrans, unlike the m/model/point_tou path used in
        // ShowEnemyAppearEffect.
        return ModelTrans.Find("point_tou");
    }
    public virtual void Updatekb(int round)
    {

    }
	public int MaxMP{
		get {
			// EAID_MaxMP 100 with EAID_AddMP_pct 20 gives 120.
			return (int)(GetAtt(EAttID.EAID_MaxMP) * (1.0f+ GetAtt(EAttID.EAID_AddMP_pct) * 0.01f));
		}
	}
	public int MaxHp{
		get{
			// EAID_MaxHP 1000, EAID_AddHp_pct 10 and EAID_AddHp_num 50 give 1150.
			return (int)(GetAtt(EAttID.EAID_MaxHP)*(1.0f+GetAtt(EAttID.EAID_AddHp_pct)*0.01f))+GetAtt(EAttID.EAID_AddHp_num);
		}
	}
	public int Attack{
		get {
			// The base attack comes straight from baseAtt, so the global AddAttack modifier enters
			// only through add. Example: base 100, pct 20, addAtt 10 and num 5 give (int)(120.5) +
			// 10 + 5 = 135.
			int attack = (int)(baseAtt[(int)EAttID.EAID_AddAttack]  * (1.0f + GetAtt(EAttID.EAID_AddAttack_pct) * 0.01f) + 0.5f)  + addAtt[(int)EAttID.EAID_AddAttack] + GetAtt(EAttID.EAID_AddAttack_num);
			int add = 0;
			if(unitType == EUnitType.Hero)
			{
				add = Singleton<BattleSkillManager>.Instance.heroAtt[(int)EAttID.EAID_AddAttack];
				// Heroes also get a third of the percentage applied to the flat bonuses.
				// Continuing the example with no temporary or global bonus, (int)(15 * 0.2) / 3 =
				// 1, so Attack is 136.
				int pctadd = (int)((addAtt[(int)EAttID.EAID_AddAttack]+GetAtt(EAttID.EAID_AddAttack_num)+TempAddAttack+add) * (GetAtt(EAttID.EAID_AddAttack_pct)*0.01f))/3;
				add += pctadd;
			}else
			{
				if(unitType==EUnitType.Monster)
				{
					add = -Singleton<BattleSkillManager>.Instance.enemyAtt[(int)EAttID.EAID_AddAttack];
				}
			}
			return attack + (TempAddAttack + add);
		}
	}
	public int Miss{
		get { 
			return GetAtt(EAttID.EAID_Miss);
		}
	}
	public int GetAtt(EAttID etype)
	{
		return GetAtt((int)etype);
	}
	/// <summary>
	/// etype must be a valid index below EAID_COUNT. Units that are neither Hero nor Monster get no
	/// global modifier.
	/// </summary>
	public int GetAtt(int etype)
	{
		int add = 0;
		if(unitType == EUnitType.Hero)
		{
			add = Singleton<BattleSkillManager>.Instance.heroAtt[etype];
		}else
		{
			if(unitType==EUnitType.Monster)
			{
				add = - Singleton<BattleSkillManager>.Instance.enemyAtt[etype];
			}
		}
		return baseAtt[etype] + addAtt[etype] + add;
	}
	/// <summary>
	/// This overload refreshes the bars for any unit type. The int overload does so only for heroes
	/// and also notifies Battlelogic of attack changes. Current HP is not changed, so only the bar
	/// ratio moves.
	/// </summary>
	public void ChangAtt(EAttID etype,int num)
	{
		addAtt[(int)etype] += num;
		if(etype == EAttID.EAID_MaxHP || etype == EAttID.EAID_MaxMP)
		{
			UpdateHpBar();
		}
	}
	public void ChangAtt(int etype,int num)
	{
		addAtt[etype] += num;
		if(unitType == EUnitType.Hero)
		{
			if(etype == (int)EAttID.EAID_MaxHP || etype == (int)EAttID.EAID_MaxMP)
			{
				UpdateHpBar();
			}
			if(etype == (int)EAttID.EAID_AddAttack || etype == (int)EAttID.EAID_AddAttack_num || 
			   etype == (int)EAttID.EAID_AddAttack_pct || etype == (int)EAttID.EAID_AddBowAttack_num || etype == (int)EAttID.EAID_AddBowAttack_pct)
			{
				Singleton<Battlelogic>.Instance.UpdateHeroAtt(this);
			}
		}
	}
	public virtual void Update()
	{
		UpdateAI();
	}
	/// <summary>
	/// The HUD text is created before the bar widgets are found. MP widgets exist only for heroes.
	/// </summary>
	protected void baseInstance()
	{
		CreateHudTextComponent();
		HpBar = BarTrans.Find("bar/hp").gameObject.GetComponent<UISlider>();
		HpLabel = BarTrans.Find("bar/hp/Label").gameObject.GetComponent<UILabel>();
		if(unitType == EUnitType.Hero)
		{
			MpBar = BarTrans.Find("bar/mp").gameObject.GetComponent<UISlider>();
			MpLabel = BarTrans.Find("bar/mp/Label").gameObject.GetComponent<UILabel>();
		}
	}
	/// <summary>
	/// Adds the head text.
	/// </summary>
	public void AddHeadText(DamageResult damage)
	{
		// Misses and Mianyi show fixed text. Other hits show "-" followed by the damage, in a
		// large font for crits.
		if(null == m_HudTextComponent)
		{
			Debug.LogError("m_HudTextComponent not create  AddHeadText");
			return ;
		}
		string szValue = "";
		if(damage.Type == EDamageType.Miss)
		{
			szValue = "Miss";
			m_HudTextComponent.Add(szValue, m_HudTextComponent.stayDuration, HeadTextColorType.Miss);
			return ;
		}
        if (damage.Type == EDamageType.Mianyi)
        {
            szValue = Language.GetLanguage(Language.mianyi);
            m_HudTextComponent.Add(szValue, m_HudTextComponent.stayDuration,HeadTextColorType.Mianyi);
            return ;
        }

		szValue = "-" + damage.Damage.ToString();
        bool isBig = false;
        if (damage.Type == EDamageType.Crit)
        {
            isBig = true;
        }
		m_HudTextComponent.Add(szValue, m_HudTextComponent.stayDuration, HeadTextColorType.DecHp,isBig);
	}
	
	/// <summary>
	/// Shows free text in the damage colour rather than the healing colour used below.
	/// </summary>
	public void AddHeadTextRed(string info)
	{
		if(null == m_HudTextComponent)
		{
			Debug.LogError("m_HudTextComponent not create  AddHeadText");
			return ;
		}
		m_HudTextComponent.Add(info, m_HudTextComponent.stayDuration, HeadTextColorType.DecHp,false);
	}
	
	public void AddHeadText(string info)
	{
		if(null == m_HudTextComponent)
		{
			Debug.LogError("m_HudTextComponent not create  AddHeadText");
			return ;
		}
		m_HudTextComponent.Add(info, m_HudTextComponent.stayDuration, HeadTextColorType.AddHp,false);
	}
	
	public void AddHeadTextInfo(HeadTextColorType eColorType, int iValue = 0 , bool bBig = false)
	{
		// A value of 0 shows an empty string, except for AddHp and MP, which show "+0".
		string szValue = "";
		if (iValue != 0)
		{
			szValue = iValue.ToString();
		}
		if (eColorType == HeadTextColorType.AddHp || eColorType == HeadTextColorType.MP)
		{
			szValue = "+" + iValue.ToString();
		}

		if(null == m_HudTextComponent)
		{
			Debug.LogError("m_HudTextComponent not create");
		}
		if(null != m_HudTextComponent)
		{
			m_HudTextComponent.Add(szValue, m_HudTextComponent.stayDuration, eColorType,bBig);
		}
	}
	
	public virtual void ChangeBianYang()
	{
	}	
	
	public virtual void BianYangBack()
	{

	}
	
	protected void CreateHudTextComponent()
	{
		// Returns silently when the HUD resource is not loaded yet, leaving every head-text call
		// to log an error.
		if(null ==  Singleton<ResourceManager>.Instance.GetResource(GlobalVariable.HudTextName))
		{
			return ;
		}
		
		m_HudTextObj = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(GlobalVariable.HudTextName)) as GameObject;
		if(null != m_HudTextObj)
		{
			m_HudTextComponent = m_HudTextObj.GetComponent<HUDText>();
			m_HudTextObj.transform.parent = ModelTrans;
			m_HudTextObj.transform.localPosition = new Vector3(0, 10.0f, 0);
			m_HudTextObj.transform.localScale = Vector3.one;

            // Bosses get their text placed higher and in larger fonts.
            if (bBoss)
            {
                m_HudTextObj.transform.localPosition = new Vector3(0, 45.0f, 0);
                m_HudTextComponent.NormalFontSize = 35;
                m_HudTextComponent.CritFontSize = 40;
            }
		}
	}
	
	/// <summary>
	/// Unity defers Destroy to the end of the frame. From then on, DecHp is ignored and head text
	/// only logs errors.
	/// </summary>
	public void ReleaseUnit()
	{
		if(BarTrans != null)
		{
			GameObject.Destroy(BarTrans.gameObject );
		}
		if(ModelTrans != null)
		{
			GameObject.Destroy(ModelTrans.gameObject);
		}
		if(m_HudTextObj != null)
		{
			GameObject.Destroy(m_HudTextObj);
		}
		brelease = true;
		m_HudTextComponent = null;
	}

    public void ElietPlaySkill()
    {
        if (null != spineAnimation)
        {
            // Plays the attack once and queues the idle loop after it. The 1.5 time scale lasts
            // until ChangeAI enters idle.
            spineAnimation.state.SetAnimation(0, Ani_attack, false);
            spineAnimation.state.AddAnimation(0, Ani_idle, true, 0);
            spineAnimation.timeScale = 1.5f;
        }
    }
    public float GetAnimTime(string szAnimName)
    {
        if (null == spineAnimation || String.IsNullOrEmpty(szAnimName)) return 0.0f;

        // Linear search by name; returns 0 when there is no Spine animation or no match.
        for (int i = 0; i < spineAnimation.skeleton.Data.Animations.Count; ++i)
        {
            if (spineAnimation.skeleton.Data.Animations.Items[i].Name == szAnimName)
                return spineAnimation.skeleton.Data.Animations.Items[i].Duration;
        }
        return 0.0f;
    }
    public virtual void ReviveHero(float pct = 1.0f)
    {

    }
}
