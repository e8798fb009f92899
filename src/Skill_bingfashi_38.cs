/*
 * Ice cast: OnPlay shows the caster effect once it loads and schedules three ice pillars 0.4s in.
 * Update applies SkillEffect stages 0 and 1 together at 0.6s and ends the cast at 1.5s. The
 * visuals are driven by ResourceManager load callbacks and a TimerManager timer, while this
 * class's own effect comes only through the SkillEffect calls.
 */
using System;
using UnityEngine;

public class Skill_bingfashi_38 : SkillBase
{
    public Skill_bingfashi_38(int id, BUnitbase _player) : base(id, _player)
    {
    }

    public override string GetAniName()
    {
        return "skill2";
    }

    public override void OnPlay()
    {
        base.OnPlay();



        Singleton<ResourceManager>.Instance.CreateResource("shuifashishifa_effectpkg", delegate (int po, object pa)
        {
            var shibingfabasefx = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("shuifashishifa_effectpkg")) as GameObject;
            shibingfabasefx.transform.parent = player.ModelTrans;
            shibingfabasefx.transform.localScale = Vector3.one;
            shibingfabasefx.AddComponent<FollowTarget>().Target = player.GetPointShoot();
            UnityEngine.Object.Destroy(shibingfabasefx, 1f);
        });
        Singleton<TimerManager>.Instance.Schedule(0.4f, delegate (Timer timer)
        {
            // The timer callback disposes its own tick handler first, then loads the pillar
            // package.
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            Singleton<ResourceManager>.Instance.CreateResource("w_qiangbingshu_effectpkg", delegate (int po, object pa)
            {
                for (int i = 0; i < 3; i++)
                {
                    var bingshu = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("w_qiangbingshu_effectpkg")) as GameObject;
                    bingshu.transform.parent = Singleton<Battlelogic>.Instance.transform;
                    bingshu.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    if (player.unitType == EUnitType.Hero)
                    {
                        // The three pillars stack at y = 50, 200 and 350, scaled to 0.8. Heroes
                        // place them at x = 207 and other casters at x = -207, and each is
                        // destroyed after 2s.
                        bingshu.transform.localPosition = new Vector3(207, 50 + (i * 150), 0);
                    }
                    else
                    {
                        bingshu.transform.localPosition = new Vector3(-207, 50 + (i * 150), 0);
                    }

                    UnityEngine.Object.Destroy(bingshu, 2f);
                }

            });
        }, true);
        
    }

    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        // Both stages fire in the same frame, once, guarded by currentIndex.
        if (currentPlayTime >= 0.6f && currentIndex == 0)
        {
            currentIndex++;
            
            SkillEffect(0);
            SkillEffect(1);

        }
        if (currentPlayTime >= 1.5f)
        {
            OnEnd();
        }
    }

}
