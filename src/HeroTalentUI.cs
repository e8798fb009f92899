/*
 * Runs a talent panel for one hero. Open stores the hero id and fetches that hero's data from
 * TeamData before PanelManager builds the panel, so both are set by the time Awake runs. Awake
 * plays an entrance fade and slide, and Close plays the reverse fade and then removes the panel.
 */
using UnityEngine;

public class HeroTalentUI : UILogicBase
{
    private static HeroTalentUI _instance;
    public static HeroTalentUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HeroTalentUI();
            }
            return _instance;
        }
    }

    private int heroID;
    private HeroData herodata;

    public void Open(int id)
    {
        heroID = id;
        herodata = TeamData.Instance.GetHeroDataByID(heroID);
        PanelManager.Instance.CreatePanel(EUILogicType.HeroTalentUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        openEffect();
    }

    private void openEffect()
    {
        TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
        tweenAlpha.from = 0;
        tweenAlpha.to = 1;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();

        TweenPosition infotp = transform.Find("B/info").gameObject.GetComponent<TweenPosition>();
        infotp.from = new Vector3(0, -200, 0);
        infotp.to = new Vector3(0, 0, 0);
        // The 0.15 s delay lets the fade-in start before the info block rises from 200 units below
        // its resting spot.
        infotp.delay = 0.15f;
        infotp.ResetToBeginning();
        infotp.PlayForward();
    }

    void Close(GameObject obj)
    {
        TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
        tweenAlpha.from = 1;
        tweenAlpha.to = 0;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();

        // The 0.2 s wait gives the fade-out time to show before CloseUI removes the panel.
        mono.BehaviourInvoke(delegate ()
        {
            CloseUI();
        }, 0.2f);
    }

    public override void Destroy()
    {
        base.Destroy();
    }
}
