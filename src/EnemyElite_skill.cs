/*
 * Plays an elite enemy's attack. OnPlay sets the duration from the attack animation. Update
 * replaces the base effect table: it strikes the single enemy target once at 0.4 s, then ends the
 * skill and returns the unit to idle.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyElite_skill : SkillBase
{
    public EnemyElite_skill(int id, BUnitbase _player) : base(id, _player)
    {
        this.bnormalskill = false;
    }
    public override void OnPlay()
    {
        base.OnPlay();
        // Duration is the attack animation time divided by 1.5, so 1.2 s gives 0.8 s; a time of 0
        // falls back to 0.9 s.
        MaxTime = player.GetAnimTime(player.Ani_attack) / 1.5f;
        if (MaxTime == 0)
        {
            MaxTime = 0.9f;
        }
        player.ElietPlaySkill();
    }
    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        // currentIndex serves as a once-only flag for the hit.
        if (currentPlayTime > 0.4f && currentIndex == 0)
        {
            currentIndex = 1;
            List<BUnitbase> list = Singleton<Battlelogic>.Instance.GetSkillTarget(this.player, ETargetType.ETarget_enemy_one);
            for (int i = 0; i < list.Count; i++)
            {
                DamageResult result = GetDamage(list[i], 100);
                list[i].DecHp(result);
                // With EnemySpeciltype 1, 2 or 3, each hit has a 30 percent chance to add buff 111
                // with a screen shake, 107 or 113.
                if (player.EnemySpeciltype > 0)
                {
                  if( BattleFuncion.GetRandomPCT()<30)
                  {
                    if(player.EnemySpeciltype==1)
                    {
                        list[i].buffManager.AddBuff(111, player);
                        Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 10);
                    }
                    else  if (player.EnemySpeciltype == 2)
                    {
                        list[i].buffManager.AddBuff(107, player);
                    }
                    else if (player.EnemySpeciltype == 3)
                    {
                        list[i].buffManager.AddBuff(113, player);
                    }

                  }
                }
            }
        }
        // This override does not check bPlay. Ending also resets the spine animation speed to 1.
        if (currentPlayTime >= MaxTime)
        {
            this.OnEnd();
            this.player.ChangeAI(EAIState.EAIState_idle);
			this.player.spineAnimation.timeScale = 1f;
        }
    }
}
