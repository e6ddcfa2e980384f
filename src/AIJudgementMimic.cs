/*
 * Controls a jumping helper that chooses by horizontal distance: within 4 units of its alert
 * target it jumps onto the target and attacks, otherwise it hops out and back. UpdateAction steps
 * both paths through actionStep. The attack path pauses between steps: step 0 ends by clearing
 * currentAction and playing the attack, and AnimAttack arms step 1 for the return. Each path ends
 * with a ground effect at the landing point and PlayGround.
 */
using UnityEngine;
using UnityEngine.Events;

public class AIJudgementMimic : AI
{
    [Header("AIJudgementMimic")]
    [SerializeField] Damager damager;

    protected override void Upgrade()
    {
        ThirdUpgradeBasic(0.3f);
        SetMoveSpeed(8);
        // Contact damage is 1.5 times thirdArcAtk, e.g. 20 gives 30.
        damager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
    }
    public override void AutoDecision()
    {
        if (!DecAction)     //判断此角色可否动作
        {
            return;
        }

        PlayJump();
        // A distance of exactly 4 takes the move path.
        if(DistanceAbsX(AlertTarget.transform.position) < 4)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0f, Target.self, 6f, 0, Action.attack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 2f, Target.self, 3f, 0, Action.move);
        }
        
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.move)        //跳墙攻击
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // The return leg uses -3 to mirror the +3 offset of the first leg.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2f, Target.self, -3f, 1, Action.move);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if(currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // With currentAction cleared no step runs while the attack plays; AnimAttack
                    // re-arms the action at step 1.
                    currentAction = Action.none;
                    PlayAttack();
                }
            }
            else if (actionStep == 1)
            {
                // The way back is a straight move instead of a jump, toward the -6 offset set in
                // AnimAttack.
                if (StraightTowardsV2(actionPoint, 2, 0f))
                {
                    Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
    }
    void AnimAttack()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, -6f, 1, Action.attack);
    }
}
