/*
 * Plays a caster skill in timed steps with the "shifaduan" animation. OnPlay preloads two head
 * effects and, once the caster effect has loaded, attaches it to the caster's model for 1 s with
 * FollowTarget tracking the shoot point. Update adds frame time to currentPlayTime and gates each
 * step on currentIndex so it fires once. At 0.3 s and 0.5 s it puts an effect on each target's
 * head point, at 0.6 s it calls SkillEffect with 0 and 1, and from 1.3 s it calls OnEnd.
 * TargetList is used as SkillBase holds it, since this class never fills it.
 */
using UnityEngine;

public class Skill_bozang_50 : SkillBase
{
	public Skill_bozang_50(int id, BUnitbase _player) : base(id,_player)
	{
	}

	public override string GetAniName()
	{
		return "shifaduan";
	}

	public override void OnPlay()
	{
		base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("hy_siwang_effectpkg", null);
        Singleton<ResourceManager>.Instance.CreateResource("hy_shouji_effectpkg", null);
        Singleton<ResourceManager>.Instance.CreateResource("shifazi_effectpkg",(a, b) =>
        {
            var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("shifazi_effectpkg") as GameObject) as GameObject;
            tmpGameObject.transform.parent = player.ModelTrans;
            tmpGameObject.transform.localScale = Vector3.one;
            tmpGameObject.AddComponent<FollowTarget>().Target = player.GetPointShoot();
            Destroy(tmpGameObject, 1.0f);
        });
	}

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;
		if(currentPlayTime>0.3f && currentIndex == 0)
		{
            for(int i=0;i<TargetList.Count;i++)
            {
                // An effect that has not loaded yet is left out; the blow still comes.
                if(Singleton<ResourceManager>.Instance.GetResource("hy_siwang_effectpkg") == null)
                    break;
                var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("hy_siwang_effectpkg") as GameObject) as GameObject;
                tmpGameObject.transform.parent = TargetList[i].Point_tou_trans;
                tmpGameObject.transform.localScale = Vector3.one;
                // The effect sits 20 units below the head point, in the head point's local space,
                // and the 0.5 s effect uses the same offset.
                tmpGameObject.transform.localPosition = new Vector3(0,-20,0);
                Destroy(tmpGameObject, 1.0f);
            }
			// currentIndex advances even when no effect was shown, so the later steps are never
			// held up.
			currentIndex++;
		}

		if(currentPlayTime>0.5f && currentIndex == 1)
		{
            for (int i = 0; i < TargetList.Count; i++)
            {
                // An effect that has not loaded yet is left out; the blow still comes.
                if(Singleton<ResourceManager>.Instance.GetResource("hy_shouji_effectpkg") == null)
                    break;
                var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("hy_shouji_effectpkg") as GameObject) as GameObject;
                tmpGameObject.transform.parent = TargetList[i].Point_tou_trans;
                tmpGameObject.transform.localScale = Vector3.one;
                tmpGameObject.transform.localPosition = new Vector3(0, -20, 0);
                Destroy(tmpGameObject, 1.0f);
            }
			currentIndex++;
		}
			
		if(currentPlayTime>0.6f && currentIndex == 2)
		{
            SkillEffect(0);
            SkillEffect(1);
			currentIndex++;
		}
		if( currentPlayTime>=1.3f)
		{
			OnEnd();
		}
	}
}
