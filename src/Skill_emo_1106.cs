/*
 * Plays a three-hit skill on all enemies. OnPlay preloads the hit effect and drives the spine
 * animation itself, queuing the looping "b207_idle" after "b207_skill_2", since GetAniName returns
 * an empty string. Update adds frame time to currentPlayTime and steps currentIndex from 0 to 4.
 * It puts effects on every enemy at 0.6 s and hits at 0.8 s, 1.5 s and 2.0 s. From 2.9 s it ends
 * the skill, sets the caster's AI to idle and resets the spine time scale.
 */
using UnityEngine;

public class Skill_emo_1106 : SkillBase
{
	public Skill_emo_1106(int id, BUnitbase _player) : base(id,_player)
	{
	}

	public override string GetAniName()
	{
		return "";
	}

	GameObject shifaeffect = null;
	public override void OnPlay()
	{
		
		base.OnPlay();
        // This preload has no callback and is used at 0.6 s.
        Singleton<ResourceManager>.Instance.CreateResource("b207_effectpkg",null);
        if (player.spineAnimation != null)
        {
            player.spineAnimation.state.SetAnimation(0,"b207_skill_2",false);
            player.spineAnimation.state.AddAnimation(0, "b207_idle", true, 0);
            player.spineAnimation.timeScale = 1.0f;
        }
	}

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;
        if (currentPlayTime > 0.6f && currentIndex == 0)
        {
			currentIndex++;
			// This list only places effects, and each hit step below fetches its own list again.
			TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player,ETargetType.ETarget_enemy_all);
            for(int i=0;i<TargetList.Count;i++)
            {
                // An effect that has not loaded yet is left out; the blow still comes.
                if(Singleton<ResourceManager>.Instance.GetResource("b207_effectpkg") == null)
                    break;
                var tmpGameObject = Instantiate(Singleton<ResourceManager>.Instance.GetResource("b207_effectpkg") as GameObject) as GameObject;
                tmpGameObject.transform.parent = TargetList[i].ModelTrans ;
                tmpGameObject.transform.localScale = new Vector3(300, 300, 300);
                tmpGameObject.transform.localPosition = new Vector3(0, 30, 0);
                // A lifetime of 1.7 s keeps the effect from 0.6 s to 2.3 s, past the last hit at
                // 2.0 s.
                Destroy (tmpGameObject, 1.7f);
            }
            
		}
        
        if (currentPlayTime > 0.8f && currentIndex == 1)
        {
            currentIndex++;
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 10);
            // The list is fetched again for each hit, so every hit lands on whoever counts as an
            // enemy at that moment. Each hit uses GetDamage with 70, for three hits in all.
            TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_all);
            for (int i = 0; i < TargetList.Count; i++)
            {
                var damage = GetDamage(TargetList[i], 70);
                TargetList[i].DecHp(damage, true, "");
            }
        }
        if (currentPlayTime > 1.5f && currentIndex == 2)
        {
            currentIndex++;
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 10);
            TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_all);
            for (int i = 0; i < TargetList.Count; i++)
            {
                var damage = GetDamage(TargetList[i], 70);
                TargetList[i].DecHp(damage, true, "");
                
            }
        }
        if (currentPlayTime > 2.0f && currentIndex == 3)
        {
            currentIndex++;
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 10);
            TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_all);
            for (int i = 0; i < TargetList.Count; i++)
            {
                var damage = GetDamage(TargetList[i], 70);
                TargetList[i].DecHp(damage, true, "");
            }
        }
		if( currentPlayTime >= 2.9f)
		{
			
			OnEnd();
			player.ChangeAI(EAIState.EAIState_idle);
			player.spineAnimation.timeScale = 1.0f;
		}
	}
}
