/*
 * Shows a hero's detail popup. Open stores the hero id on the shared Instance, plays a click sound
 * and asks PanelManager to create the panel. Awake reads that stored heroID, so it must be set
 * before the panel awakes. Awake looks up the hero config and fills the stat labels, title, team
 * skill, five skill slots and profession. It also loads the hero model asynchronously and sets its
 * weapon sprites once loaded.
 */
using UnityEngine;


public class HeroCardInfoUI : UILogicBase
{
    /// <summary>
    /// Created lazily on first access; heroID and the looked-up config live on this one object
    /// between Open and Awake.
    /// </summary>
    static HeroCardInfoUI _instance ; 
    public static HeroCardInfoUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HeroCardInfoUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 点击武将 照片弹出武将信息
    /// </summary>
    public void Open(int id)
    {
        AudioTools.PlaySound("ui_dianji_soundpkg", 1f, 1f);
        // Stored before CreatePanel so that Awake can read it when the panel is built.
        heroID = id;  
        PanelManager.Instance.CreatePanel(EUILogicType.HeroCardInfoUI); 
       

    }
    int heroID ;
    UILabel hpLabel;
    UILabel attackLabel;
    UILabel defenceLabel;
    bool bhave;
    HeroConfig heroconfig;
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        openEffect();  
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);
        // Kept in a field because initSkill and the model-load callback read it after this method
        // returns.
        heroconfig = DataManager.Instance.GetHeroData(heroID);
        
        UILabel hplabel = transform.Find("info/hero/att/1").gameObject.GetComponent<UILabel>();
        UILabel attlabel = transform.Find("info/hero/att/2").gameObject.GetComponent<UILabel>();
        UILabel deflabel = transform.Find("info/hero/att/3").gameObject.GetComponent<UILabel>();
        // Att_value entries 0, 1 and 2 go to child labels 1, 2 and 3, so the config needs at least
        // three values.
        hplabel.text = heroconfig.Att_value[0].ToString();
        attlabel.text = heroconfig.Att_value[1].ToString();
        deflabel.text = heroconfig.Att_value[2].ToString();

        UILabel title = transform.Find("info/title").gameObject.GetComponent<UILabel>();
        title.text = Language.GetLanguage(heroconfig.Name) ;


        
        SkillConfig teamskill = DataManager.Instance.GetSkillConfig(heroconfig.Team_skill);
        // An unresolved team skill id still fills the label, showing a placeholder with the raw
        // id.
        if (teamskill != null)
        {
            UILabel teamlabel = transform.Find("info/skill/teamskill/desc").gameObject.GetComponent<UILabel>();
            teamlabel.text = teamskill.Name  + ":" + teamskill.Describe;

        }
        else
        {
            UILabel teamlabel = transform.Find("info/skill/teamskill/desc").gameObject.GetComponent<UILabel>();
            teamlabel.text = "技能 空 id=" + heroconfig.Team_skill;

        
        }

        string modelname = heroconfig.Model;
        // The callback ignores its arguments and fetches the loaded asset again by modelname
        // before cloning it.
        ResourceManager.Instance.CreateResource(modelname, (para ,lid  )=> 
        {
            GameObject go = Object.Instantiate((UnityEngine.GameObject)ResourceManager.Instance.GetResource(modelname));
          


            // The clone is parented under the model node with unit scale and zero offset. It needs
            // UIPanel and Animator components, since both are used without checks.
            go.transform.parent = transform.Find("info/hero/model/heromodel");
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.name = "hero"; 
            go.GetComponent<UIPanel>().depth = 4200;
            go.GetComponent<Animator>().enabled = true;

            InitNotHaveHero(go.transform);
        });
        initSkill();
        // heroconfig.Type is used directly as an index into Language.profession.
        string professionname = Language.GetLanguage(Language.profession[heroconfig.Type]);
        transform.Find("info/hero/profession/info").gameObject.GetComponent<UILabel>().text = professionname;
    }
 

    void initSkill()
    {
        // Five slots, 0 to 4, so Skill_list needs at least five ids. Each id must resolve, because
        // skill is used without a null check.
        for(int i =0; i < 5;i++)
        {
            SkillConfig skill = DataManager.Instance.GetSkillConfig(heroconfig.Skill_list[i]);

            UISprite skillsprite = transform.Find("info/skill/skill/" + i+"/icon").gameObject.GetComponent<UISprite>();
            UILabel skillname = transform.Find("info/skill/skill/" + i + "/name").gameObject.GetComponent<UILabel>();
            UILabel skilltype = transform.Find("info/skill/skill/" + i + "/type").gameObject.GetComponent<UILabel>();


            skillname.text = skill.Name;
            // Only Cast_type 1 gets a green name and a CD suffix; every other value is shown as
            // passive in white.
            if(skill.Cast_type==1)//1主动，2被动
            {
                skillname.color = Color.green; 
                skilltype.text = "[" + Language.GetLanguage(Language.zhudong) + "]  CD:" + skill.Cd;
            }
            else
            {
                skillname.color = Color.white;
                skilltype.text = "[" + Language.GetLanguage(Language.beidong) + "]"; 
            }
            skillsprite.spriteName = skill.Icon;

            UILabel skilldesc = transform.Find("info/skill/skill/" + i + "/desc").gameObject.GetComponent<UILabel>();
            skilldesc.text = skill.Describe;


        }
    
    
    }
 
    void InitNotHaveHero(Transform tras)
    {
        string w1 = heroconfig.W1_str;
        string w2 = heroconfig.W2_str;
        // weapon1 is always assigned, even when W1_str is empty; only weapon2 is optional.
        tras.Find("weapon1/Sprite").gameObject.GetComponent<UISprite>().spriteName = w1;
        if (!string.IsNullOrEmpty(w2))
        {
            tras.Find("weapon2/Sprite").gameObject.GetComponent<UISprite>().spriteName = w2;
        }
        else
        {
            // Hidden only when the node exists; a model without weapon2 is left as is.
            if (tras.Find("weapon2/Sprite") != null)
            {
                tras.Find("weapon2/Sprite").gameObject.SetActive(false);
            }
        }

    }

    void openEffect()
    {
        TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
        ta.from = 0f;
        ta.to = 1f;
        // Resetting both tweens restarts the fade-in and the slide up from 200 units below on
        // every open. The slide starts 0.15 seconds later.
        ta.ResetToBeginning();
        ta.PlayForward();

        TweenPosition tp =transform.Find("B/info").gameObject.GetComponent<TweenPosition>() ; 
        tp.from = new Vector3(0, -200, 0);
       
        tp.to = Vector3.zero;
        tp.delay = 0.15f;
        tp.ResetToBeginning();
        tp.PlayForward();
    }

     
    /// <summary>
    /// The defaulted parameter lets this serve as the AddClick handler and also be called directly.
    /// </summary>
    void Close(GameObject obj = null)
    {
        CloseUI();
    }
}
