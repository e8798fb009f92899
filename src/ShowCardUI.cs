/*
 * Shows one item card, chosen by id in Open, with its name, quality sprites, texture and a quality
 * tag. Open stores cardID before creating the panel because Awake reads it. The shouji button
 * raises the HeroRefresh event and closes the panel.
 */
using UnityEngine;

public class ShowCardUI : UILogicBase {
    private static ShowCardUI _instance;
    public static ShowCardUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShowCardUI();
            }
            return _instance;
        }
    }

    private int cardID;

    /// <summary>
    /// 打开窗口方式
    /// </summary>
    public void Open(int id)
    {
        cardID = id;
        PanelManager.Instance.CreatePanel(EUILogicType.ShowCardUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("info/shouji/Button").gameObject, delegate (GameObject o) {
            Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroRefresh_event, 100000);
            CloseUI();
        });

        ItemConfig iconfig = Singleton<DataManager>.Instance.GetItemConfig(cardID);

        transform.Find("info/card/name").gameObject.GetComponent<UILabel>().text = iconfig.Name + ":";
        // Both sprite names come from Quality + 1, so Quality 2 gives "q3" and "qq3".
        transform.Find("info/card/quality").gameObject.GetComponent<UISprite>().spriteName = "q" + (iconfig.Quality + 1).ToString();
        transform.Find("info/card/quality/Sprite").gameObject.GetComponent<UISprite>().spriteName = "qq" + (iconfig.Quality + 1).ToString();
        UITexture tex = transform.Find("info/card").gameObject.GetComponent<UITexture>();
        mono.SetUITexture(tex, iconfig.Icon);

        string qstr = "";
        // Quality + 1 of 2, 3 or 4 picks putong, xiyou or chuangshuo; any other value leaves the
        // tag as "[]".
        if (iconfig.Quality + 1 == 2)
        {
            qstr = Language.GetLanguage(Language.putong);
        }
        else if (iconfig.Quality + 1 == 3)
        {
            qstr = Language.GetLanguage(Language.xiyou);
        }
        else if (iconfig.Quality + 1 == 4)
        {
            qstr = Language.GetLanguage(Language.chuangshuo);
        }

        // The color comes from SkillColor at Quality + 1, so that array needs an entry at that
        // index.
        transform.Find("info/card/q").gameObject.GetComponent<UILabel>().color = BattleConfig.SkillColor[iconfig.Quality + 1];
        transform.Find("info/card/q").gameObject.GetComponent<UILabel>().text = "[" + qstr + "]";

        // The shouji button group starts fully transparent, and the name sub-label starts empty.
        transform.Find("info/shouji").gameObject.GetComponent<UISprite>().alpha = 0;

        transform.Find("info/card/name/Label").gameObject.GetComponent<UILabel>().text = "";
    }
}
