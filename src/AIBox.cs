/*
 * A box enemy run by the AI base class. Each decision starts a two-leg move: toward one point
 * offset from itself (step 0), then toward a second offset (step 1). It then goes idle. jumpTimes
 * counts the decisions, and once the count passes five, finishing the second leg deactivates the
 * object.
 */
using UnityEngine;

public class AIBox : AI
{
    int jumpTimes;
  
    void OnEnable()
    {
        this.Rebirth(); //复生
        // Reset on every enable, so a reactivated box gets a fresh count of six moves.
        jumpTimes = 0;
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        //单独
        actionSelect = 0;
        // Counted when a move begins. After the sixth decision the count is 6, so the check below
        // fires when that move's second leg ends.
        jumpTimes++;
        if (actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetNL(AI.Target.none , AI.Action.move, AI.Target.self, 3, AI.Target.self, -2, 0, AI.Action.move);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == AI.Action.move)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    // Reaching the first point queues the second leg with step value 1 instead of
                    // ending the action.
                    ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.none, AI.Target.self, 3, AI.Target.self, 2, 1, AI.Action.move);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    //结束
                    currentAction = AI.Action.none;
                    SetTriggerIdle();//变为idle
                    if(jumpTimes>5)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }

        //其余都是  AI.Action.none   包括跳
    }
}
