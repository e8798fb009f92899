/*
 * Runs a promotion panel for one hero. Awake loads the model and shows the skill at the current
 * level. It also shows the gold and item-2000 costs, the attributes before and after using
 * HeroInfoUI's values, and the profession title at this level and the next. Jinjie rechecks both
 * costs, spends them and raises the level. After 0.1 s it closes the panel and triggers
 * HeroInfoUI's level-up display, while two effect copies burst above.
 */
using UnityEngine;

public class HeroUpUI : UILogicBase
{
    private static HeroUpUI _instance;
    public static HeroUpUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HeroUpUI();
            }
            return _instance;
        }
    }

    int heroid;
    HeroData hdata;

    public void Open(int id)
    {
        heroid = id;
        PanelManager.Instance.CreatePanel(EUILogicType.HeroUpUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, delegate (GameObject o)
        {
            CloseUI();
        });

        hdata = GameData.Instance.GetHeroData(heroid);

        //load model
        string model = hdata.heroConfig.Model;

        ResourceManager.Instance.CreateResource(model, delegate (int para, object lid)
        {
            GameObject obj = Object.Instantiate(ResourceManager.Instance.GetResource(model) as GameObject);
            obj.transform.parent = transform.Find("info/hero/model/model");
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.name = "hero";
            obj.GetComponent<UIPanel>().depth = 5200;
            obj.GetComponent<Animator>().enabled = true;

            hdata.InitHeroShow(obj.transform);
        });

        //upprimarty attr
        SkillConfig skillcfg = DataManager.Instance.GetSkillConfig(hdata.heroConfig.Skill_list[hdata.Level]);
        transform.Find("info/skill/Sprite").gameObject.GetComponent<UISprite>().spriteName = skillcfg.Icon;
        transform.Find("info/skill/name").gameObject.GetComponent<UILabel>().text = skillcfg.Name;
        transform.Find("info/skill/des").gameObject.GetComponent<UILabel>().text = skillcfg.Describe;

        //jinjie use
        int stoneCost = hdata.Level * 50;
        int stoneNum = GameData.Instance.GetItemNum(2000);
        string color = "[ffffff]";
        if (stoneCost > stoneNum)
        {
            color = "[ff0000]";
        }
        // Gold cost is 1000 per level plus 1000 per level above one. Level 3 gives 3000 + 2000 =
        // 5000, and level 1 gives 1000.
        int goldCost = hdata.Level * 1000 + (hdata.Level - 1) * 1000;
        transform.Find("info/use/m/Label").gameObject.GetComponent<UILabel>().text = goldCost.ToString();
        // The [rrggbb] tags colour parts of the label, so only the cost turns red when short while
        // the slash and the owned count stay white.
        transform.Find("info/use/Label").gameObject.GetComponent<UILabel>().text = color + stoneCost.ToString() + "[ffffff]/" + stoneNum.ToString();
        if (GameData.Instance.GetGold() < goldCost)
        {
            transform.Find("info/use/m/Label").gameObject.GetComponent<UILabel>().color = Color.red;
        }
        else
        {
            transform.Find("info/use/m/Label").gameObject.GetComponent<UILabel>().color = Color.white;
        }

        //button
        mono.AddClick(transform.Find("B/info/Sprite4/Button").gameObject, Jinjie);

        //show attr
        int[] attr = HeroInfoUI.Instance.GetAtt();

        for (int i = 1; i <= 3; i++)
        {
            transform.Find("info/att/" + i.ToString()).gameObject.GetComponent<UILabel>().text = attr[i].ToString();
            transform.Find("info/att/" + i.ToString() + "/num").gameObject.GetComponent<UILabel>().text = (attr[i] + hdata.heroConfig.Level_att[i - 1]).ToString();
        }

        transform.Find("info/profession/1").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.profession[hdata.heroConfig.Type]) + Language.LevelN[hdata.Level];
        transform.Find("info/profession/2").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.profession[hdata.heroConfig.Type]) + Language.LevelN[hdata.Level + 1];
    }

    void Jinjie(GameObject go)
    {
        int stoneCost = hdata.Level * 50;
        int stoneNum = GameData.Instance.GetItemNum(2000);
        // The item check runs first, so when both costs are short only the item message appears.
        if (stoneCost > stoneNum)
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.jingshibuzu), Color.red);
            return;
        }
        int goldCost = hdata.Level * 1000 + (hdata.Level - 1) * 1000;
        if (GameData.Instance.GetGold() < goldCost)
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinbibuzu), Color.red);
            return;
        }
        GameData.Instance.UseGold(goldCost);
        GameData.Instance.ChangeItemNum(2000, stoneCost);
        hdata.Level += 1;
        // Hiding both buttons blocks a second promotion or a manual close during the 0.1 s before
        // the timer closes the panel.
        transform.Find("B/info/Sprite4").gameObject.SetActive(false);
        transform.Find("B/info/Sprite2/Button").gameObject.SetActive(false);
        TimerManager.Instance.Schedule(0.1f, (timer) =>
        {
            // The timer disposes itself on its first tick, so the close and the level-up display
            // run once.
            TimerManager.Instance.Dispose(timer.onTimerTick);
            CloseUI();
            HeroInfoUI.Instance.HeroUpShow();
        });

        string effectstr = "ConfettiBlastRainbow_effectpkg";
        ResourceManager.Instance.CreateResource(effectstr, delegate (int o, object p)
        {
            GameObject effect = ResourceManager.Instance.GetResource(effectstr) as GameObject;
            GameObject bb = Object.Instantiate(effect);
            // Both copies hang under the panel's parent, 150 units left and right of centre and
            // scaled by 200. Each removes itself after 5 s.
            bb.transform.parent = transform.parent;
            bb.transform.localScale = new Vector3(200, 200, 200);
            bb.transform.localPosition = new Vector3(-150, 200, 0);
            Object.Destroy(bb, 5.0f);
            GameObject cc = Object.Instantiate(effect);
            cc.transform.parent = transform.parent;
            cc.transform.localScale = new Vector3(200, 200, 200);
            cc.transform.localPosition = new Vector3(150, 200, 0);
            Object.Destroy(cc, 5.0f);
        });

        AudioTools.PlaySound("ui_levelup1_soundpkg", 1, 1);
    }
}
