/*
 * Builds a picker listing every hero in GameData that is not already in the team, and returns the
 * clicked hero's id to the team screen. Awake clones a hidden template row per eligible hero,
 * names each clone after the hero id, and loads the hero model asynchronously into the row's model
 * slot. SelectHero parses that name back into the id, passes it to TeamUI.TeamSelectHeroBack and
 * closes the panel.
 */
using UnityEngine;
using System;


/// <summary>
/// 团队选英雄
/// </summary>

public class SelectHeroUI : UILogicBase
{
    private static SelectHeroUI _instance;
    public static SelectHeroUI Instance
    {
        get 
        {
            if (_instance == null)
            {
                _instance = new SelectHeroUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.SelectHeroUI);
        AudioTools.PlaySound("ui_dianji_soundpkg",1,1);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        // Clicking the background dismisses the picker without choosing a hero.
        mono.AddClick(transform.Find("bg").gameObject, delegate(GameObject o) { 
            CloseUI();
           
        });
        // The template is switched on while cloning so the clones start active, and it is hidden
        // again after the loop.
        GameObject item = transform.Find("info/ScrollView/item").gameObject;
        item.SetActive(true);
        Transform grid = transform.Find("info/ScrollView/Grid");

        bool hasNotInTeam = false;
        for (int i = 0; i < Singleton<GameData>.Instance.HeroDataList.Count; i++ )
        {
            HeroData hdata = Singleton<GameData>.Instance.HeroDataList[i];
            if (!Singleton<GameData>.Instance.BInTeam(hdata.ID))
            {
                GameObject go = GameObject.Instantiate(item);
                go.transform.parent = grid;
                go.transform.localScale = Vector3.one;
                // The hero id is stored in the object name; SelectHero converts it back with
                // Convert.ToInt32.
                go.name = hdata.ID.ToString();
                go.transform.Find("name").gameObject.GetComponent<UILabel>().text = hdata.GetName();
                mono.AddClick(go, SelectHero);
                hasNotInTeam = true;
                
                

                string model = hdata.heroConfig.Model;
                // The callback runs once the model resource is ready; go, hdata and model are
                // declared inside the loop body, so each callback sees its own row.
                Singleton<ResourceManager>.Instance.CreateResource(model, delegate(int para, object lid)
                {
                    GameObject p = (GameObject)Singleton<ResourceManager>.Instance.GetResource(model);
                    GameObject heroobj = GameObject.Instantiate(p);
                    heroobj.transform.parent = go.transform.Find("model");
                    heroobj.transform.localScale = Vector3.one;
                    heroobj.transform.localPosition = Vector3.zero;
                    heroobj.name = "hero";
                    // The UIPanel component copied with the model prefab is removed before the
                    // model is placed in the row.
                    GameObject.Destroy(heroobj.GetComponent<UIPanel>());
                    heroobj.GetComponent<Animator>().enabled = true;
                    hdata.InitHeroShow(heroobj.transform);

                }, null);

            }
        }

        // Asks the UIGrid to lay out the newly added rows.
        grid.gameObject.GetComponent<UIGrid>().repositionNow = true;
        item.SetActive(false);

        // The tip label is shown only when no hero was listed.
        transform.Find("info/tipLabel").gameObject.SetActive(!hasNotInTeam);
    }

    /// <summary>
    /// 选择一个英雄
    /// </summary>
    /// <param name="go"></param>
    private void SelectHero(GameObject go)
    {
        int heroid = Convert.ToInt32(go.name);
        TeamUI.Instance.TeamSelectHeroBack(heroid);
        CloseUI();
        AudioTools.PlaySound("ui_dianji_soundpkg", 1, 1);
    }

}
