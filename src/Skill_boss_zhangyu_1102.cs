/*
 * Plays a boss skill on a fixed timeline. OnPlay starts a preload of the hit effect and sets the
 * spine "skill_1" animation itself, since GetAniName returns an empty string. Update adds frame
 * time to currentPlayTime and uses currentIndex as a step counter, so each timed block fires once
 * and in order. At 1.0 s it picks every enemy and spawns effects, at 1.1 s and 1.2 s it hits that
 * same list, and from 2.1 s it ends the skill and returns the caster to idle.
 */
using UnityEngine;

public class Skill_boss_zhangyu_1102 : SkillBase
{
	public Skill_boss_zhangyu_1102(int id, BUnitbase _player) : base(id,_player)
	{
	}

	public override string GetAniName()
	{
		return "";
	}

	bool bshake = false;
	GameObject shifaeffect = null;
	public override void OnPlay()
	{
		
		base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("boss_zhangyu_effectpkg",null);
        if (player.spineAnimation != null)
        {
            player.spineAnimation.state.SetAnimation(0,"skill_1",false);
        }
        bshake = false;
	}

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;
		if(currentPlayTime>1.0f && currentIndex == 0)
		{
			currentIndex++;
			// The list is taken once here and reused by both hit steps, so a unit that only
			// becomes a target after 1.0 s is not hit.
			TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player,ETargetType.ETarget_enemy_all);
            for(int i=0;i<TargetList.Count;i++)
            {
                // An effect that has not loaded yet is left out; the blow still comes.
                if(Singleton<ResourceManager>.Instance.GetResource("boss_zhangyu_effectpkg") == null)
                    break;
                var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("boss_zhangyu_effectpkg") as GameObject) as GameObject;
                tmpGameObject.transform.parent =Singleton<Battlelogic>.Instance.transform ;
                tmpGameObject.transform.localScale = new Vector3(300, 300, 0);
                // The effect is parented to Battlelogic and placed at the target's world position,
                // so it stays where the target stood rather than following it.
                tmpGameObject.transform.position = TargetList[i].ModelTrans.position;
                Destroy (tmpGameObject, 1.0f);
            }
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f,20);
		}
        
        if(currentPlayTime>1.1f && currentIndex == 1)
        {
            currentIndex++;
            for(int i=0;i<TargetList.Count;i++)
            {
                var damage = GetDamage(TargetList[i],90);
                TargetList[i].DecHp(damage, true, "");
            }
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 15);
        }
        if (currentPlayTime > 1.2f && currentIndex == 2)
        {
            currentIndex++;
            for (int i = 0; i < TargetList.Count; i++)
            {
                var damage = GetDamage(TargetList[i], 90);
                TargetList[i].DecHp(damage, true, "");
                // Besides the second hit with 90, each target gets buff 113 when the roll from
                // GetRandomPCT is below 40.
                if (BattleFuncion.GetRandomPCT() < 40)
                {
                    
                    TargetList[i].buffManager.AddBuff(113, player, false);
                }

            }
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 15);
        }
		if( currentPlayTime >= 2.1f)
		{
			
			OnEnd();
			player.ChangeAI(EAIState.EAIState_idle);
			player.spineAnimation.timeScale = 1.0f;
		}
	}
}
