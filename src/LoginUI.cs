/*
 * Runs the login screen; opening it also opens the pop-word panel. Awake wires the menu buttons to
 * the panels they open, loads or initialises the saved game data once, shows the diamond count and
 * keeps it current through the gold-change event. It also shows a random hero icon and starts the
 * login music. Destroy removes the event subscription that Awake adds.
 */
using UnityEngine;

public class LoginUI : UILogicBase
{
    static private LoginUI _instance;
    private int clickindex;
    private float clicktime;
    static public LoginUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoginUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PopWordUI.Instance.Open();
        PanelManager.Instance.CreatePanel(EUILogicType.LoginUI);
    }
    override public void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        transform.Find("Grid").gameObject.SetActive(true);


        mono.AddClick(transform.Find("Grid/new").gameObject, NewGame);

        mono.AddClick(transform.Find("Grid/hero").gameObject, OpenHero);
        mono.AddClick(transform.Find("Grid/card").gameObject, OpenCard);
        mono.AddClick(transform.Find("Grid/chengjiu").gameObject, OpenChengjiu);
        mono.AddClick(transform.Find("TR/btn/Button").gameObject, OpenSetting);

        bool haveFile = FileUtils.FileExists(FilePath.GetDataFilePath(Singleton<GameData>.Instance.FileName));
        // bfirstopen lives on the shared instance, so only the first Awake loads the save file, or
        // calls Init when no file exists; later opens keep the data already in memory.
        if (bfirstopen)
        {
            if (haveFile)
            {
                Singleton<GameData>.Instance.Load();
            }
            else
            {
                Singleton<GameData>.Instance.Init();
            }
            bfirstopen = false;
        }

        Singleton<GameEventMgr>.Instance.RegisterEvent(BattleConfig.GoldChange_event, updateDiamond);
        // Called once directly so the label shows the current count before any gold-change event
        // arrives.
        updateDiamond(null);

        int id = BattleFuncion.GetRandom(1, 17);
        // Ids 15 and 12 get one reroll only; the second draw is used as is, even if it is 15 or 12
        // again.
        if (id == 15 || id == 12)
        {
            id = BattleFuncion.GetRandom(1, 17);
        }
        HeroConfig hero = Singleton<DataManager>.Instance.GetHeroData(id);
        mono.SetUITexture(transform.Find("Grid/hero/Texture").gameObject.GetComponent<UITexture>(), hero.Icon);
        // heroColor is indexed by the same id, so it needs an entry for every id the draw can
        // return.
        transform.Find("Grid/hero/light").gameObject.GetComponent<UISprite>().color = BattleConfig.HexToColor(BattleConfig.heroColor[id]);

        AudioTools.PlayMusic("bgm_login_soundpkg", 0.3f);

        transform.Find("mask").gameObject.SetActive(true);

    }
    void updateDiamond(object o)
    {
        // Returns without touching the label while no panel is bound.
        if (mono == null)
        {
            return;
        }
        transform.Find("TR/Panel/Button/Label").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.GetDiamond().ToString();
    }




    void OpenSetting(GameObject go)
    {
        GameSetUI.Instance.Open();
    }
    void OpenCard(GameObject go)
    {
        CardUI.Instance.Open();
    }
    void OpenChengjiu(GameObject go)
    {
        ChengJiuUI.Instance.Open();
    }
    void NewGame(GameObject obj)
    {
        LoadGameUI.Instance.Open();
    }
    void OpenHero(GameObject obj)
    {
        HeroListUI.Instance.Open();
    }
    void startGame()
    {
    }
    override public void Destroy()
    {
        base.Destroy();
        Singleton<GameEventMgr>.Instance.UnRegisterEvent(BattleConfig.GoldChange_event, updateDiamond);
    }
    bool bfirstopen = true;
}
