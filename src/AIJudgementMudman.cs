/*
 * Runs a slow helper that only ever walks at its alert target and attacks once DashTowardsPlayer
 * reports arrival.
 */
using UnityEngine;
using UnityEngine.Events;

public class AIJudgementMudman : AI
{
    [Header("AIJudgementMudman")]
    [SerializeField] Damager damager;

    protected override void Upgrade()
    {
        // Uses a 0.02 factor, far below the 0.3 to 0.8 passed by the other Judgement units.
        ThirdUpgradeBasic(0.02f);
        SetMoveSpeed(4);
        damager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
    }
    void OnEnable()
    {
        // Runs on every enable, so a reused instance faces its target and replays the intro each
        // time it appears.
        LookAtTarget(AlertTarget);
        PlayIntro();
    }
    public override void AutoDecision()
    {
        if (!DecAction)     //判断此角色可否动作
        {
            return;
        }

        // actionSelect is forced to 0, so every decision takes the same branch.
        actionSelect = 0;
        if (actionSelect == 0)
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.alertTarget, 0f, Target.self, 0, 0, Action.attack);
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.attack)        //向目标移动
        {
            if (DashTowardsPlayer(0, 1f))
            {
                currentAction = Action.none;
                PlayAttack();
            }
        }
    }
}
