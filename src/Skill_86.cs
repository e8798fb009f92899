/*
 * At 0.2s into the cast, fires one arcing projectile from the caster at every enemy returned by
 * GetSkillTarget. Each projectile deals its hit through HitBack when it lands, and the cast ends
 * at 1.4s.
 */
using System;
using UnityEngine;

public class Skill_86 : SkillBase
{
    public Skill_86(int id, BUnitbase _player) : base(id, _player)
    {
    }
    
    public override void OnPlay()
    {
        base.OnPlay();
        // This only starts loading the projectile package; Update checks whether it is ready at
        // the moment it fires.
        Singleton<ResourceManager>.Instance.CreateResource("jian_effectpkg");
    }

    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        if (currentPlayTime > 0.2f && currentIndex == 0)
        {
            currentIndex = 1;
            
            TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_all);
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
                if(player.unitType == EUnitType.Hero)
                {
                    obj.transform.localScale = Vector3.one;
                }
                else
                {
                    // Non-hero casters mirror the projectile on x so it flies the other way.
                    obj.transform.localScale = new Vector3(-1, 1, 1);
                }
                

                obj.GetComponent<ParabolaMono>().Shoot(player, target, HitBack);
            }

        }
        if (currentPlayTime >= 1.4f)
        {
            OnEnd();
        }
    }
    void HitBack(BUnitbase target)
    {
        // Damage uses 200 as the GetDamage value and plays the gongjianhit hit effect on the
        // target.
        var res = this.GetDamage(target, 200);
        target.DecHp(res, true, "gongjianhit_effectpkg");
    }
}
