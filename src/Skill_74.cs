/*
 * Plays a two-stage skill. OnPlay spawns the caster effect once its package loads, and Update
 * calls SkillEffect for stage 0 after 0.6s and stage 1 after 0.9s, then ends at 1.5s. An instance
 * built for id 68 also shows a heal effect placed under Battlelogic.
 */
using System;
using UnityEngine;

public class Skill_74 : SkillBase
{
    public Skill_74(int id, BUnitbase _player) : base(id, _player)
    {
    }

    public override string GetAniName()
    {
        return "skill4";
    }

    public override void OnPlay()
    {
        base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("mushishishifa_effectpkg", delegate (int po, object pa)
        {
            var obj = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("mushishishifa_effectpkg")) as GameObject;
            // The effect is parented to the caster model, follows its shoot point, and is removed
            // after 1 second.
            obj.transform.parent = player.ModelTrans;
            obj.transform.localScale = Vector3.one;
            obj.AddComponent<FollowTarget>().Target = player.GetPointShoot();
            UnityEngine.Object.Destroy(obj, 1f);
        });
        if(SkillID == 68)
        {
            Singleton<ResourceManager>.Instance.CreateResource("HealAll_effectpkg", delegate (int po, object pa)
            {
                var obj = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("HealAll_effectpkg")) as GameObject;
                obj.transform.parent = Singleton<Battlelogic>.Instance.transform;
                obj.transform.localScale = Vector3.one;
                if(player.unitType == EUnitType.Hero)
                {
                    // Hero casters show the effect at x = -200 and other casters at x = 200, both
                    // at y = 180 under Battlelogic.
                    obj.transform.localPosition = new Vector3(-200, 180, 0);
                }
                else
                {
                    obj.transform.localPosition = new Vector3(200, 180, 0);
                }
                
                UnityEngine.Object.Destroy(obj, 1f);
            });
        }
        
    }
    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        // currentIndex lets each stage fire only once. Both checks run in the same frame, so a
        // frame that jumps past 0.9s fires stage 0 and then stage 1 together.
        if (currentPlayTime > 0.6f && currentIndex == 0)
        {
            SkillEffect(currentIndex);
            currentIndex = 1;
        }
        if(currentPlayTime > 0.9f && currentIndex == 1)
        {
            SkillEffect(currentIndex);
            currentIndex = 2;
        }
        if (currentPlayTime >= 1.5f)
        {
            OnEnd();
        }
        
    }

    
}
