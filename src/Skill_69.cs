/*
 * Revives one fallen unit on the caster's own side: hero casters scan Battlelogic's HeroList, and
 * any other unit type scans EnemyList. CanPlay reports ready only when currentCD is at or below
 * zero, BMpCould passes, and some unit in that list is dead with bfuhuoshufuhuo still false.
 * Update applies the same test 0.1 seconds into the cast and revives the first match. Because
 * bfuhuoshufuhuo is then set, this skill revives any given unit at most once.
 */
using UnityEngine;

public class Skill_69 : SkillBase
{
    public Skill_69(int id, BUnitbase _player) : base(id, _player)
    {
    }

    public override void OnPlay()
    {
        base.OnPlay();
    }

    public override string GetAniName()
    {
        return "shifaduan";
    }
    public override bool CanPlay()
    {
        if (currentCD <= 0 && BMpCould())
        {
            if (player.unitType == EUnitType.Hero)
            {
                for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
                {
                    if (Singleton<Battlelogic>.Instance.HeroList[i].BDie() && !Singleton<Battlelogic>.Instance.HeroList[i].bfuhuoshufuhuo)
                    {
                        return true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < Singleton<Battlelogic>.Instance.EnemyList.Count; i++)
                {
                    if (Singleton<Battlelogic>.Instance.EnemyList[i].BDie() && !Singleton<Battlelogic>.Instance.EnemyList[i].bfuhuoshufuhuo)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        return false;
    }
    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        if (currentPlayTime > 0.1f)
        {
            
            // currentIndex goes from 0 to 1 on the first frame past 0.1s, so the scan and revive
            // run once per cast. If no unit matches at that moment, nothing is revived and the
            // cast simply runs out.
            if(currentIndex == 0)
            {
                currentIndex = 1;
                if (player.unitType == EUnitType.Hero)
                {
                    for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
                    {
                        var target = Singleton<Battlelogic>.Instance.HeroList[i];
                        if(target.BDie() && !target.bfuhuoshufuhuo)
                        {
                            target.bfuhuoshufuhuo = true;
                            // The flag is set before ReviveHero(1), and the loop breaks after the
                            // first match, so one cast revives one unit even when several are
                            // dead.
                            target.ReviveHero(1);
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < Singleton<Battlelogic>.Instance.EnemyList.Count; i++)
                    {
                        var target = Singleton<Battlelogic>.Instance.EnemyList[i];
                        if (target.BDie() && !target.bfuhuoshufuhuo)
                        {
                            target.bfuhuoshufuhuo = true;
                            target.ReviveHero(1);
                            break;
                        }
                    }
                }
            }


        }
        // The cast ends 1.5s in, whether or not anyone was revived.
        if (currentPlayTime >= 1.5f)
        {
            OnEnd();
        }
    }

}
