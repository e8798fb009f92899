/*
 * Times a skill by frame time in Update: at 0.3 seconds the effect package is attached to each
 * target's head point for 1 second, at 0.6 seconds SkillEffect runs with no argument and then with
 * 1, and from 1.4 seconds OnEnd is called.
 */
using UnityEngine;

public class Skill_xiaochou_122 : SkillBase {
	public Skill_xiaochou_122(int id,BUnitbase _player):base(id,_player)
	{
	}
	public override string GetAniName ()
	{
		return "bigAttack"; 
	}
	public override void OnPlay ()
	{
		base.OnPlay();
		
		Singleton<ResourceManager>.Instance.CreateResource("xiaochou_effectpkg");
	}
	
	public override void Update ()
	{
		currentPlayTime += Time.deltaTime;
		if(currentPlayTime > 0.3f && currentIndex == 0)
		{
			for(int i = 0 ; i < TargetList.Count ; i ++)
			{
				// An effect that has not loaded yet is left out; the blow still comes.
				if(Singleton<ResourceManager>.Instance.GetResource("xiaochou_effectpkg") == null)
					break;
				GameObject g = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource("xiaochou_effectpkg") as GameObject) as GameObject;
				g.transform.parent = TargetList[i].Point_tou_trans;
				g.transform.localScale = new Vector3(60,60,60);
				g.transform.localPosition = new Vector3(0,0,0);
				GameObject.Destroy(g,1f);
			}
			// The index moves on even if the effect is missing, so the effect step is never
			// retried.
			currentIndex ++;
		}
		if(currentPlayTime > 0.6f && currentIndex == 1)
		{
			SkillEffect();
			SkillEffect(1);
			currentIndex ++;
		}
		if(currentPlayTime >= 1.4f)
		{
			OnEnd();
		}
	}
}
