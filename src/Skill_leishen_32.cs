/*
 * Plays a lightning skill. OnPlay preloads the strike effect and shows the caster effect for 1 s
 * once it loads. Update puts the strike on each target's model at 0.35 s, calls SkillEffect(0)
 * with a shake at 0.6 s and SkillEffect(1) at 0.7 s, and calls OnEnd from 1.6 s. TargetList is
 * used as SkillBase holds it.
 */
using UnityEngine;

public class Skill_leishen_32 : SkillBase
{
	public Skill_leishen_32(int id, BUnitbase _player) : base(id,_player)
	{
	}

	public override string GetAniName()
	{
		return "skill2";
	}

	public override void OnPlay()
	{
		base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("w_leiji_effectpkg",null);

        Singleton<ResourceManager>.Instance.CreateResource("leishenshifa_effectpkg", (a, b) =>
        {
            var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("leishenshifa_effectpkg") as GameObject) as GameObject;
            tmpGameObject.transform.parent = player.ModelTrans;
            tmpGameObject.transform.localScale = Vector3.one;
            tmpGameObject.AddComponent<FollowTarget>().Target = player.GetPointShoot();
            Destroy(tmpGameObject, 1.0f);
        });
	}

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;
		if(currentPlayTime>0.35f && currentIndex == 0)
		{
            for(int i=0;i<TargetList.Count;i++)
            {
                GameObject tmpGameObject = Singleton<ResourceManager>.Instance.GetResource("w_leiji_effectpkg") as GameObject;
                // This checks the resource per target, so an effect not yet loaded is left out and
                // the step still advances.
                if(tmpGameObject!=null)
                {
                    var tmp = Instantiate(tmpGameObject) as GameObject;
                    tmp.transform.parent = TargetList[i].ModelTrans ;
                    // A z scale of 0 flattens the effect, which sits at the model's origin.
                    tmp.transform.localScale       = new Vector3(0.5f,0.5f,0);
                    tmp.transform.localPosition    = Vector3.zero;
	                Destroy (tmp, 1.0f);
                }
            }
			currentIndex++;
		}
        
        if(currentPlayTime>0.6f && currentIndex == 1)
        {
            SkillEffect(0);
			currentIndex++;
            Singleton<Battlelogic>.Instance.ShakeEffect(0.4f,20);
        }

        if (currentPlayTime > 0.7f && currentIndex == 2)
        {
            SkillEffect(1);
            currentIndex++;
        }

		if( currentPlayTime>=1.6f)
		{
			OnEnd();
		}
	}
}
