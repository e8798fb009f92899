/*
 * Carries out the basic attack. OnPlay tweens the caster's model 50 units forward over 0.25 s.
 * Once past 0.2 s, Update hits one enemy with GetDamage at 100. It may also add gold for a Hero
 * caster or land a bonus strike.
 */
using UnityEngine;

public class Skill_normal : SkillBase
{
    public Skill_normal(int id, BUnitbase _player) : base(id, _player)
    {
        bnormalskill = true;
    }

    public override void OnPlay()
    {
        base.OnPlay();

        var tmp = player.ModelTrans.gameObject.GetComponent<TweenPosition>();
        // The tween component is reused if the model already has one, so repeated attacks do not
        // stack components.
        if(tmp == null)
        {
            tmp = player.ModelTrans.gameObject.AddComponent<TweenPosition>();
        }
        tmp.from = player.startPosition;
        // Hero casters move toward +x and all others toward -x, and the curve is borrowed from the
        // tween on the bar's "model" child.
        if(player.unitType == EUnitType.Hero)
            tmp.to = player.startPosition + new Vector3(50,0,0);
        else
            tmp.to = player.startPosition + new Vector3(-50, 0, 0);
        tmp.animationCurve = player.BarTrans.Find("model").gameObject.GetComponent<TweenPosition>().animationCurve;
        tmp.duration = 0.25f;
        tmp.ResetToBeginning();
        tmp.PlayForward();
    }

    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        if (currentPlayTime > 0.2f && currentIndex == 0)
        {
            currentIndex = 1;
            var targets = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_one);
            for(int i=0;i<targets.Count;++i)
            {
                var damage = GetDamage(targets[i], 100);
                targets[i].DecHp(damage, true, "");
                if(player.unitType == EUnitType.Hero)
                {
                    var bootyItem = Singleton<BattleSkillManager>.Instance.GetBattleSkillItem(EBattleSkillType.EBST_normalskill_addgold);
                    // The gold bonus fires when the roll is below Att_type[0]. The amount is
                    // Att_value[0] times the item level, for example 5 × 3 = 15.
                    if (bootyItem != null && BattleFuncion.GetRandomPCT() < bootyItem.battleSkillConfig.Att_type[0])
                        BattleGoldFlyManager.Instance.AddGold(targets[i].ModelTrans.position,
                            bootyItem.battleSkillConfig.Att_value[0] * bootyItem.Level, 0);
                }
                // On any map but 400, a caster with a zhansha-type buff gets a second, critical
                // hit when the roll is below 3. On map 200 this hit deals the damage already dealt
                // times 15, and elsewhere it deals the target's current HP.
                if(Singleton<Battlelogic>.Instance.mapID != 400 
                    && player.buffManager.BHaveBuffType(EBuffType.BuffType_zhansha)
                    && BattleFuncion.GetRandomPCT() < 3)
                {
                    if (Singleton<Battlelogic>.Instance.mapID == 200)
                    {
                        damage.Type = EDamageType.Crit;
                        damage.Damage *= 15;
                        targets[i].DecHp(damage, true, "");
                    }
                    else
                    {
                        damage.Type = EDamageType.Crit;
                        damage.Damage = targets[i].HP;
                        targets[i].DecHp(damage, true, "");
                    }
                    
                }
                    
            }
                

        }
    }
}
