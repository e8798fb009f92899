/*
 * Boss attack. OnPlay plays skill_2 once. At 1.0s Update picks every enemy, spawns a hit effect on
 * each and shakes the screen. It then deals three hits with 70 as the GetDamage value to that same
 * list, at 1.4s, 1.6s and 1.8s. At 2.6s the skill ends, the AI goes idle and the animation speed
 * is set to 1.
 */
using System;
using UnityEngine;



public class Skill_boss_shuyao_1103 : SkillBase
{

    GameObject shifaeffect;
    public Skill_boss_shuyao_1103(int id, BUnitbase _player) : base(id, _player)
    {
    }

    public override string GetAniName()
    {
        return "";
    }

    public override void OnPlay()
    {
        base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("boss_shuyao_effectpkg");
        if (player.spineAnimation != null)
        {
            // No idle animation is queued after skill_2 here.
            player.spineAnimation.state.SetAnimation(0, "skill_2", false);
        }
    }
    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        if (currentPlayTime > 1f && currentIndex == 0)
        {

            currentIndex = 1;
            TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_all);
            for (int i = 0; i < TargetList.Count; i++)
            {
                // An effect that has not loaded yet is left out; the blow still comes.
                if (Singleton<ResourceManager>.Instance.GetResource("boss_shuyao_effectpkg") == null)
                    break;
                var hitEffect = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("boss_shuyao_effectpkg")) as GameObject;
                hitEffect.transform.parent = Singleton<Battlelogic>.Instance.transform;
                hitEffect.transform.localScale = new Vector3(300, 300, 0);

                hitEffect.transform.position = TargetList[i].ModelTrans.position;
                UnityEngine.Object.Destroy(hitEffect, 1.4f);
            }
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 20);

        }
        // Each step needs the previous currentIndex value, so the hits come in order, once each,
        // about 0.2s apart.
        if (currentPlayTime > 1.4f && currentIndex == 1)
        {

            currentIndex = 2;
            for (int i = 0; i < TargetList.Count; i++)
            {
                var res1 = GetDamage(TargetList[i], 70);
                TargetList[i].DecHp(res1, true);
            }
        }
        if (currentPlayTime > 1.6f && currentIndex == 2)
        {

            currentIndex = 3;
            for (int i = 0; i < TargetList.Count; i++)
            {
                var res1 = GetDamage(TargetList[i], 70);
                TargetList[i].DecHp(res1, true);
            }
        }
        if (currentPlayTime > 1.8f && currentIndex == 3)
        {

            currentIndex = 4;
            for (int i = 0; i < TargetList.Count; i++)
            {
                var res1 = GetDamage(TargetList[i], 70);
                TargetList[i].DecHp(res1, true);
            }
        }
        
        // The end comes 0.8s after the last hit, and the animation speed is set to 1 even though
        // OnPlay never changed it.
        if (currentPlayTime >= 2.6f)
        {
            OnEnd();
            player.ChangeAI(EAIState.EAIState_idle);
            player.spineAnimation.timeScale = 1;
        }
    }
}
