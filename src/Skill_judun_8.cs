/*
 * Plays a shield skill. The caster's "m/model" panel is drawn with sortingOrder 10 from OnPlay
 * until the end. At 0.5 s every enemy gets a hit effect on its head point, followed by
 * SkillEffect(0) and a screen shake. SkillEffect(1) fires at 0.6 s, and from 1.0 s OnEnd runs and
 * the order goes back to 0.
 */
using UnityEngine;

public class Skill_judun_8 : SkillBase
{
	public Skill_judun_8(int id, BUnitbase _player) : base(id,_player)
	{
        skillConfig.Play_position_type=1;
	}

	public override string GetAniName()
	{
		return "skill3";
	}

	public override void OnPlay()
	{
        base.OnPlay();
        
        player.ModelTrans.Find("m/model").gameObject.GetComponent<UIPanel>().sortingOrder = 10;
	}

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;
        if (currentPlayTime > 0.5f && currentIndex == 0)
        {
            SkillEffect(currentIndex);
            TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_all);
            for(int i=0; i<TargetList.Count; i++)
            {
                BattleFuncion.ShowEffect("dunpai_shouji_effectpkg", TargetList[i].Point_tou_trans, Vector3.zero, 1);
            }
			currentIndex++;
            Singleton<Battlelogic>.Instance.ShakeEffect(0.4f,20);

		}
        
        if (currentPlayTime > 0.6f && currentIndex == 1)
        {
            SkillEffect(1);

            currentIndex++;
        }

		if( currentPlayTime>=1.0f)
		{
			OnEnd();
            player.ModelTrans.Find("m/model").gameObject.GetComponent<UIPanel>().sortingOrder = 0;
		}
	}
}
