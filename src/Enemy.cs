/*
 * Builds and runs one monster in battle. The constructor reads the monster's config by ID and
 * picks a model package. LoadAndInstance requests that package, and its callback Instance builds
 * the scene objects, HP bar, animations, skills and stats. InitEnemyAtt derives stats from the
 * current map ID and from the enemy type, which Instance sets just before calling it. When the
 * monster takes damage it plays hit tweens, and Updatekb grows a round strip and raises attack
 * every tenth round. On death the kill is counted, the killer's on-kill effects run and gold and
 * bones drop, unless the map stops it early; DieRelease then takes the enemy out of the battle's
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Enemy : BUnitbase
{
    /// <summary>
    /// Config key for this monster, also tested directly in Instance and InitEnemyAtt (IDs 1001,
    /// 1002, 1101, 1102 and the 604 threshold).
    /// </summary>
    private int ID = 0;
    private MonsterConfig monsterConfig = null;
    /// <summary>
    /// Transform of the instantiated prefab named "model"; the hit tweens in OnDecHp and the
    /// material flash in ChangeMat both work from it.
    /// </summary>
    private Transform modelt;
    /// <summary>
    /// Only created for Type 3 enemies on map 200; it stays null everywhere else, so Updatekb skips
    /// the width change.
    /// </summary>
    private UISprite spritekb;
    /// <summary>
    /// Shared default package; Instance loads it for Type 1 or lower, and the constructor replaces
    /// it for higher types.
    /// </summary>
    private string modelstr = "m_1_modelpkg";
    /// <summary>
    /// Sets up the managers and reads the config; the unit has no scene objects until
    /// LoadAndInstance's callback has run Instance.
    /// </summary>
    public Enemy(int id, Vector3 pos)
    {
        this.startPosition = pos;
        this.ID = id;
        this.skillManager = new SkillManager(this);
        this.buffManager = new BuffManager(this);
        this.unitType = EUnitType.Monster;

        this.monsterConfig = Singleton<DataManager>.Instance.GetMonsterConfig(this.ID);
        if (this.monsterConfig == null)
        {
            Debug.LogError("enemy null id=" + ID);
        }

        // Types 2 and up load their own package named by Model, while Type 1 shares the default
        // package and instead uses Model as its sprite-animation name prefix in Instance.
        if (this.monsterConfig.Type > 1)
        {
            this.modelstr = this.monsterConfig.Model;
        }
        else
        {
            this.modelstr = "m_1_modelpkg";
        }
        // A zero scale is replaced by 1 because Instance multiplies the head point position and
        // the Spine model scale by it, and zero would collapse both.
        if (this.monsterConfig.Model_scale == 0)
        {
            this.monsterConfig.Model_scale = 1;
        }

        this.EnemySpeciltype = this.monsterConfig.Normal_special_type;
    }

    /// <summary>
    /// Instance only runs when the resource callback fires; both callback arguments are ignored.
    /// </summary>
    public void LoadAndInstance()
    {
        Singleton<ResourceManager>.Instance.CreateResource(this.modelstr, delegate(int i1, object i2)
        {
            this.Instance();
        }, null, null);
    }

    private void Instance()
    {
        // ID 1001 overrides the spawn point before it is used, so both the unit root and its HP
        // bar are placed at the override.
        if (this.ID == 1001)
        {
            this.startPosition = new Vector3(219f, 110f, 0f);
        }
        // Hierarchy: root "enemy_<PosIndex>" under c/enemypos, child "m", then the prefab renamed
        // "model"; ModelTrans is the root and modelt is the prefab.
        GameObject gobj = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource(this.modelstr) as GameObject);
        GameObject go_u = new GameObject("enemy_" + this.PosIndex);
        go_u.transform.parent = Singleton<Battlelogic>.Instance.transform.Find("c/enemypos");
        go_u.transform.localPosition = this.startPosition;
        go_u.transform.localScale = new Vector3(1f, 1f, 1f);
        GameObject gmo = new GameObject("m");
        gmo.transform.parent = go_u.transform;
        gmo.transform.localPosition = Vector3.zero;
        gmo.transform.localScale = new Vector3(1f, 1f, 1f);
        gobj.transform.parent = gmo.transform;
        gobj.transform.localScale = new Vector3(1f, 1f, 1f);
        gobj.transform.localPosition = new Vector3(0f, 0f, 0f);
        gobj.name = "model";
        this.modelt = gobj.transform;
        this.ModelTrans = go_u.transform;
        GameObject gopou = new GameObject("point_tou");
        gopou.transform.parent = go_u.transform;
        // The head point copies the prefab's point_tou local offset times Model_scale, e.g.
        // (0,100,0) at scale 1.5 gives (0,150,0), so it sits on the scaled Spine model of Types 2
        // and 3.
        gopou.transform.localPosition = gobj.transform.Find("point_tou").localPosition * this.monsterConfig.Model_scale;
        gopou.transform.localScale = Vector3.one;
        this.Point_tou_trans = gopou.transform;
        // A 100×110 box raised 40 units gives the tap area; clicking the root hands this enemy to
        // SetJIHuoEnemy.
        BoxCollider boxcolliderMain = go_u.AddComponent<BoxCollider>();
        boxcolliderMain.size = new Vector3(100, 110, 0);
        boxcolliderMain.center = new Vector3(0, 40, 0);
        UILabel lb = go_u.AddComponent<UILabel>();
        lb.text = "";
        lb.depth = 100;
        UIEventListener.Get(go_u).onClick = delegate(GameObject o)
        {
            Singleton<Battlelogic>.Instance.SetJIHuoEnemy(this);
        };

        // The bar is a sibling of the root at the same start position rather than its child, so
        // moving ModelTrans does not move the bar.
        GameObject go_bar = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource("unitbase_modelpkg") as GameObject);
        go_bar.transform.parent = Singleton<Battlelogic>.Instance.transform.Find("c/enemypos");
        go_bar.transform.localScale = Vector3.one;
        go_bar.transform.localPosition = this.startPosition;
        this.BarTrans = go_bar.transform;
        this.BarTrans.Find("bar/mp").gameObject.SetActive(false);
        this.BarTrans.Find("bar/hp/Sprite").gameObject.SetActive(false);
        // Red is the default foreground colour; Types 2 and 3 overwrite it with orange below.
        this.BarTrans.Find("bar/hp/Foreground").gameObject.GetComponent<UISprite>().color = new Color(228f / 255f, 0f / 255f, 0f / 255f);

        // Type 1 and Type 4 are normal, 2 is elite and 3 is boss; both 2 and 3 set bBoss, which
        // OnDie uses to count a boss kill, and any other type leaves enemyType unchanged.
        if (this.monsterConfig.Type == 1)
        {
            this.enemyType = EEnemyType.EEnemyType_normal;

            gobj.transform.Find("model").gameObject.GetComponent<UISpriteAnimation>().namePrefix = this.monsterConfig.Model;

        }
        else if (this.monsterConfig.Type == 2)
        {
            this.enemyType = EEnemyType.EEnemyType_elit;
            this.bBoss = true;
            this.BarTrans.Find("bar/hp/Foreground").gameObject.GetComponent<UISprite>().color = new Color(255f / 255f, 181f / 255f, 0f / 255f);

        }
        else if (this.monsterConfig.Type == 3)
        {
            this.enemyType = EEnemyType.EEnemyType_boss;
            this.bBoss = true;
            this.BarTrans.Find("bar/hp/Foreground").gameObject.GetComponent<UISprite>().color = new Color(255f / 255f, 181f / 255f, 0f / 255f);

            // The boss bar is enlarged: the HP group moves 40 left, the foreground becomes 176×18
            // inside a 180×22 background, and the label is recentred at 90.
            this.BarTrans.Find("bar/hp").localPosition = new Vector3(-40, 0, 0);
            UISprite sp_f = this.BarTrans.Find("bar/hp/Foreground").gameObject.GetComponent<UISprite>();
            sp_f.width = 176; sp_f.height = 18;
            UISprite sp_b = this.BarTrans.Find("bar/hp/Background").gameObject.GetComponent<UISprite>();
            sp_b.width = 180; sp_b.height = 22;
            UILabel lb_hp = this.BarTrans.Find("bar/hp/Label").gameObject.GetComponent<UILabel>();
            lb_hp.width = 180; lb_hp.height = 22; lb_hp.fontSize = 21; lb_hp.effectDistance = new Vector2(2f, 2f);
            this.BarTrans.Find("bar/hp/Label").transform.localPosition = new Vector3(90, 0, 0);

            // On map 200 a thin white strip cloned from the foreground sits 15 units under the bar
            // at 18 wide; Updatekb widens it round by round.
            if (Singleton<Battlelogic>.Instance.mapID == 200)
            {
                GameObject go_hpkb = GameObject.Instantiate(this.BarTrans.Find("bar/hp/Foreground").gameObject);
                go_hpkb.transform.parent = this.BarTrans.Find("bar/hp");
                go_hpkb.transform.localScale = Vector3.one;
                go_hpkb.transform.localPosition = new Vector3(0, -15, 0);
                this.spritekb = go_hpkb.GetComponent<UISprite>();
                this.spritekb.width = 180;
                this.spritekb.height = 6;
                this.spritekb.color = Color.white;
                this.spritekb.width = 18;
            }
        }
        else if (this.monsterConfig.Type == 4)
        {
            this.enemyType = EEnemyType.EEnemyType_normal;
        }

        if (this.monsterConfig.Type == 2 || this.monsterConfig.Type == 3)
        {
            // Types 2 and 3 animate through Spine; the negative X scale mirrors the model
            // horizontally.
            this.spineAnimation = gobj.GetComponent<Spine.Unity.SkeletonAnimation>();
            if (this.monsterConfig.Type == 2)
            {
                // Animation names come from the second underscore-separated part of Model, e.g.
                // "a_7_b" gives "m7_idle" and "m7_attack"; with no underscore the names are left
                // as they were.
                string[] ss = this.monsterConfig.Model.Split('_');
                if (ss.Length > 1)
                {
                    this.Ani_idle = "m" + ss[1] + "_idle";
                    this.Ani_attack = "m" + ss[1] + "_attack";
                }
                
            }
            else if (this.monsterConfig.Type == 3)
            {
                this.Ani_idle = "idle";
                this.Ani_attack = "attack";
            }

            gobj.transform.localScale = new Vector3(-this.monsterConfig.Model_scale, this.monsterConfig.Model_scale, 1f);
            this.BarTrans.Find("eshadow").gameObject.SetActive(true);
            // IDs 1001 and 1002 add 50 to the Y scale only, e.g. scale 1 gives (-1, 51, 1).
            if(this.ID == 1001 || this.ID == 1002){
                gobj.transform.localScale = new Vector3(-this.monsterConfig.Model_scale, this.monsterConfig.Model_scale + 50, 1f);
            }
        }
        
        // These two IDs override the animation names after the type-based choice, whatever their
        // type.
        if(this.ID == 1101){
            this.Ani_idle = "b207_idle";
            this.Ani_attack = "b207_attack";
        }else if(this.ID == 1102){
            this.Ani_idle = "b315_idle";
            this.Ani_attack = "b315_attack";
        }

        // baseInstance runs only after the transforms, bar and animation names are assigned.
        this.baseInstance();


        if (this.monsterConfig.Type == 3)
        {
            // Only bosses get their configured skills, and entries of 0 or below are skipped;
            // every enemy then gets skill 1000.
            for (int i = 0; i < this.monsterConfig.Skill_list.Count; i++)
            {
                if (this.monsterConfig.Skill_list[i] > 0)
                {
                    this.skillManager.AddSKill(this.monsterConfig.Skill_list[i]);
                }
            }
        }
        this.skillManager.AddSKill(1000);

        // InitEnemyAtt branches on enemyType, so it must follow the type switch above; UpdateHpBar
        // needs the HP it sets.
        this.InitEnemyAtt();
        this.UpdateHpBar();

        this.ChangeAI(EAIState.EAIState_idle);
    }

    /// <summary>
    /// Strip width is 18 + 18 × ((round − 1) mod 10): round 1 gives 18, round 5 gives 90, round 10
    /// gives 180, and round 11 wraps back to 18.
    /// </summary>
    public override void Updatekb(int round)
    {
        if (this.spritekb != null)
        {
            if (round > 1)
            {
                this.spritekb.width = 18 + 18 * ((round - 1) % 10);
            }
            else
            {
                this.spritekb.width = 18;
            }
        }
        // Fires on rounds 11, 21, 31 and so on; the bonus accumulates, e.g. level 10 adds 13 + 4 =
        // 17 each time.
        if (round % 10 == 1  && round > 1)
        {
            TempAddAttack += (int)(13f + Singleton<Battlelogic>.Instance.KongjianBossData.GetLevel() * 0.4f);
            this.AddHeadTextRed(Language.GetLanguage(Language.kuangbao));
            this.AddHeadTextRed(Language.GetLanguage(Language.gongjizengjia));
        }
    }


    public void InitEnemyAtt()
    {
        // A fresh stat array is built on every call, and exactly one of three branches fills it.
        this.baseAtt = new int[(int)EAttType.EAttType_Normal_MaxNum];
        if (Singleton<Battlelogic>.Instance.mapID == 200)
        {
            // Map 200 takes max HP from the boss data and restores its saved current HP rather
            // than refilling; attack is (30 + level) / 2, e.g. level 20 gives 25.
            int maxhp = Singleton<Battlelogic>.Instance.KongjianBossData.GetBossMaxHP();
            int attack = (30 + Singleton<Battlelogic>.Instance.KongjianBossData.GetLevel()) / 2;

            this.baseAtt[(int)EAttID.EAID_HP_MAX] = maxhp;
            this.baseAtt[(int)EAttID.EAID_MP_MAX] = 1000000;
            this.baseAtt[(int)EAttID.EAID_ATTDAMAGE_BASE] = attack;
            this.baseAtt[(int)EAttID.EAID_ATTSPEED_BASE] = 5;

            this.HP = Singleton<Battlelogic>.Instance.KongjianBossData.getBossCurrentHP();
            this.MP = this.MaxMP;
            return;
        }
        else if (Singleton<Battlelogic>.Instance.mapID == 300)
        {
            // Map 300 stats from level, e.g. level 10: HP 50 + 5 × 50 = 300, attack 5; IDs from
            // 604 up add 15 × level and level / 3, giving 450 and 8.
            int m_hp = 50 + this.Level / 2 * 50;
            int m_att= this.Level / 2;
            if (this.ID >= 604)
            {
                m_hp += this.Level * 15;
                m_att += this.Level / 3;
            }

            this.baseAtt[(int)EAttID.EAID_HP_MAX] = m_hp;
            this.baseAtt[(int)EAttID.EAID_MP_MAX] = 1000000;
            this.baseAtt[(int)EAttID.EAID_ATTDAMAGE_BASE] = m_att;
            this.baseAtt[(int)EAttID.EAID_ATTSPEED_BASE] = 5;

            this.HP = this.MaxHp;
            this.MP = this.MaxMP;
            return;
        }
        int mul = 30;//难度影响因子
        // Maps below 100 replace the default factor with 22 + 3 × mapID, e.g. map 5 gives 37.
        if (Singleton<Battlelogic>.Instance.mapID < 100)
        {
            mul = 22 + Singleton<Battlelogic>.Instance.mapID * 3;

        }
        // Example for map 5, level 10: hp = 25 + 37 × 10 = 395 and attackadd = 1 + 0 + 0 = 1, so
        // attack1 = 2 + 20 + 1 = 23.
        int hp = 25 + mul * this.Level;
        int attackadd = this.Level / 10 + this.Level / 20 + this.Level / 30 * 2;
        // Map 1 drops the level bonus, leaving attack at 2 + 2 × level.
        if (Singleton<Battlelogic>.Instance.mapID == 1)
        {
            attackadd = 0;
        }
        int attack1 = 2 + 2 * this.Level + attackadd;
        // The first three positions get 20% more HP, e.g. 395 becomes 474.
        if (this.PosIndex < 3)
        {
            hp = (int)(hp * 1.2f);
        }
        // Elite example, map 5, level 10, front slot: hp = 474 + 1422 + 1000 = 2896 and attack =
        // 23 × 2 + 5 = 51; maps 3 and below only scale HP by 2.5.
        if (this.enemyType == EEnemyType.EEnemyType_elit)
        {
            if (Singleton<Battlelogic>.Instance.mapID == 100)
            {
                hp += (int)(hp * 3f) + this.Level * 160;
            }
            else if(Singleton<Battlelogic>.Instance.mapID > 3)
            {
                hp += (int)(hp * 3f) + this.Level * 100;
            }
            else
            {
                hp = (int)(hp * 2.5f);
            }

            attack1 = (int)(attack1 * 2f) + 5;
        }
        else if (this.enemyType == EEnemyType.EEnemyType_boss)
        {
            // Bosses get attack × 1.8 + 5 and nine times HP, plus 200 × level on map 100 or 100 ×
            // level on maps 4 to 7.
            attack1 = (int)(attack1 * 1.8f) + 5;
            if (Singleton<Battlelogic>.Instance.mapID == 100)
            {
                hp = hp * 9 + this.Level * 200;
            }
            else if (Singleton<Battlelogic>.Instance.mapID <= 7 && Singleton<Battlelogic>.Instance.mapID > 3)
            {
                hp = hp * 9 + this.Level * 100;
            }
            else
            {
                hp *= 9;
            }
        }
        // With team leader 9, HP drops to 90% rounded to nearest, e.g. 474 gives 427.
        if(Singleton<GameData>.Instance.TeamLeaderID == 9){
            hp = (int)(hp * 0.9f + 0.5f);
        }


        this.baseAtt[(int)EAttID.EAID_HP_MAX] = hp;
        // The normal path caps MP at 10000, against 1000000 on maps 200 and 300; HP and MP then
        // start full.
        this.baseAtt[(int)EAttID.EAID_MP_MAX] = 10000;
        this.baseAtt[(int)EAttID.EAID_ATTDAMAGE_BASE] = attack1;
        this.baseAtt[(int)EAttID.EAID_ATTSPEED_BASE] = 5;

        this.HP = this.MaxHp;
        this.MP = this.MaxMP;
    }


    //本体死亡 延迟处理方法
    override protected void DieRelease()
    {
        // Scene objects are released before the enemy leaves the battle's enemy list.
        this.ReleaseUnit();
        Singleton<Battlelogic>.Instance.RemoveEnemy(this);
    }

    protected override void OnDie()
    {
        base.OnDie();
        // Every kill counts for the achievements, on every map; elites and bosses (bBoss) as bosses.
        if (this.bBoss)
        {
            Singleton<GameData>.Instance.AddKillBoss();
        }
        else
        {
            Singleton<GameData>.Instance.AddKillMonster();
        }

        // On map 200 death stops after the kill count, so there are no attacker effects, gold,
        // bones or box.
        if(Singleton<Battlelogic>.Instance.mapID == 200){
             return;
        }
        if (Singleton<Battlelogic>.Instance.mapID == 300)
        {
            // Map 300 counts each kill and refreshes the stage, and the twentieth kill switches to
            // the success state; execution still continues to the rewards below.
            Singleton<Battlelogic>.Instance.killShilaimuNum++;
            Singleton<Battlelogic>.Instance.UpdateStage();
            if (Singleton<Battlelogic>.Instance.killShilaimuNum >= 20)
            {
                Singleton<Battlelogic>.Instance.ChangeState(EBattleState.EBattleState_shilaimu_success);
            }
        }
        if (this.AttackDieUnit != null)
        {
            //吸血
            if (this.AttackDieUnit.GetAtt(EAttID.EAID_kill_addselfHP) > 0)
            {
                // The killer heals a percentage of its own max HP, e.g. max 500 at value 10 heals
                // 50.
                int hp = (int)(this.AttackDieUnit.MaxHp * this.AttackDieUnit.GetAtt(EAttID.EAID_kill_addselfHP) * 0.01f);
                this.AttackDieUnit.IncHp(hp, this.AttackDieUnit, false, "");
            }
            List<BattleSkillItem> kill_addatt_list = Singleton<BattleSkillManager>.Instance.GetBattleSkillItemList(EBattleSkillType.EBST_kill_addatt);
            if (kill_addatt_list.Count > 0)
            {
                for (int i = 0; i < kill_addatt_list.Count; i++)
                {
                    // Only the first attribute entry of each item is used, scaled by item level,
                    // e.g. value 2 at level 3 adds 6 and shows "+6".
                    this.AttackDieUnit.ChangAtt(kill_addatt_list[i].battleSkillConfig.Att_type[0], kill_addatt_list[i].battleSkillConfig.Att_value[0] * kill_addatt_list[i].Level);
                    string txt = Language.GetLanguage(Language.attName[kill_addatt_list[i].battleSkillConfig.Att_type[0]]) + "+" + (kill_addatt_list[i].battleSkillConfig.Att_value[0] * kill_addatt_list[i].Level).ToString();
                    this.AttackDieUnit.AddHeadText(txt);
                }
            }
            if (Singleton<BattleSkillManager>.Instance.GetBattleSkillItem(EBattleSkillType.EBST_killenemy_addrandomatt) != null)
            {
                // The random percentage picks one +1 bonus, split at 25, 50 and 75: max HP,
                // attack, miss, then attack speed.
                int _random = BattleFuncion.GetRandomPCT();
                if (_random < 25)
                {
                    this.AttackDieUnit.ChangAtt((int)EAttID.EAID_HP_MAX, 1);
                    this.AttackDieUnit.AddHeadText(Language.GetLanguage(Language.attName[(int)EAttID.EAID_HP_MAX]) + "+1");
                }
                else if (_random < 50)
                {
                    this.AttackDieUnit.ChangAtt((int)EAttID.EAID_ATTDAMAGE_BASE, 1);
                    this.AttackDieUnit.AddHeadText(Language.GetLanguage(Language.attName[(int)EAttID.EAID_ATTDAMAGE_BASE]) + "+1");
                }
                else if (_random < 75)
                {
                    this.AttackDieUnit.ChangAtt((int)EAttID.EAID_Miss, 1);
                    this.AttackDieUnit.AddHeadText(Language.GetLanguage(Language.attName[(int)EAttID.EAID_Miss]) + "+1");
                }
                else
                {
                    this.AttackDieUnit.ChangAtt((int)EAttID.EAID_ATTSPEED_BASE, 1);
                    this.AttackDieUnit.AddHeadText(Language.GetLanguage(Language.attName[(int)EAttID.EAID_ATTSPEED_BASE]) + "+1");
                }
            }
            if (this.AttackDieUnit.buffManager.BHaveBuffType(EBuffType.BuffType_killenemy_cdclear))
            {
                this.AttackDieUnit.skillManager.ClearActiveSkillCD();
            }

            if (this.AttackDieUnit.buffManager.BHaveBuffType(EBuffType.BuffType_killenemy_cd_1))
            {
                this.AttackDieUnit.skillManager.ActiveSkillCDjian1();
            }

            if (this.AttackDieUnit.buffManager.BHaveBuffType(EBuffType.BuffType_killenemy_zhognduall))
            {
                // Buff 113 goes onto every enemy in the list that is not dead, with the killer as
                // its source.
                for (int i = 0; i < Singleton<Battlelogic>.Instance.EnemyList.Count; i++)
                {
                    if (!Singleton<Battlelogic>.Instance.EnemyList[i].BDie())
                    {
                        Singleton<Battlelogic>.Instance.EnemyList[i].buffManager.AddBuff(113, this.AttackDieUnit, false);
                    }
                }
            }
            if (this.AttackDieUnit.buffManager.BHaveBuffType(EBuffType.BuffType_killenemy_addGold))
            {
                // Extra gold of 5 + level spawns at the dead enemy's root position.
                BattleGoldFlyManager.Instance.AddGold(this.ModelTrans.position, 5 + Level, 0);
            }
        }
        int goldadd = 0;
        if (Singleton<Battlelogic>.Instance.mapID == 300)
        {
            goldadd = 100 + Singleton<Battlelogic>.Instance.ShilaimuData.GetLevel() * 2;
        }
        // Gold range example, level 10 off map 300: from (10 + 5) / 2 + 2 = 9 to 10 + 20 / 3 = 16;
        // map 300 adds 100 + 2 × its level to both terms.
        BattleGoldFlyManager.Instance.AddGold(this.ModelTrans.position, BattleFuncion.GetRandom((10 + goldadd + this.Level / 2) / 2 + 2, 10 + goldadd + this.Level * 2 / 3), 0);
        // Bones for level 10 range from (3 + 5) / 2 + 1 = 5 to 3 + 5 = 8.
        BattleGoldFlyManager.Instance.AddGutou(this.ModelTrans.position, BattleFuncion.GetRandom((3 + this.Level / 2) / 2 + 1, 3 + this.Level / 2), 0);
        // Only elites (Type 2) create a box; bosses do not.
        if (this.enemyType == EEnemyType.EEnemyType_elit)
        {
            Singleton<Battlelogic>.Instance.CreateBox();
        }
    }

    protected override void OnDecHp(BUnitbase attackunit)
    {
        base.OnDecHp(attackunit);
        // Only Type 1 sprite models flash their colour tween; every type then gets the position
        // nudge.
        if (this.monsterConfig.Type == 1)
        {
            TweenColor tweenColor = this.modelt.Find("model").gameObject.GetComponent<TweenColor>();
            tweenColor.ResetToBeginning();
            tweenColor.PlayForward();
        }

        TweenPosition tweenposParent = this.modelt.gameObject.GetComponent<TweenPosition>();
        if (tweenposParent == null)
        {
            Debug.LogError("enemy TweenPosition null");
            return;
        }
        // The nudge tweens the model toward (10,0,0) from its tween's start; if the prefab has no
        // TweenPosition the hit is only logged.
        tweenposParent.to = new Vector3(10, 0, 0);
        tweenposParent.ResetToBeginning();
        tweenposParent.PlayForward();
    }

    /// <summary>
    /// Picks the first skinned mesh under the model, falling back to the first plain mesh, and
    /// flashes it red through ChangeMatColor.
    /// </summary>
    public void ChangeMat()
    {
        if (null == this.modelt) { 
            return;
        }
        try
        {
            GameObject go = null;
            SkinnedMeshRenderer[] mrs = this.modelt.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (mrs.Length == 0)
            {
                MeshRenderer[] mesrs = this.modelt.GetComponentsInChildren<MeshRenderer>();

                if (mesrs.Length != 0)
                {
                    go = mesrs[0].gameObject;
                }
            }
            else
            {
                go = mrs[0].gameObject;
            }

            if (go != null)
            {
                ChangeMatColor cmc = go.GetComponent<ChangeMatColor>();
                // An existing component is just re-enabled; a new one is set to fade white→red in
                // 0.1 s, hold 0.025 s and fade back in 0.1 s.
                if (cmc != null)
                {
                    cmc.enabled = true;
                }
                else
                {
                    cmc = go.AddComponent<ChangeMatColor>();
                    cmc.StartColor = Color.white;
                    cmc.StayColor = new Color(1f, 0f, 0f, 1f);
                    cmc.MaxColor = new Color(1f, 0f, 0f, 1f);
                    cmc.EndColor = Color.white;
                    cmc.FadeInTime = 0.1f;
                    cmc.MaxStayTime = 0f;
                    cmc.MaxFadeStayTime = 0.025f;
                    cmc.Durtime = 0f;
                    cmc.FadeOutTime = 0.1f;
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
