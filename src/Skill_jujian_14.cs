/*
 * Plays a sword skill. The caster's "m/model" panel is drawn at sortingOrder 10 from OnPlay until
 * the end. SkillEffect(0) fires with a shake at 0.9 s and SkillEffect(1) at 1.0 s. From 1.4 s
 * OnEnd runs and the order goes back to 0.
 */
using UnityEngine;

public class Skill_jujian_14 : SkillBase
{
	public Skill_jujian_14(int id, BUnitbase _player) : base(id,_player)
	{
        skillConfig.Play_position_type = 1;
	}

	public override string GetAniName()
	{
		return "skill1";
	}

	public override void OnPlay()
	{
        base.OnPlay();
        player.ModelTrans.Find("m/model").gameObject.GetComponent<UIPanel>().sortingOrder = 10;
	}

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;
        if (currentPlayTime > 0.9f && currentIndex == 0)
        {
            SkillEffect(currentIndex);

			currentIndex++;
            Singleton<Battlelogic>.Instance.ShakeEffect(0.4f,20);
		}
        
        if (currentPlayTime > 1.0f && currentIndex == 1)
        {
            SkillEffect(currentIndex);

            currentIndex++;
        }

		if( currentPlayTime>=1.4f)
		{
			OnEnd();
            player.ModelTrans.Find("m/model").gameObject.GetComponent<UIPanel>().sortingOrder = 0;
		}
	}
}
