/*
 * Plays a support skill on allies. OnPlay shows the caster effect once it loads and, after a
 * one-off 0.4 s timer, loads an effect and places it on every ally. Update calls SkillEffect with
 * 0 and 1 at 0.8 s and OnEnd from 1.2 s.
 */
using UnityEngine;

public class Skill_gezhe_80 : SkillBase
{
	public Skill_gezhe_80(int id, BUnitbase _player) : base(id,_player)
	{
	}

	public override string GetAniName()
	{
		return "skill2";
	}

	public override void OnPlay()
	{
		base.OnPlay();
		
        Singleton<ResourceManager>.Instance.CreateResource("huangshifa_effectpkg", (a, b) =>
        {
            var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("huangshifa_effectpkg") as GameObject) as GameObject;
            tmpGameObject.transform.parent = player.ModelTrans;
            tmpGameObject.transform.localScale = Vector3.one;
            tmpGameObject.AddComponent<FollowTarget>().Target = player.GetPointShoot();
            Destroy(tmpGameObject, 1.0f);
        });

        Singleton<TimerManager>.Instance.Schedule(0.4f, timer =>
        {
            // Disposing its own tick handler first makes the timer body run a single time.
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            Singleton<ResourceManager>.Instance.CreateResource("gezhe_effectpkg", (a, b) =>
            {
                // This replaces TargetList with all allies when the effect finishes loading. The
                // 0.8 s step reads TargetList as it stands then, so it sees the allies only once
                // this callback has run.
                TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_friend_all);
                for (int i = 0; i < TargetList.Count; i++)
                {
                    var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("gezhe_effectpkg") as GameObject) as GameObject;
                    tmpGameObject.transform.parent = TargetList[i].ModelTrans;
                    // The effect is scaled to 35 and raised 20 units on each ally's model.
                    tmpGameObject.transform.localScale = new Vector3(35, 35, 35);
                    tmpGameObject.transform.localPosition = new Vector3(0, 20, 0);
                    Destroy(tmpGameObject, 1.0f);
                }
            });
            
        }, true);

	}

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;
		if(currentPlayTime>=0.8f && currentIndex == 0)
		{
			currentIndex++;
            SkillEffect(0);
            SkillEffect(1);
		}

		if( currentPlayTime>=1.2f)
		{
			OnEnd();
		}
	}
}
