/*
 * Boss poison-ice attack. OnPlay starts skill_1 at 1.3x speed with idle queued after it. At 0.7s a
 * cast effect spawns at (-224, 139) under Battlelogic with a screen shake. At 1.0s every unit in
 * TargetList takes one hit with 180 as the GetDamage value, plus a roll for buff 113. At 2.1s the
 * skill ends, sets the AI to idle and puts the animation speed back to 1.
 */
using System;
using UnityEngine;



public class Skill_boss_bingdu_1105 : SkillBase
{

    GameObject shifaeffect;
    public Skill_boss_bingdu_1105(int id, BUnitbase _player) : base(id, _player)
    {
    }

    public override string GetAniName()
    {
        return "";
    }

    public override void OnPlay()
    {
        base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("boss_bingdu_effectpkg");
        if (player.spineAnimation != null)
        {
            player.spineAnimation.state.SetAnimation(0, "skill_1", false);
            player.spineAnimation.state.AddAnimation(0, "idle", true, 0f);
            player.spineAnimation.timeScale = 1.3f;
        }
    }
    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        // currentIndex moves 0, 1, 2, so each stage fires once even though Update runs every
        // frame.
        if (currentPlayTime > 0.7f && currentIndex == 0)
        {

            currentIndex = 1;
            // An effect that has not loaded yet is left out; the blow still comes.
            if (Singleton<ResourceManager>.Instance.GetResource("boss_bingdu_effectpkg") != null)
            {
                var castEffect = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("boss_bingdu_effectpkg")) as GameObject;
                castEffect.transform.parent = Singleton<Battlelogic>.Instance.transform;
                castEffect.transform.localScale = new Vector3(200, 200, 200);
                castEffect.transform.localPosition = new Vector3(-224, 139, 0);
                UnityEngine.Object.Destroy(castEffect, 1);
            }
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 20);
        }
        if (currentPlayTime > 1f && currentIndex == 1)
        {

            currentIndex = 2;
            for (int i = 0; i < TargetList.Count; i++)
            {
                var res1 = GetDamage(TargetList[i], 180);
                TargetList[i].DecHp(res1, true);
                if (BattleFuncion.GetRandomPCT() < 30)//30%
                {
                    TargetList[i].buffManager.AddBuff(113, player);
                }
            }
        }
        if (currentPlayTime >= 2.1f)
        {
            OnEnd();
            player.ChangeAI(EAIState.EAIState_idle);
            // Without this reset the boss would keep playing every later animation at 1.3x.
            player.spineAnimation.timeScale = 1;
        }
    }

}
