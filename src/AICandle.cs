/*
 * Enemy that alternates between two attacks. Each decision flips actionSelect between 0 and 1 to
 * pick a jump attack trigger or a move attack trigger. Animation events then start the chosen
 * attack, and UpdateAction advances it by actionStep until the enemy returns to idle.
 */
using UnityEngine;

public class AICandle : AI
{
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // Toggle: 0 becomes 1 and any other value becomes 0, so a starting value of 0 yields the
        // move attack first.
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
            SetTriggerJump();
        }
        else if (actionSelect == 1)
        {
            SetTriggerMoveAttack();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // Step 0 ends by queuing a second hop at step 1 whose -2 offset mirrors the +2 of
                // AnimJumpAttack.
                if (JumpTowardsV2(actionPoint, 0.7f))
                {
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 2f, Target.self, -2f, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 0.7f))
                {
                    ActionToIdle();
                }
            }
        }
        else if(currentAction == Action.moveAttack)
        {
            if(actionStep == 0)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 5))
                {
                    ActionToIdle();
                }
            }
        }
    }

    void AnimJumpAttack()
    {
        // Animation event that starts the jump attack at step 0 with offsets of 2 and 2 from self.
        ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 2, Target.self, 2, 0, Action.jumpAttack);
    }

    void AnimMoveAttack()
    {
        // Animation event that starts the move attack at step 0 toward a point offset 3 from the
        // alert target; the DecTowardsV2 branch finishes it.
        ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.alertTarget, 3, Target.self, 0, 0, Action.moveAttack);
    }
}
