/*
 * Controls a helper that faces its target and attacks, then leaps 5 units out and comes back down.
 * AnimAttack arms actionStep 0. Landing that leg plays PlayAttack_1 and arms step 1 with the
 * height reversed from 1 to -1. Landing step 1 clears currentAction and plays PlayGround.
 */
using UnityEngine;
using UnityEngine.Events;

public class AIJudgementSister : AI
{
    [Header("AIJudgementSister")]
    [SerializeField] DamagerTriggerKnockback attackDamager;

    protected override void Upgrade()
    {
        ThirdUpgradeBasic(0.3f);
        SetMoveSpeed(8);
        // Knockback damage is 1.5 times thirdArcAtk: 40 gives 60.
        attackDamager.InitKnockback4(this, Mathf.RoundToInt( thirdArcAtk * 1.5f));
    }
    public override void AutoDecision()
    {
        if (!DecAction)     //判断此角色可否动作
        {
            return;
        }

        LookAtTarget(AlertTarget);
        PlayAttack();
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    PlayAttack_1();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5f, Target.self, -1f, 1, Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
    }
    public override void GetDamageDash()
    {
        // Dash damage reuses the attack damager, so both hits deal the same amount.
        DashDamage(attackDamager);
    }

    void AnimAttack()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5f, Target.self, 1f, 0, Action.attack);
    }
}
