/*
 * A spear knight that moves in when the target is more than 10 units away on x and attacks
 * directly when closer. AnimAttack plays the attack sound and starts a second movement from the
 * knight itself with offset 8 and a final 1. The step-1 branch of UpdateAction then moves it with
 * StraightTowardsV2 until it arrives or meets a wall or cliff.
 */
using UnityEngine;

public class AISpearKnights : AIRogueKnight
{
    [Header("AISpearKnights")]
    [SerializeField] private AudioClip attack;
    [SerializeField] private DamagerTriggerKnockback damager = null;

    protected override void RogueInitSelf()
    {
        // The knockback damager is bound to this knight and deals thirdArcAtk.
        damager.InitKnockback1(this, thirdArcAtk);
    }
    protected override void IamInAlertDecision()
    {
        // Beyond 10 units on x it approaches; at 10 or closer it turns and attacks without moving.
        if (DistanceAbsX(AlertTarget.transform.position) > 10f)
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0, AI.Target.self, 0, 0, AI.Action.attack);
        }
        else
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
    }
    public override void AutoDecision()
    {
        if (!DecAction) return;
        if (PlayerInMyRoom())
        {
            KnightAutoDecision();
        }
    }
    public override void UpdateAction()
    {
        RogueGoHome();
        if (currentAction == AI.Action.attack)
        {
            if (actionStep == 0)
            {
                // A wall or cliff stops the approach and attacks on the spot. The dash value here
                // is -5, against -2 for the sword knight and -1 for the sword skeleton.
                if (RayWall() || RayCliff())
                {
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
                else if (DashTowardsPlayerRougeRoom(-5, 1))
                {
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
            }
            else if(actionStep == 1)
            {
                // In the thrust step a wall or cliff only ends the move, with no further
                // PlayAttack, so thrusts do not chain.
                if (RayWall() || RayCliff())
                {
                    currentAction = AI.Action.none;
                }
                else if (StraightTowardsV2(actionPoint, 4, 0))
                {
                    currentAction = AI.Action.none;
                };
            }
        }
        RoguePatrol();
    }
    private void AnimAttack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(attack, transform.position);
        // Offset 8 from itself; the sword knight passes 2 for a shorter lunge.
        ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 8f, AI.Target.self, 0, 1, AI.Action.attack);
    }
}
