/*
 * Fires a volley of six fireballs, each at one enemy. OnPlay preloads the ball and blast effects
 * and keeps the caster effect in shifaeffect, which Update destroys after 2.0 s. Update launches a
 * ball whenever the step count lags behind a count derived from the time. PlayBoll shows the ball,
 * then after 0.35 s deals the damage, shows the blast and shakes the screen. OnEnd is called from
 * 2.5 s.
 */
using UnityEngine;

public class Skill_huoqiushu_44 : SkillBase
{
	public Skill_huoqiushu_44(int id, BUnitbase _player) : base(id,_player)
	{
	}

	public override string GetAniName()
	{
		return "skill2";
	}

	/// <summary>
	/// Holds the caster effect from OnPlay's load callback until its removal after 2.0 s, and null
	/// means none is live.
	/// </summary>
	GameObject shifaeffect = null;
	public override void OnPlay()
	{
		
		base.OnPlay();
        // These preloads have no callback. PlayBoll leaves out either effect that has not loaded
        // by the time it is needed.
        Singleton<ResourceManager>.Instance.CreateResource("huofashi_ball_effectpkg",null);
        Singleton<ResourceManager>.Instance.CreateResource("huofashi_ball_boom_effectpkg",null);

        Singleton<ResourceManager>.Instance.CreateResource("huofashishifa_effectpkg", (a, b) =>
        {
            GameObject tmpGameObject = Singleton<ResourceManager>.Instance.GetResource("huofashishifa_effectpkg") as GameObject;
            shifaeffect = Instantiate(tmpGameObject) as GameObject;
            shifaeffect.transform.parent = player.ModelTrans;
            shifaeffect.transform.localScale = Vector3.one;
            shifaeffect.AddComponent<FollowTarget>().Target = player.GetPointShoot();
        });
	}

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;
		// (int)((t - 0.5) * 5) rises by one every 0.2 s, so balls go out at about 0.7, 0.9, 1.1,
		// 1.3, 1.5 and 1.7 s, and currentIndex < 6 caps them at six. For example, at t = 1.0 the
		// value is 2, so a second ball fires once currentIndex is 1.
		if(currentPlayTime>0.15f && currentIndex < (int)((currentPlayTime-0.5f)*5) && currentIndex<6)
		{
			currentIndex ++;
			// A single enemy is chosen afresh for each ball.
			TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player,ETargetType.ETarget_enemy_one);
            for(int i=0;i<TargetList.Count;i++)
            {
                PlayBoll(TargetList[i]);
            }
		}
		if(currentPlayTime>=2.5f)
		{
			OnEnd();
		}

		if(currentPlayTime > 2.0f && shifaeffect!=null)
		{
		
			Destroy(shifaeffect);
			shifaeffect = null;
		}
	}

	void PlayBoll(BUnitbase target)
	{
		// A target without a head point gets neither the ball nor the delayed hit.
		if(target.GetPointTou() == null)
			return;
        // An effect that has not loaded yet is left out; the blow still comes.
        if (Singleton<ResourceManager>.Instance.GetResource("huofashi_ball_effectpkg") != null)
        {
            var ball = Instantiate(Singleton<ResourceManager>.Instance.GetResource("huofashi_ball_effectpkg") as GameObject) as GameObject;
            ball.transform.parent = target.GetPointTou();
            ball.transform.localScale = Vector3.one;
            ball.transform.localPosition = new Vector3(0, -10, 0);
            // The ball lives 0.38 s, just past the 0.35 s timer that deals the damage.
            Destroy (ball, 0.38f);
        }

        Singleton<TimerManager>.Instance.Schedule(0.35f, timer =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            // The damage is worked out first, then dropped if the target's head point is gone by
            // the time the blast lands.
            var damage = GetDamage(target, 100);
            if (target.GetPointTou() == null)
                return;
            target.DecHp(damage, true, "");

            // An effect that has not loaded yet is left out; the blow still comes.
            if (Singleton<ResourceManager>.Instance.GetResource("huofashi_ball_boom_effectpkg") != null)
            {
                var boom = Instantiate(Singleton<ResourceManager>.Instance.GetResource("huofashi_ball_boom_effectpkg") as GameObject) as GameObject;
                boom.transform.parent = target.GetPointTou();
                boom.transform.localScale = Vector3.one;
                boom.transform.localPosition = new Vector3(0, -10, 0);
                Destroy(boom, 0.2f);
            }
            //播爆炸特效

            Singleton<Battlelogic>.Instance.ShakeEffect(0.15f,10);
        }, true);

	}
}
