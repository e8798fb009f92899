/*
 * Shows a tip panel for one hero. Open records the hero id and builds the panel. Awake then reads
 * that hero's config and fills in the title, icon and description. Clicking the background closes
 * the panel.
 */
using UnityEngine;

public class HeroTipUI : UILogicBase
{
    private static HeroTipUI _instance;
    public static HeroTipUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HeroTipUI();
            }
            return _instance;
        }
    }

    int heroid;

    public void Open(int id)
    {
        heroid = id;
        PanelManager.Instance.CreatePanel(EUILogicType.HeroTipUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        HeroConfig config = DataManager.Instance.GetHeroData(heroid);

        transform.Find("title").gameObject.GetComponent<UILabel>().text = config.Name;
        mono.AddClick(transform.Find("bg").gameObject, (obj) =>
        {
            CloseUI();
        });
        mono.SetUITexture(transform.Find("model/Texture").gameObject.GetComponent<UITexture>(), config.Icon);
        transform.Find("desc").gameObject.GetComponent<UILabel>().text = config.Desc;
        // Resetting the typewriter after giving it the full description restarts the reveal from
        // the first character each time the panel opens.
        TypewriterEffect te = transform.Find("desc").gameObject.GetComponent<TypewriterEffect>();
        te.SetFullText(config.Desc);
        te.ResetToBeginning();
    }
}
