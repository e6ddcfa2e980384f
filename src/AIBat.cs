/*
 * A bat enemy in a rogue room: when the player shares its room, it moves to an offset point and
 * then either strikes at close range or idles. AutoDecision starts the attack action, and
 * UpdateAction drives it through actionStep 0 (the approach) and actionStep 1 (a straight move
 * toward actionPoint). AnimAttack moves the bat from step 0 to step 1, sharing currentAction,
 * actionStep and actionPoint with the base class.
 */
using UnityEngine;

public class AIBat : AIRogue
{
    [Header("AIBat")]
    [SerializeField] protected Damager damager;

    protected override void RogueInitSelf()
    {
        // Float state 0 here; AIBatEx overrides this method only to pass 1 instead.
        SetFloatState(0);
        damager.SetDmg(thirdArcAtk);
    }
    public override void AutoDecision()
    {
        if (!DecAction) return;
        // actionSelect is forced to 0, so the second half of the next condition always holds and
        // only the room check decides.
        actionSelect = 0;
        if (PlayerInMyRoom() && actionSelect == 0)
        {
            PlayMove();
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
                // Step 0: once DirTowardsV2 returns true the approach is over. A target closer
                // than 2 units gets an attack aimed from its position, and any other target leaves
                // the bat idle. Either way currentAction becomes none, so this branch runs once.
                if (DirTowardsV2(actionPoint, 1, 2))
                {
                    if (DistanceXY(AlertTarget.transform.position) < 2f)
                    {
                        currentAction = AI.Action.none;
                        LookAtTarget(AlertTarget);
                        SetActionPointDir(AlertTarget.transform.position, 3);
                        PlayAttack();
                    }
                    else
                    {
                        currentAction = AI.Action.none;
                        PlayIdle();
                    }
                };
            }
            else if(actionStep == 1)
            {
                // The action ends when StraightTowardsV2 reports true.
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    currentAction = AI.Action.none;
                };
            }
        }
    }
    void AnimAttack()
    {
        // Setting step 1 and re-arming attack makes the next UpdateAction take the straight-line
        // branch toward the actionPoint set in step 0.
        actionStep = 1;
        currentAction = AI.Action.attack;
    }
}
