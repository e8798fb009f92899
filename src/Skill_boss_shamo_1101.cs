/*
 * Desert boss attack that lands three waves of damage on the same targets. OnPlay queues skill_1,
 * skill_2 and idle at 1.6x speed. Update picks every enemy at 0.6s and hits them there, shows a
 * large effect at 1.5s, and hits the same list again at 2.0s and 2.5s. Each wave uses 70 as the
 * GetDamage value and shakes the screen. At 3.3s the skill ends, the AI goes idle and the
 * animation speed returns to 1.
 */
using System;
using UnityEngine;



public class Skill_boss_shamo_1101 : SkillBase
{
    bool bshake;

    GameObject shifaeffect;
    public Skill_boss_shamo_1101(int id, BUnitbase _player) : base(id, _player)
    {
    }

    public override string GetAniName()
    {
        return "";
    }

    public override void OnPlay()
    {
        base.OnPlay();
        Singleton<ResourceManager>.Instance.CreateResource("boss2_effectpkg");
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
        // currentIndex keeps the stages in order. All checks run in one Update call, so a long
        // frame, for example from t = 0.5 to t = 2.1, runs stages 1 through 3 in that single call.
        if (currentPlayTime > 0.6f && currentIndex == 0)
        {

            currentIndex = 1;
            // The list is captured once here and reused by the 2.0s and 2.5s waves, so only units
            // present at 0.6s are hit by all three waves.
            TargetList = Singleton<Battlelogic>.Instance.GetSkillTarget(player, ETargetType.ETarget_enemy_all);
            for (int i = 0; i < TargetList.Count; i++)
            {
                var res1 = GetDamage(TargetList[i], 70);
                TargetList[i].DecHp(res1, true);
            }
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 20);

        }
        if (currentPlayTime > 1.5f && currentIndex == 1)
        {

            currentIndex = 2;
            // An effect that has not loaded yet is left out; the blow still comes.
            if (Singleton<ResourceManager>.Instance.GetResource("boss2_effectpkg") != null)
            {
                var effect = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("boss2_effectpkg")) as GameObject;
                effect.transform.parent = Singleton<Battlelogic>.Instance.transform;
                effect.transform.localScale = new Vector3(330, 330, 0);
                // The effect sits at a fixed spot, (-219, 97), under Battlelogic, scaled 330. It
                // is removed after 1.5s, which keeps it up through the 2.0s and 2.5s waves.
                effect.transform.localPosition = new Vector3(-219, 97, 0);
                UnityEngine.Object.Destroy(effect, 1.5f);
            }
        }
        if (currentPlayTime > 2f && currentIndex == 2)
        {

            currentIndex = 3;
            for (int i = 0; i < TargetList.Count; i++)
            {
                var res1 = GetDamage(TargetList[i], 70);
                TargetList[i].DecHp(res1, true);
            }
            // The later waves shake with 15 instead of the 20 used at 0.6s.
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 15);

        }
        if (currentPlayTime > 2.5f && currentIndex == 3)
        {

            currentIndex = 4;
            for (int i = 0; i < TargetList.Count; i++)
            {
                var res1 = GetDamage(TargetList[i], 70);
                TargetList[i].DecHp(res1, true);
            }
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 15);

        }
        
        if (currentPlayTime >= 3.3f)
        {
            OnEnd();
            player.ChangeAI(EAIState.EAIState_idle);
            // Resetting the speed to 1 undoes the 1.6x set in OnPlay.
            player.spineAnimation.timeScale = 1;
        }
    }
    void PlayBoll(BUnitbase target)
    {
        if (target.GetPointTou() == null)
        {
            return;
        }
        var ball = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("huofashi_ball_effectpkg")) as GameObject;
        ball.transform.parent = target.GetPointTou();
        ball.transform.localScale = Vector3.one;
        ball.transform.localPosition = new Vector3(0, -10, 0);
        UnityEngine.Object.Destroy(ball, 0.38f);
        Singleton<TimerManager>.Instance.Schedule(0.35f, delegate (Timer timer)
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            var res = GetDamage(target, 150);

            if (target.GetPointTou() == null)
            {
                return;
            }
            target.DecHp(res, true);
            var boom = UnityEngine.Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("huofashi_ball_boom_effectpkg")) as GameObject;
            boom.transform.parent = target.GetPointTou();
            boom.transform.localScale = Vector3.one;
            boom.transform.localPosition = new Vector3(0, -10, 0);
            UnityEngine.Object.Destroy(boom, 0.2f);
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f, 10);
        }, true);
    }
}
