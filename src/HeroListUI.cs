/*
 * Shows a hero roster panel. Awake plays slide-in tweens, wires the close button and clones one
 * entry per hero id from a template. Each entry's name holds its hero id: itemClick parses it to
 * open the hero detail view, and UnLockHero uses it to find the entry and redraw it as owned.
 * Close fades the panel out and calls CloseUI 0.2 seconds later.
 */
using System;
using UnityEngine;

public class HeroListUI : UILogicBase
{
    private static HeroListUI _instance;
    public static HeroListUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HeroListUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.HeroListUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        openEffect();

        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);

        InitHeroList();
    }

    void InitHeroList()
    {
        // One entry per hero id, owned or locked. The template is active only while it is cloned.
        GameObject item = transform.Find("info/ScrollView/item").gameObject;
        item.SetActive(true);
        Transform grid = transform.Find("info/ScrollView/Grid");
        // Hero ids run from 1 to AllHeroNum inclusive, so with AllHeroNum of 3 the entries are 1,
        // 2 and 3.
        for (int i = 1; i <= GameData.AllHeroNum; i++)
        {
            GameObject go = GameObject.Instantiate(item);
            go.transform.parent = grid;
            initItem(go, Singleton<GameData>.Instance.BHaveHero(i), i);
        }
        item.SetActive(false);
        // The grid lays out the new children only once this flag is set.
        grid.gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    void initItem(GameObject go, bool bhave, int heroid)
    {
        go.transform.localScale = Vector3.one;
        // The hero id in the name is what itemClick and UnLockHero read back later.
        go.name = heroid.ToString();
        mono.AddClick(go, itemClick);
        HeroConfig heroconfig = Singleton<DataManager>.Instance.GetHeroData(heroid);
        UITexture texture = go.transform.Find("model/Texture").gameObject.GetComponent<UITexture>();
        mono.SetUITexture(texture, heroconfig.Icon);

        // A locked hero shows the lock icon, a grey-tinted frame and a black silhouette portrait.
        if (!bhave)
        {
            go.transform.Find("lock").gameObject.SetActive(true);
            go.transform.Find("level").gameObject.SetActive(false);
            go.GetComponent<UISprite>().color = new Color(200 / 255f, 200 / 255f, 200 / 255f);
            texture.color = Color.black;
        }
        else
        {
            go.transform.Find("lock").gameObject.SetActive(false);
            // The level label stays hidden in both branches.
            go.transform.Find("level").gameObject.SetActive(false);
            go.transform.Find("model").localPosition = new Vector3(-8, -108, 0);
            texture.color = Color.white;
        }
        go.transform.Find("name").gameObject.GetComponent<UILabel>().text = heroconfig.Name;
    }

    void itemClick(GameObject go)
    {
        // This parses the id that initItem wrote into the entry's name.
        int heroId = System.Convert.ToInt32(go.name);
        HeroInfoUI.Instance.Open(heroId);
    }

    void openEffect()
    {
        TweenPosition tween = transform.Find("info").gameObject.GetComponent<TweenPosition>();
        tween.from = new Vector3(0f, -500, 0f);
        tween.to = new Vector3(0f, 0, 0f);
        tween.ResetToBeginning();
        tween.PlayForward();

        TweenPosition tween1 = transform.Find("B/info").gameObject.GetComponent<TweenPosition>();
        tween1.from = new Vector3(0f, -200, 0f);
        tween1.to = new Vector3(0f, 0, 0f);
        // The lower block starts 0.15 s after the list begins sliding in.
        tween1.delay = 0.15f;
        tween1.ResetToBeginning();
        tween1.PlayForward();
    }

    void Close(GameObject obj)
    {
        TweenAlpha alpha = gameObject.GetComponent<TweenAlpha>();
        alpha.from = 1;
        alpha.to = 0;
        alpha.ResetToBeginning();
        alpha.Play();
        // The 0.2 s wait lets the fade play before the UI is closed.
        mono.BehaviourInvoke(() =>
        {
            CloseUI();
        }, 0.2f);
    }

    public void UnLockHero(int heroid)
    {
        // This returns without changes when the panel object is gone.
        if (gameObject == null)
        {
            return;
        }
        initItem(transform.Find("info/ScrollView/Grid/" + heroid.ToString()).gameObject, true, heroid);
    }
}
