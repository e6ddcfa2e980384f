/*
 * An ice enemy that approaches when the player is in its room, picking one of two move animations
 * by whether the target is above it. When the approach ends, it attacks if the target is within 8
 * units and otherwise idles. AnimAttackFire then launches a GunnerVelocityDmg shot toward the
 * target.
 */
using UnityEngine;

public class AIIceMan : AIRogue
{
    [Header("AIIceMan")]
    [SerializeField] private GunnerVelocityDmg gunnerAttack;

    protected override void RogueInitSelf()
    {
        gunnerAttack.Init(thirdArcAtk);
    }
    public override void AutoDecision()
    {
        if (!DecAction) return;
        // actionSelect is forced to 0, so only PlayerInMyRoom decides.
        actionSelect = 0;
        if (PlayerInMyRoom() && actionSelect == 0)
        {
            // A target strictly higher plays PlayMove; a target level with it or lower plays
            // PlayMove_1.
            if (AlertTarget.transform.position.y > transform.position.y)
            {
                PlayMove();
            }
            else
            {
                PlayMove_1();
            }
            
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0, AI.Target.alertTarget, 0, 0, AI.Action.attack);
        }    
    }
    public override void UpdateAction()
    {
        RogueGoHome();
        if (currentAction == AI.Action.attack)
        {
            if (actionStep == 0)
            {
                // Only step 0 is handled, and the action is cleared on both outcomes, so a single
                // check follows each approach.
                if (DirTowardsV2(actionPoint, 1, 2))
                {
                    // The attack range here is 8 units, against 2 for the bat.
                    if (DistanceXY(AlertTarget.transform.position) < 8)
                    {
                        currentAction = AI.Action.none;
                        LookAtTarget(AlertTarget);
                        PlayAttack();
                    }
                    else
                    {
                        currentAction = AI.Action.none;
                        PlayIdle();
                    }
                };
            }
        }
    }
    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
    }
}
