/*
 * Plays a caster skill. The caster effect shows for 1 s once loaded, and the target effect goes on
 * each target's model at 0.3 s. SkillEffect(0) alone fires at 0.4 s, and OnEnd runs from 1.3 s.
 * TargetList is used as SkillBase holds it.
 */
using UnityEngine;

public class Skill_toudu_56 : SkillBase
{
	public Skill_toudu_56(int id, BUnitbase _player) : base(id,_player)
	{
	}

	public override string GetAniName()
	{
		return "shifaduan";
	}

	public override void OnPlay()
	{
		base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("toudu_effectpkg",null);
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
                if(Singleton<ResourceManager>.Instance.GetResource("toudu_effectpkg") == null)
                    break;
                var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("toudu_effectpkg") as GameObject) as GameObject;
                tmpGameObject.transform.parent = TargetList[i].ModelTrans;
                tmpGameObject.transform.localScale = Vector3.one;
                // This effect is parented to the target's model rather than its head point, offset
                // 20 units down from the model's origin.
                tmpGameObject.transform.localPosition = new Vector3(0,-20,0);
                Destroy(tmpGameObject, 1.0f);
            }
			currentIndex++;
		}

		if(currentPlayTime>0.4f && currentIndex == 1)
		{
            // Only index 0 is applied here, and no SkillEffect(1) call follows.
            SkillEffect(0);
			currentIndex++;
		}
		if( currentPlayTime>=1.3f)
		{
			OnEnd();
		}
	}
}
