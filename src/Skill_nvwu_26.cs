/*
 * Plays a caster skill with the "shifaduan" animation. OnPlay preloads the target effect and shows
 * the caster effect for 1 s once it loads, following the shoot point. Update places the effect at
 * each target's head point at 0.3 s, calls SkillEffect with 0 and 1 at 0.4 s, and calls OnEnd from
 * 1.3 s. TargetList is used as SkillBase holds it.
 */
using UnityEngine;

public class Skill_nvwu_26 : SkillBase
{
	public Skill_nvwu_26(int id, BUnitbase _player) : base(id,_player)
	{
	}

	public override string GetAniName()
	{
		return "shifaduan";
	}

	public override void OnPlay()
	{
		base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("w_hongxi_effectpkg",null);
        Singleton<ResourceManager>.Instance.CreateResource("shifazi_effectpkg", (a, b) =>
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
                if(Singleton<ResourceManager>.Instance.GetResource("w_hongxi_effectpkg") == null)
                    break;
                var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("w_hongxi_effectpkg") as GameObject) as GameObject;
                tmpGameObject.transform.parent = TargetList[i].Point_tou_trans;
                tmpGameObject.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
                tmpGameObject.transform.localPosition = new Vector3(0,-20,0);
                Destroy(tmpGameObject, 1.0f);
            }
			// currentIndex advances even when no effect was shown, so the 0.4 s step is never held
			// up.
			currentIndex++;
		}

		if(currentPlayTime>0.4f && currentIndex == 1)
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
