/*
 * Times a skill by frame time in Update: at 0.3 seconds the effect package is attached 20 units
 * below each target's head point for 1.5 seconds, at 0.5 seconds SkillEffect runs with no argument
 * and then with 1, and from 1.8 seconds OnEnd is called.
 */
using UnityEngine;

public class Skill_xixuegui_116 : SkillBase {
	public Skill_xixuegui_116(int id,BUnitbase _player):base(id,_player)
	{
	}
	public override string GetAniName ()
	{
		return "bigAttack"; 
	}
	public override void OnPlay ()
	{
		base.OnPlay();

		Singleton<ResourceManager>.Instance.CreateResource("w_hongxi_xixuegui_effectpkg");
	}
	
	public override void Update ()
	{
		currentPlayTime += Time.deltaTime;
		if(currentPlayTime > 0.3f && currentIndex == 0)
		{
			for(int i = 0 ; i < TargetList.Count ; i ++)
			{
				// An effect that has not loaded yet is left out; the blow still comes.
				if(Singleton<ResourceManager>.Instance.GetResource("w_hongxi_xixuegui_effectpkg") == null)
					break;
				GameObject g = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource("w_hongxi_xixuegui_effectpkg") as GameObject) as GameObject;
				g.transform.parent = TargetList[i].Point_tou_trans;
				g.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
				g.transform.localPosition = new Vector3(0,-20,0);
				GameObject.Destroy(g,1.5f);
			}
			// Moving the index even when no effect was made keeps the effect step from running
			// again.
			currentIndex ++;
		}
		if(currentPlayTime > 0.5f && currentIndex == 1)
		{
			SkillEffect();
			SkillEffect(1);
			currentIndex ++;
		}
		if(currentPlayTime >= 1.8f)
		{
			OnEnd();
		}
	}
}
