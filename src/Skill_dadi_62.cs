/*
 * Plays a ground skill. OnPlay shows the caster effect once it loads and schedules a one-off timer
 * at 0.4 s that loads a large area effect and shakes the screen. Update then calls SkillEffect
 * with 0 and 1 at 1.0 s, with a stronger shake, and calls OnEnd from 1.5 s on.
 */
using UnityEngine;

public class Skill_dadi_62 : SkillBase
{
	public Skill_dadi_62(int id, BUnitbase _player) : base(id,_player)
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
            // The callback disposes its own tick handler before anything else, so that its body
            // runs a single time.
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            Singleton<ResourceManager>.Instance.CreateResource("dadi_effectpkg", (a, b) =>
            {
                var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("dadi_effectpkg") as GameObject) as GameObject;
                tmpGameObject.transform.parent = Singleton<Battlelogic>.Instance.transform;
                tmpGameObject.transform.localScale = new Vector3(350, 350, 300);
                // The area effect is mirrored by side: a Hero caster places it at x = 207, any
                // other caster at x = -207, both at y = 197.
                if (player.unitType == EUnitType.Hero)
                    tmpGameObject.transform.localPosition = new Vector3(207, 197, 0);
                else
                    tmpGameObject.transform.localPosition = new Vector3(-207, 197, 0);
                Destroy(tmpGameObject, 1.0f);
                Singleton<Battlelogic>.Instance.ShakeEffect(0.3f,20);
            });
        }, true);
	}

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;
		if(currentPlayTime>=1.0f && currentIndex == 0)
		{
			currentIndex++;
            SkillEffect(0);
            SkillEffect(1);
            // This shake is separate from the one in the timer callback, which fires whenever the
            // area effect finishes loading.
            Singleton<Battlelogic>.Instance.ShakeEffect(0.4f,40);
		}
		if( currentPlayTime>=1.5f)
		{
			OnEnd();
		}
	}
}
