/*
 * Shows a tooltip for one enemy. Open must store the enemy before creating the panel, because
 * Awake reads it to fill the HP, attack, experience and gold labels, the boss or level styling and
 * up to two skill rows. Awake then hooks Update into mono.UpdateAction, so the HP bar and HP label
 * keep tracking the enemy until its HP reaches 0.
 */
using UnityEngine;

public class MonsterTipUI : UILogicBase
{
	private static MonsterTipUI _instance;

	private Enemy enemy;

    private UISlider hpbar;
	public static MonsterTipUI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MonsterTipUI();
			}
			return _instance;
		}
	}

	public void Open(Enemy e)
	{
        enemy = e;
        PanelManager.Instance.CreatePanel(EUILogicType.MonsterTipUI);
	}

	public override void Awake(UIMonoBehaviourBase uibase)
	{
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, (GameObject obj) =>
            {
                CloseUI();
            });

        // Attribute labels 1, 2, 4 and 5 are filled here; label 1 is also refreshed by Update.
        transform.Find("info/att/1").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.HP) + "/" + Function.GetNumShowStr(enemy.MaxHp);
        transform.Find("info/att/2").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.Attack);
        transform.Find("info/att/4").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.Exp);
        transform.Find("info/att/5").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.Gold);
        // Bosses get the boss marker, the text "Boss" and a red name; other enemies get "Lv." plus
        // their level and a white name.
        if (enemy.bBoss)
        {
            transform.Find("info/funcbar/boss").gameObject.SetActive(true);
            transform.Find("info/name/level").gameObject.GetComponent<UILabel>().text = "Boss";
            transform.Find("info/name").gameObject.GetComponent<UILabel>().color = Color.red;
        }
        else
        {
            transform.Find("info/funcbar/boss").gameObject.SetActive(false);
            transform.Find("info/name/level").gameObject.GetComponent<UILabel>().text = "Lv." + enemy.Level.ToString();
            transform.Find("info/name").gameObject.GetComponent<UILabel>().color = Color.white;
        }
        // hpbar is assigned before Update is hooked, so Update never runs with it unset.
        hpbar = transform.Find("info/funcbar").gameObject.GetComponent<UISlider>();
        mono.UpdateAction = Update;
        //技能
        if (enemy.skillManager.SkillList.Count == 1)
        {
            transform.Find("info/skill").gameObject.SetActive(false);
            transform.Find("info/skill1").gameObject.SetActive(true);
            initSkill(transform.Find("info/skill1/1"), enemy.skillManager.SkillList[0].SkillID);
        }
        else if (enemy.skillManager.SkillList.Count >= 2)
        {
            transform.Find("info/skill").gameObject.SetActive(true);
            transform.Find("info/skill1").gameObject.SetActive(false);
            initSkill(transform.Find("info/skill/1"), enemy.skillManager.SkillList[0].SkillID);
            initSkill(transform.Find("info/skill/2"), enemy.skillManager.SkillList[1].SkillID);
        }
        else
        {
            transform.Find("info/skill").gameObject.SetActive(false);
            transform.Find("info/skill1").gameObject.SetActive(false);
        }
	}

    void initSkill(Transform parent, int skillid)
    {
        // Shown as HeroCardInfoUI shows a skill: active ones green with their CD.
        SkillConfig skill = Singleton<DataManager>.Instance.GetSkillConfig(skillid);
        UILabel skillname = parent.Find("name").gameObject.GetComponent<UILabel>();
        UILabel skilltype = parent.Find("type").gameObject.GetComponent<UILabel>();
        skillname.text = skill.Name;
        // Only Cast_type 1 counts as active; any other value is shown as passive, in white and
        // without a CD.
        if (skill.Cast_type == 1)
        {
            skillname.color = Color.green;
            skilltype.text = "[" + Language.GetLanguage(Language.zhudong) + "]  CD:" + skill.Cd;
        }
        else
        {
            skillname.color = Color.white;
            skilltype.text = "[" + Language.GetLanguage(Language.beidong) + "]";
        }
        parent.Find("icon").gameObject.GetComponent<UISprite>().spriteName = skill.Icon;
        parent.Find("desc").gameObject.GetComponent<UILabel>().text = skill.Describe;
    }

    public void Update()
    {
        // The tooltip bar copies the enemy's own HP bar value on every call.
        hpbar.value = enemy.HpBar.value;
        // At exactly 0 HP the hook is cleared so Update stops, and the bar is pinned at 0 with
        // AimValue set to -1.
        if (enemy.HP == 0)
        {
            mono.UpdateAction = null;
            hpbar.value = 0;
            hpbar.AimValue = -1;
        }
        // Still runs on the final call, so a dead enemy with MaxHp 1200 shows "0/" followed by
        // GetNumShowStr(1200).
        transform.Find("info/att/1").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.HP) + "/" + Function.GetNumShowStr(enemy.MaxHp);
    }

}
