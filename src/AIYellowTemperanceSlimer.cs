/*
 * Small enemy that makes two jumps with the same random offset jumpX, the second using the negated
 * second offset, and then triggers its attack. Both jumps are driven by actionStep in
 * UpdateAction.
 */
using UnityEngine;

public class AIYellowTemperanceSlimer : AI
{
    int jumpX;

    void OnEnable()
    {
        Rebirth();
    }

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // Random.Range with int arguments excludes the maximum, so jumpX is 1 to 4.
        jumpX = Random.Range(1, 5);
        ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.jump, Target.self, jumpX, Target.self, jumpX, 0, Action.jump);
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.jump)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Reuses the same jumpX, so for jumpX 3 the offsets go from 3, 3 to 3, -3 and
                    // mirror the first hop.
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.jump, Target.self, jumpX, Target.self, jumpX * -1, 1, Action.jump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
        }
    }
}
