/*
 * Boss ice attack run on a timeline. OnPlay starts the cast animation, a cast effect appears at
 * 0.6s, targets are chosen and marked with effects at 1.0s, two hits land at 1.2s and 1.4s, and
 * the boss returns to idle at 2.6s. currentIndex steps from 0 to 4 so each stage runs once and in
 * order. The target list captured at 1.0s is reused by both hit stages, so units that appear later
 * are not hit.
 */
using System;
using UnityEngine;



public class Skill_boss_bing_1104 : SkillBase
{
    
    GameObject shifaeffect;
    public Skill_boss_bing_1104(int id, BUnitbase _player) : base(id, _player)
    {
    }

    /// <summary>
    /// The name is empty; the animation is driven directly through spineAnimation in OnPlay.
    /// </summary>
    public override string GetAniName()
    {
        return "";
    }

    public override void OnPlay()
    {
        base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("boss_bing_2_effectpkg");
        Singleton<ResourceManager>.Instance.CreateResource("boss_bing_1_effectpkg");
        if (player.spineAnimation != null)
        {
            // skill_3 plays once and idle is queued to loop after it, both only when the unit has
            // a spine animation.
            player.spineAnimation.state.SetAnimation(0, "skill_3", false);
            player.spineAnimation.state.AddAnimation(0, "idle", true, 0f);
        }
    }
    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        if (currentPlayTime > 0.6f && currentIndex == 0)
        {

            currentIndex = 1;
            // An effect that has not loaded yet is left out; the blow still comes.
            if (Singleton<ResourceManager>.Instance.GetResource("boss_bing_1_effectpkg") != null)
            {
                var castEffect = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("boss_bing_1_effectpkg")) as GameObject;
                castEffect.transform.parent = Singleton<Battlelogic>.Instance.transform;
                castEffect.transform.localScale = new Vector3(150, 150, 0);
                // The cast effect sits at a fixed spot under Battlelogic, (-200, 143), not at the
                // caster.
                castEffect.transform.localPosition = new Vector3(-200, 143, 0);
                UnityEngine.Object.Destroy(castEffect, 1);
            }
        }
        if (currentPlayTime > 1f && currentIndex == 1)
        {

            currentIndex = 2;
            TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_all);
            for (int i = 0; i < TargetList.Count; i++)
            {
                // An effect that has not loaded yet is left out; the blow still comes.
                if (Singleton<ResourceManager>.Instance.GetResource("boss_bing_2_effectpkg") == null)
                    break;
                var hitEffect = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("boss_bing_2_effectpkg")) as GameObject;
                hitEffect.transform.parent = Singleton<Battlelogic>.Instance.transform;
                hitEffect.transform.localScale = new Vector3(300, 300, 0);

                // Each hit effect goes to the world position of its target's model.
                hitEffect.transform.position = TargetList[i].ModelTrans.position;
                UnityEngine.Object.Destroy(hitEffect, 1.4f);
            }
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 10);
        }
        if (currentPlayTime > 1.2f && currentIndex == 2)
        {

            currentIndex = 3;
            for (int i = 0; i < TargetList.Count; i++)
            {
                var res1 = GetDamage(TargetList[i], 100);
                TargetList[i].DecHp(res1, true);
                // Only the first hit can add buff 109; the second hit at 1.4s deals damage only.
                if (BattleFuncion.GetRandomPCT() < 20)//20%
                {
                    TargetList[i].buffManager.AddBuff(109, player);
                }
            }
        }
        if (currentPlayTime > 1.4f && currentIndex == 3)
        {

            currentIndex = 4;
            for (int i = 0; i < TargetList.Count; i++)
            {
                var res1 = GetDamage(TargetList[i], 100);
                TargetList[i].DecHp(res1, true);
            }
        }
        if (currentPlayTime >= 2.6f)
        {
            // After OnEnd, the boss's AI is forced back to idle.
            OnEnd();
            player.ChangeAI(EAIState.EAIState_idle);
        }

    }

}
