using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Game")]
public class BattleTests
{
    private readonly ITestOutputHelper output;

    public BattleTests(ITestOutputHelper output)
    {
        this.output = output;
    }

    string Panels()
    {
        string s = "";
        GameObject root = GameObject.Find("UIRoot");
        if (root == null) return "(none)";
        for (int k = 0; k < root.transform.childCount; k++) if (root.transform.GetChild(k).gameObject.activeSelf) s += " " + root.transform.GetChild(k).name;
        return s;
    }

    [Fact]
    public void Probe()
    {
        GameFixture.Start();
        GameFixture.NewGame();
        GameData data = Singleton<GameData>.Instance;
        data.AddHero(2);
        data.TeamIdList[0] = 2;
        data.AddItem(87);
        CardData card = data.CardList[data.CardList.Count - 1];
        card.bEquip = true;
        data.GetHeroData(1).EquipCardUID[3] = card.UID;
        PanelManager.Instance.CloseAllPanel();
        Program.RunFrames(0.1f);
        Singleton<ResourceManager>.Instance.CreateResource(GlobalVariable.HudTextName);
        Singleton<ResourceManager>.Instance.CreateResource("unitbase_modelpkg");
        typeof(PlayUI).GetField("currentStage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(PlayUI.Instance, 1);
        typeof(PlayUI).GetMethod("GotoBattle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(PlayUI.Instance, new object[] { null });
        var sw = System.Diagnostics.Stopwatch.StartNew();
        Program.RunFrames(1.5f);
        foreach (var h in Singleton<Battlelogic>.Instance.HeroList) { output.WriteLine(h.ID + " buffs " + h.buffManager.BHaveBuffType(EBuffType.BuffType_jiubing) + " eq " + string.Join(",", (h as BHero).heroData.EquipCardUID)); }
        output.WriteLine("card " + card.ID + " uid " + card.UID + " cfg " + card.Config.Buffid + " " + Singleton<DataManager>.Instance.GetBuffData(108)?.Buff_type);
        for (int i = 0; i < 400; i++)
        {
            Program.RunFrames(1f);
            var b = Singleton<Battlelogic>.Instance;
            string s = i + " " + b.battleState + " stage " + b.currentStage + " round " + b.RoundNum + " gold " + b.GetGoldNum() + " bone " + b.GetGutouNum() + " jiubing " + b.jiubingList.Count + " heroes ";
            foreach (var h in b.HeroList) s += h.HP + " ";
            s += " enemies ";
            foreach (var h in b.EnemyList) s += h.HP + " ";
            s += " panels:" + Panels();
            if (i % 20 == 0) output.WriteLine(s + " objs " + UnityEngine.Object.FindObjectsOfType<Transform>().Length + " ms " + sw.ElapsedMilliseconds);
            if (Screen.Shown("SelectSkillUI/info/Grid/0/Button")) Program.Execute("tap SelectSkillUI/info/Grid/0/Button");
            if (Screen.Shown("ShopUI/B/info/Sprite2/Button")) Program.Execute("tap ShopUI/B/info/Sprite2/Button");
            if (Screen.Shown("BattleResultUI")) break;
        }
        output.WriteLine("ms " + sw.ElapsedMilliseconds + " gold " + data.GetGold() + " bone " + data.GetBone() + " dia " + data.GetDiamond() + " stage " + data.StageID + " " + data.StageProgressNum + " boxes " + data.GetItemNum(1000) + data.GetItemNum(1001) + data.GetItemNum(1002));
    }
}
