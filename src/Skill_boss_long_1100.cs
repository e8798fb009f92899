/*
 * Dragon boss fireball. OnPlay queues skill_1, skill_2 and idle at 1.6x speed. Update shakes the
 * screen once at 0.5s and at 1.9s drops a fireball on the head of every enemy. PlayBoll resolves
 * each fireball 0.35s later with damage, an explosion and another shake. The cast ends at 2.5s,
 * returns the AI to idle and resets the animation speed. bshake is cleared on every OnPlay, so
 * each cast shakes once at the start.
 */
using System;
using UnityEngine;



public class Skill_boss_long_1100 : SkillBase
{
    bool bshake;

    GameObject shifaeffect;
    public Skill_boss_long_1100(int id, BUnitbase _player) : base(id, _player)
    {
    }

    public override string GetAniName()
    {
        return "";
    }

    public override void OnPlay()
    {
        base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("huofashi_ball_effectpkg");
        Singleton<ResourceManager>.Instance.CreateResource("huofashi_ball_boom_effectpkg");
        if (player.spineAnimation != null)
        {
            player.spineAnimation.state.SetAnimation(0, "skill_1", false);
            player.spineAnimation.state.AddAnimation(0, "skill_2", false, 0f);
            player.spineAnimation.state.AddAnimation(0, "idle", true, 0f);
            player.spineAnimation.timeScale = 1.6f;
        }
        bshake = false;
    }
    public override void Update()
    {
        currentPlayTime += Time.deltaTime;
        if (currentPlayTime > 1.9f && currentIndex == 0)
        {

            currentIndex = 1;
            TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_all);
            for (int i = 0; i < TargetList.Count; i++)
            {
                PlayBoll(TargetList[i]);
            }
        }
        // This check does not depend on currentIndex, so it fires on the first frame past 0.5s.
        if(currentPlayTime > 0.5f && !bshake)
        {
            bshake = true;
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 10);
        }
        // Fireballs dropped at 1.9s resolve at about 2.25s, before this 2.5s end.
        if (currentPlayTime >= 2.5f)
        {
            OnEnd();
            player.ChangeAI(EAIState.EAIState_idle);
            player.spineAnimation.timeScale = 1;
        }
    }
    void PlayBoll(BUnitbase target)
    {
        // A target without a head point gets neither the ball nor the hit.
        if(target.GetPointTou() == null)
        {
            return;
        }
        // An effect that has not loaded yet is left out; the blow still comes.
        if (Singleton<ResourceManager>.Instance.GetResource("huofashi_ball_effectpkg") != null)
        {
            var ball = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("huofashi_ball_effectpkg")) as GameObject;
            ball.transform.parent = target.GetPointTou();
            ball.transform.localScale = Vector3.one;
            ball.transform.localPosition = new Vector3(0, -10, 0);
            // The ball lasts 0.38s, just past the 0.35s delay before impact.
            UnityEngine.Object.Destroy(ball, 0.38f);
        }
        Singleton<TimerManager>.Instance.Schedule(0.35f, delegate (Timer timer)
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            // Damage uses 180 as the GetDamage value. It is computed before the head point is
            // checked again, and a target whose head point is gone by then takes no damage.
            var res = GetDamage(target, 180);

            if (target.GetPointTou() == null)
            {
                return;
            }
            target.DecHp(res, true);
            // An effect that has not loaded yet is left out; the blow still comes.
            if (Singleton<ResourceManager>.Instance.GetResource("huofashi_ball_boom_effectpkg") != null)
            {
                var boom = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("huofashi_ball_boom_effectpkg")) as GameObject;
                boom.transform.parent = target.GetPointTou();
                boom.transform.localScale = Vector3.one;
                boom.transform.localPosition = new Vector3(0, -10, 0);
                UnityEngine.Object.Destroy(boom, 0.2f);
            }
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 15);
        }, true);
    }
}
