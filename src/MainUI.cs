/*
 * Runs the main screen, which has five bottom tabs, each backed by its own panel logic in
 * tabLogic. Awake loads shared resources, fills the currency labels and keeps them current through
 * the gold-change event, opens the tutorial when needed, and picks the starting tab from state the
 * battle logic left behind. Click is the single path for switching tabs: it lays out the tab bar
 * again through initshow, then shows the chosen panel and hides the other four. ShowGuild and
 * Click together control the guide markers on tabs 1 and 2.
 */
using UnityEngine;

public class MainUI : UILogicBase
{
    static private MainUI _instance;
    static public MainUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MainUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.MainUI);
    }
    override public void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        Singleton<ResourceManager>.Instance.CreateResource(GlobalVariable.HudTextName);
        Singleton<ResourceManager>.Instance.CreateResource("unitbase_modelpkg");

        // Resets the time scale to 1 so game time runs at normal speed on this screen.
        Time.timeScale = 1;
        // Slot i-1 holds the panel for tab i, matching the button names 1 to 5 that Click parses.
        tabLogic[0] = BuyUI.Instance;
        tabLogic[1] = TeamUI.Instance;
        tabLogic[2] = PlayUI.Instance;
        tabLogic[3] = PackageUI.Instance;
        tabLogic[4] = ActivityUI.Instance;


        Singleton<GameEventMgr>.Instance.RegisterEvent(BattleConfig.GoldChange_event, UpdateMoney);
        goldLabel = transform.Find("TR/Panel/Button1/Label").gameObject.GetComponent<UILabel>();
        diamondLabel = transform.Find("TR/Panel/Button/Label").gameObject.GetComponent<UILabel>();
        boneLabel = transform.Find("TR/Panel/Button2/Label").gameObject.GetComponent<UILabel>();

        goldLabel.text = Function.GetNumShowStr(Singleton<GameData>.Instance.GetGold());
        diamondLabel.text = Function.GetNumShowStr(Singleton<GameData>.Instance.GetDiamond());
        boneLabel.text = Function.GetNumShowStr(Singleton<GameData>.Instance.GetBone());


        // Zero matches no tab, so the first Click below is never skipped by its same-tab check.
        currenttab = 0;
        
        for (int i = 1; i <= 5; i++)
        {
            mono.AddClick(transform.Find("B/Grid/" + i.ToString() + "/Button").gameObject, Click);
        }
		if (Singleton<GameData>.Instance.TeachIndex < 200 )
        {
            
                TeachUI.Instance.Open();
        }
        AudioTools.PlayMusic("main_soundpkg", 1);
        // Each branch clears the battle state it reads before switching, so a later Awake does not
        // reopen the same list. The first non-null check wins, and with none set the screen lands
        // on tab 3 with PlayUI.
        if (Singleton<Battlelogic>.Instance.KongjianBossData != null)
        {
            Singleton<Battlelogic>.Instance.KongjianBossData = null;
            Click(transform.Find("B/Grid/" + 5.ToString() + "/Button").gameObject) ;
            BossListUI.Instance.Open();
        }
        else if (Singleton<Battlelogic>.Instance.ShilaimuData != null)
        {
            Singleton<Battlelogic>.Instance.ShilaimuData = null;
            Click(transform.Find("B/Grid/" + 5.ToString() + "/Button").gameObject);
            ShilaimuListUI.Instance.Open();
        }
		else if (Singleton<Battlelogic>.Instance.mapID == 400)
        {
            Singleton<Battlelogic>.Instance.mapID = 1;
            Click(transform.Find("B/Grid/" + 5.ToString() + "/Button").gameObject);
            ShiLianUI.Instance.Open();
        }
        else
        {
            Click(transform.Find("B/Grid/" + 3.ToString() + "/Button").gameObject);
            PlayUI.Instance.Open();
        }
        // Both markers are hidden first, then ShowGuild turns on at most one: tab 1's when fewer
        // than two heroes are owned, otherwise tab 2's when fewer than two are in the team.
        transform.Find("B/Grid/1/guild").gameObject.SetActive(false);
        transform.Find("B/Grid/2/guild").gameObject.SetActive(false);
        ShowGuild();
    }
    public void ShowGuild()
    {
        // Returns when no panel is bound, so a call while the screen is closed does nothing.
        if (mono == null)
        {
            return;
        }
        if (Singleton<GameData>.Instance.HeroDataList.Count < 2)
        {
            transform.Find("B/Grid/1/guild").gameObject.SetActive(true);
            return;
        }
        if (Singleton<GameData>.Instance.GetTeamHeroNum() < 2)
        {
            transform.Find("B/Grid/2/guild").gameObject.SetActive(true);
            return;
        }
    }
    private void UpdateMoney(object data)
    {
        if (mono == null)
        {
            return;
        }
        goldLabel.text = Function.GetNumShowStr(Singleton<GameData>.Instance.GetGold());
        diamondLabel.text = Function.GetNumShowStr(Singleton<GameData>.Instance.GetDiamond());
        boneLabel.text = Function.GetNumShowStr(Singleton<GameData>.Instance.GetBone());
    }
    private UILogicBase[] tabLogic = new UILogicBase[5];
    public void Click(GameObject go)
    {
        // The button's parent must be named with the tab number; a name such as "3" gives tab 3,
        // and a non-numeric name makes Convert.ToInt32 throw a FormatException.
        int i = System.Convert.ToInt32(go.transform.parent.name);
        if (currenttab == i)
        {
            return;
        }
        initshow(i);

        for (int j = 0; j < 5; j++)
        {
            if ((i - 1) == j)
            {
                tabLogic[j].Show();
            }
            else
            {
                tabLogic[j].Hide();
            }
        }
        // Clicking a tab hides its own guide marker; the marker stays off until ShowGuild turns it
        // on again.
        if (i == 1)
        {
            transform.Find("B/Grid/1/guild").gameObject.SetActive(false);
        }
        else if (i == 2)
        {
            transform.Find("B/Grid/2/guild").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Lays the five tabs out left to right, widening the selected one by curdis. Example with tab
    /// 3 selected: curwidth starts at -375 - 69 = -444, and tabs 1 and 2 land at -306 and -168. Tab
    /// 3 gets 138 + 30 added, so it sits at 0 with width 198, then 30 more is added. Tabs 4 and 5
    /// land at 168 and 306.
    /// </summary>
    private void initshow(int tab)
    {

        currenttab = tab;
        int nodewidth = 138;
        int curwidth = -375 - nodewidth / 2;
        int curdis = 60;
        for (int i = 1; i <= 5; i++)
        {
            // The selected tab also shows its label, raises its icon to y 72 and uses taller,
            // different sprites; unselected tabs hide the label and keep the icon at y 42.
            if (currenttab == i)
            {
                curwidth += nodewidth + curdis/2;
                transform.Find("B/Grid/" + i.ToString()).localPosition = new Vector3(curwidth, 0, 0);
                UISprite sp = transform.Find("B/Grid/" + i + "/Button").gameObject.GetComponent<UISprite>();
                sp.width = nodewidth + curdis;
                transform.Find("B/Grid/" + i).gameObject.GetComponent<UISprite>().width = nodewidth + curdis;
                transform.Find("B/Grid/" + i + "/Label").gameObject.SetActive(true);
                curwidth += curdis / 2;
                
                transform.Find("B/Grid/" + i + "/Sprite").localPosition = new Vector3(0, 72, 0);
                sp.height = 90;
                sp.spriteName = "c10";
                transform.Find("B/Grid/" + i).gameObject.GetComponent<UISprite>().spriteName = "c24";
            }
            else
            {
                curwidth += nodewidth;
                transform.Find("B/Grid/" + i.ToString()).localPosition = new Vector3(curwidth, 0, 0);
                UISprite sp =transform.Find("B/Grid/" + i + "/Button").gameObject.GetComponent<UISprite>();
                sp.width = nodewidth;
                transform.Find("B/Grid/" + i).gameObject.GetComponent<UISprite>().width = nodewidth;
                transform.Find("B/Grid/" + i + "/Label").gameObject.SetActive(false);
                transform.Find("B/Grid/" + i + "/Sprite").localPosition = new Vector3(0, 42, 0);
                sp.height = 80;
                sp.spriteName = "c1";
                transform.Find("B/Grid/" + i).gameObject.GetComponent<UISprite>().spriteName = "c15";
            }
        }
    }
    public void Hide()
    {
        // Does nothing when no panel object is bound.
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
    public void Show()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(true);
        }
    }
    override public void Destroy()
    {
        base.Destroy();
        Singleton<GameEventMgr>.Instance.UnRegisterEvent(BattleConfig.GoldChange_event, UpdateMoney);
    }

    UILabel goldLabel;
    UILabel diamondLabel;
    UILabel boneLabel;

    int currenttab;

    /// <summary>
    /// Saves the game data only while the main screen panel is bound.
    /// </summary>
    public void Onpause()
    {
        if (mono == null)
        {
            return;
        }
        Singleton<GameData>.Instance.Save();
    }

    /// <summary>
    /// Besides its own panel, closes BuyUI, PlayUI and PackageUI.
    /// </summary>
    override public void CloseUI()
    {
        base.CloseUI();
        BuyUI.Instance.CloseUI();
        PlayUI.Instance.CloseUI();
        PackageUI.Instance.CloseUI();
    }

}
