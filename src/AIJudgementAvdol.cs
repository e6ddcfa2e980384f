/*
 * Drives a helper that alternates between a facing attack and a two-leg jump: AutoDecision flips
 * actionSelect between 0 and 1 on each turn, and UpdateAction carries the jump through actionStep
 * 0 and 1 until the second leg lands.
 */
using UnityEngine;
using UnityEngine.Events;

public class AIJudgementAvdol : AI
{
    [Header("AIJudgementAvdol")]
    [SerializeField] DamagerTriggerKnockback attackDamager;

    protected override void Upgrade()
    {
        ThirdUpgradeBasic(0.4f);
        SetMoveSpeed(8);
        // Knockback damage is 1.5 times thirdArcAtk, so 20 becomes 30.
        attackDamager.InitKnockback4(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
    }
    public override void AutoDecision()
    {
        if (!DecAction)     //判断此角色可否动作
        {
            return;
        }

        if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else
        {
            actionSelect = 0;
        }
        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            PlayJump();
            // The step index passed here (0) and in UpdateAction (1) matches its actionStep
            // branches; the second leg reverses the offset from 1 to -1.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 3f, Target.self, 1f, 0, Action.jump);
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.jump)        //跳墙攻击
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 3f, Target.self, -1f, 1, Action.jump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // Clearing currentAction stops further steps until the next decision.
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
    }
}
