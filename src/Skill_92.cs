/*
 * Shoots up to five projectiles. Each one goes at a single enemy that GetSkillTarget picks again
 * at that moment, so the target can change between shots. Each landing deals HitBack damage with
 * 100 as the GetDamage value, and the cast ends at 2s.
 */
using System;
using UnityEngine;

public class Skill_92 : SkillBase
{
    public Skill_92(int id, BUnitbase _player) : base(id, _player)
    {
    }

    public override void OnPlay()
    {
        base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("jian_effectpkg");
    }

    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        // This fires one shot per 0.2s. At t = 0.45, (int)(0.45 * 5) = 2, so a second shot fires
        // if only one has gone. Shots stop once currentIndex reaches 5, around t = 1.0. At most
        // one shot fires per frame, so a slow frame delays the remaining shots instead of skipping
        // them.
        if (currentPlayTime > 0.1f && currentIndex < (int)(currentPlayTime * 5) && currentIndex < 5)
        {
            currentIndex++;


            TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_one);
            for (int i = 0; i < TargetList.Count; i++)
            {
                var target = TargetList[i];
                // An effect that has not loaded yet is left out; the blow still comes.
                if (Singleton<ResourceManager>.Instance.GetResource("jian_effectpkg") == null)
                {
                    HitBack(target);
                    continue;
                }
                var obj = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("jian_effectpkg")) as GameObject;
                obj.transform.parent = Singleton<Battlelogic>.Instance.transform;
                if (player.unitType == EUnitType.Hero)
                {
                    obj.transform.localScale = Vector3.one;
                }
                else
                {
                    // Non-hero casters mirror the projectile on x.
                    obj.transform.localScale = new Vector3(-1, 1, 1);
                }


                obj.GetComponent<ParabolaMono>().Shoot(player, target, HitBack);
            }

        }
        if (currentPlayTime >= 2f)
        {
            OnEnd();
        }
    }
    void HitBack(BUnitbase target)
    {
        var res = this.GetDamage(target, 100);
        target.DecHp(res, true, "gongjianhit_effectpkg");
    }
}
