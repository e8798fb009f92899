/*
 * Creates a hero-side helper unit with a fixed model and small fixed stats. The constructor reads
 * hero data by ID. LoadAndInstance requests the model package, and its callback Instance builds
 * the scene objects, a green HP bar and the stats. Taking damage plays hit tweens and refreshes
 * the bar, and DieRelease removes the unit from the battle's jiubingList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Jiubing : BUnitbase
{
    private int ID = 0;
    private Transform modelt;
    /// <summary>
    /// Every ID shares this one package.
    /// </summary>
    private string modelstr = "m_jiubing_modelpkg";

    public Jiubing(int id, Vector3 pos)
    {
        this.startPosition = pos;
        this.ID = id;
        this.skillManager = new SkillManager(this);
        this.buffManager = new BuffManager(this);
        this.unitType = EUnitType.Hero;
        this.heroConfig = Singleton<DataManager>.Instance.GetHeroData(this.ID);
    }

    public void LoadAndInstance()
    {
        
        Singleton<ResourceManager>.Instance.CreateResource(this.modelstr, delegate(int i1, object i2)
        {
            this.Instance();
        }, null, null);
    }

    private void Instance()
    {
        
        // The root sits under "c", not c/enemypos, and the model is mirrored with a −1 X scale.
        GameObject gobj = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource(this.modelstr) as GameObject);
        GameObject go_u = new GameObject("jiubing_" + this.PosIndex);
        go_u.transform.parent = Singleton<Battlelogic>.Instance.transform.Find("c");
        go_u.transform.localPosition = this.startPosition;
        go_u.transform.localScale = new Vector3(1f, 1f, 1f);
        GameObject gmo = new GameObject("m");
        gmo.transform.parent = go_u.transform;
        gmo.transform.localPosition = Vector3.zero;
        gmo.transform.localScale = new Vector3(1f, 1f, 1f);
        gobj.transform.parent = gmo.transform;
        gobj.transform.localScale = new Vector3(-1f, 1f, 1f);
        gobj.transform.localPosition = new Vector3(0f, 0f, 0f);
        gobj.name = "model";
        this.modelt = gobj.transform;
        this.ModelTrans = go_u.transform;
        GameObject gopou = new GameObject("point_tou");
        gopou.transform.parent = go_u.transform;
        // The head point copies the prefab marker's world position directly, since the model is
        // not scaled up.
        gopou.transform.position = gobj.transform.Find("point_tou").position;
        gopou.transform.localScale = Vector3.one;
        this.Point_tou_trans = gopou.transform;
        UILabel lb = go_u.AddComponent<UILabel>();
        lb.text = "";
        lb.depth = 100;

        GameObject go_bar = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource("unitbase_modelpkg") as GameObject);
        go_bar.transform.parent = Singleton<Battlelogic>.Instance.transform.Find("c");
        go_bar.transform.localScale = Vector3.one;
        go_bar.transform.localPosition = this.startPosition;
        this.BarTrans = go_bar.transform;
        this.BarTrans.Find("bar/mp").gameObject.SetActive(false);
        this.BarTrans.Find("bar/hp/Sprite").gameObject.SetActive(false);
        // Green foreground, against red or orange for enemies.
        this.BarTrans.Find("bar/hp/Foreground").gameObject.GetComponent<UISprite>().color = new Color(42f / 255f, 193f / 255f, 52f / 255f);

        this.baseInstance();

        this.ChangeAI(EAIState.EAIState_idle);

        // Stats are filled after the idle AI is set: HP 100, or 300 at level 2, and MP 10; the
        // attack slot stays 0 from the new array.
        this.baseAtt = new int[(int)EAttType.EAttType_Normal_MaxNum];
        this.baseAtt[(int)EAttID.EAID_HP_MAX] = 100;
        this.baseAtt[(int)EAttID.EAID_MP_MAX] = 10;
        if (this.Level == 2)
        {
            this.baseAtt[(int)EAttID.EAID_HP_MAX] = 300;
        }
        this.HP = this.MaxHp;

        this.bjiubing = true;
        this.UpdateHpBar();
    }

    protected override void OnDie()
    {
        base.OnDie();
    }

    override protected void DieRelease()
    {
        base.DieRelease();
        this.ReleaseUnit();
        // Removes the unit only if it is still listed.
        if (Singleton<Battlelogic>.Instance.jiubingList.Contains(this))
        {
            Singleton<Battlelogic>.Instance.jiubingList.Remove(this);
        }
    }

    protected override void OnDecHp(BUnitbase attackunit)
    {
        base.OnDecHp(attackunit);

        TweenColor tweenColor = this.modelt.Find("model").gameObject.GetComponent<TweenColor>();
        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();

        TweenPosition tweenposParent = this.modelt.gameObject.GetComponent<TweenPosition>();
        tweenposParent.ResetToBeginning();
        tweenposParent.PlayForward();
        // The bar is refreshed after every hit.
        this.UpdateHpBar();

    }
}
