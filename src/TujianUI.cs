using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图鉴: three pages, heroes (info/1), monsters (info/2) and cards (info/3), picked by the tabs
/// tab/1 to tab/3. Entries are named by their id, which the clicks parse back.
/// </summary>
public class TujianUI : UILogicBase
{
    private static TujianUI _instance;
    public static TujianUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TujianUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.TujianUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("close").gameObject, (o) => { CloseUI(); });
        for (int i = 1; i <= 3; i++)
        {
            mono.AddClick(transform.Find("tab/" + i.ToString()).gameObject, TabClick);
        }
        InitHero();
        InitMonster();
        InitCard();
        TabClick(transform.Find("tab/1").gameObject);
    }

    private void TabClick(GameObject go)
    {
        int index = Convert.ToInt32(go.name);
        for (int i = 1; i <= 3; i++)
        {
            transform.Find("info/" + i.ToString()).gameObject.SetActive(i == index);
        }
    }

    /// <summary>
    /// A copy of the page's item template, in the page's grid.
    /// </summary>
    private GameObject NewItem(int page, int id)
    {
        GameObject item = transform.Find("info/" + page.ToString() + "/ScrollView/item").gameObject;
        GameObject go = GameObject.Instantiate(item);
        go.transform.parent = transform.Find("info/" + page.ToString() + "/ScrollView/Grid");
        go.transform.localScale = Vector3.one;
        go.name = id.ToString();
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Every hero, owned or not: the entry opens the hero's page, its tip button the description.
    /// </summary>
    private void InitHero()
    {
        List<HeroConfig> list = Singleton<DataManager>.Instance.GetHeroList();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = NewItem(1, list[i].Id);
            mono.SetUITexture(go.transform.Find("Texture").gameObject.GetComponent<UITexture>(), list[i].Icon);
            go.transform.Find("name").gameObject.GetComponent<UILabel>().text = list[i].Name;
            mono.AddClick(go, (o) => { HeroCardInfoUI.Instance.Open(Convert.ToInt32(o.name)); });
            mono.AddClick(go.transform.Find("tip").gameObject, (o) => { HeroTipUI.Instance.Open(Convert.ToInt32(o.transform.parent.name)); });
        }
        transform.Find("info/1/ScrollView/Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// The monsters the maps name: the front and back id ranges (both ends included, as the battle
    /// draws them), the elites and the boss. Elites and bosses are red, as MonsterTipUI shows them.
    /// MonsterTipUI itself needs an enemy of a running battle, so the entries open nothing.
    /// </summary>
    private void InitMonster()
    {
        List<int> ids = new List<int>();
        List<SceneConfig> scenes = Singleton<DataManager>.Instance.GetSceneConfigTable().Data;
        for (int i = 0; i < scenes.Count; i++)
        {
            AddRange(ids, scenes[i].Monster_pro_id);
            AddRange(ids, scenes[i].Monster_back_id);
            for (int j = 0; j < scenes[i].Monster_elite_id.Count; j++)
            {
                AddId(ids, scenes[i].Monster_elite_id[j]);
            }
            AddId(ids, scenes[i].Bossid);
        }
        for (int i = 0; i < ids.Count; i++)
        {
            MonsterConfig config = Singleton<DataManager>.Instance.GetMonsterConfig(ids[i]);
            if (config == null)
            {
                continue;
            }
            GameObject go = NewItem(2, ids[i]);
            UILabel name = go.transform.Find("name").gameObject.GetComponent<UILabel>();
            name.text = config.Name;
            name.color = config.Type > 1 ? Color.red : Color.white;
        }
        transform.Find("info/2/ScrollView/Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
    }

    private void AddRange(List<int> ids, List<int> range)
    {
        if (range.Count < 2)
        {
            return;
        }
        for (int id = range[0]; id <= range[1]; id++)
        {
            AddId(ids, id);
        }
    }

    private void AddId(List<int> ids, int id)
    {
        if (id > 0 && !ids.Contains(id))
        {
            ids.Add(id);
        }
    }

    /// <summary>
    /// The cards of the item table (boxes, keys and materials are left out); each opens its card
    /// view.
    /// </summary>
    private void InitCard()
    {
        List<ItemConfig> list = Singleton<DataManager>.Instance.GetItemTable().Data;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Type < (int)ECardType.Equip)
            {
                continue;
            }
            GameObject go = NewItem(3, list[i].Id);
            go.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = list[i].Icon;
            UITools.SetCardBg(go, list[i]);
            UITools.SetCardName(go.transform.Find("name").gameObject, list[i]);
            mono.AddClick(go, (o) => { ShowCardUI.Instance.Open(Convert.ToInt32(o.name)); });
        }
        transform.Find("info/3/ScrollView/Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
    }
}
