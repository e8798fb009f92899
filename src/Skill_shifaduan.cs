/*
 * Plays the generic "shifaduan" cast with no effects of its own: SkillEffect(0) at 0.6 s,
 * SkillEffect(1) at 0.8 s, and OnEnd from 1.0 s.
 */
using UnityEngine;

public class Skill_shifaduan : SkillBase
{
	public Skill_shifaduan(int id, BUnitbase _player) : base(id,_player)
	{
	}

	public override string GetAniName()
	{
		return "shifaduan";
	}
    
     public override void OnPlay()
	{
		base.OnPlay();
    }

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;
		if(currentPlayTime>0.6f && currentIndex == 0)
		{
			
            SkillEffect(currentIndex);
			currentIndex++;
		}

		if(currentPlayTime>0.8f && currentIndex == 1)
		{
			//播放部分
            SkillEffect(currentIndex);
			currentIndex++;
		}
		if( currentPlayTime>=1.0f)
		{
			OnEnd();
		}
	}
}
