/*
 * Runs a skill as a timeline that Update advances by frame time. OnPlay queues the effect package
 * and plays the skill animation on the caster's spine, then idle. At 0.6 seconds the effect
 * appears under the battle view for 2 seconds; at 0.8 and 1.0 seconds every enemy takes a hit from
 * GetDamage with 70 and a screen shake, and at 1.2 seconds a hit with 90 and a stronger shake.
 */
using UnityEngine;

public class Skill_wutouqishi_1107 : SkillBase
{
	GameObject shifaeffect;
	public Skill_wutouqishi_1107(int id,BUnitbase _player):base(id,_player)
	{
	}
	public override string GetAniName ()
	{
        return ""; 
    }
	public override void OnPlay ()
	{
		base.OnPlay();

        Singleton<ResourceManager>.Instance.CreateResource("b315_effectpkg");
        if (player.spineAnimation != null)
        {
            player.spineAnimation.state.SetAnimation(0, "b315_skill_1", false);
            player.spineAnimation.state.AddAnimation(0, "b315_idle", true, 0);
        }
	}
	
	public override void Update ()
	{
		currentPlayTime += Time.deltaTime;
		// currentIndex lets each step fire once and in order; the checks run one after another in
		// the same Update, so a long frame can pass several thresholds at once.
		if(currentPlayTime > 0.6f  && currentIndex == 0)
		{
			currentIndex ++;
			// The effect package was created in OnPlay; one that has not loaded yet is left out.
			if(Singleton<ResourceManager>.Instance.GetResource("b315_effectpkg") != null)
			{
				GameObject g = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource("b315_effectpkg") as GameObject) as GameObject;
				g.transform.parent = Singleton<Battlelogic>.Instance.transform;
				g.transform.localScale = new Vector3(180,180,180);
				g.transform.localPosition = new Vector3(-238,165,0);
				GameObject.Destroy(g,2f);
			}
		}
		if(currentPlayTime > 0.8f  && currentIndex == 1)
		{
			currentIndex ++;
			Singleton<Battlelogic>.Instance.ShakeEffect(0.3f,10);
			// Targets are fetched again for each hit, so every hit uses the enemy list of that
			// moment.
			TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player,ETargetType.ETarget_enemy_all);
			for(int i = 0 ; i < TargetList.Count ; i ++)
			{
				DamageResult result = GetDamage(TargetList[i],70);
				TargetList[i].DecHp(result,true);
			}
		}
		if(currentPlayTime > 1f  && currentIndex == 2)
		{
			currentIndex ++;
			Singleton<Battlelogic>.Instance.ShakeEffect(0.3f,10);
			TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player,ETargetType.ETarget_enemy_all);
			for(int i = 0 ; i < TargetList.Count ; i ++)
			{
				DamageResult result = GetDamage(TargetList[i],70);
				TargetList[i].DecHp(result,true);
			}
		}
		if(currentPlayTime > 1.2f  && currentIndex == 3)
		{
			currentIndex ++;
			Singleton<Battlelogic>.Instance.ShakeEffect(0.4f,20);
			TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player,ETargetType.ETarget_enemy_all);
			for(int i = 0 ; i < TargetList.Count ; i ++)
			{
				DamageResult result = GetDamage(TargetList[i],90);
				TargetList[i].DecHp(result,true);
			}
		}
		if(currentPlayTime >= 2.2f)
		{
			OnEnd();
			player.ChangeAI(EAIState.EAIState_idle);
		}
	}
}
