/*
 * Drives a ranged enemy through a decide-then-run loop. AutoDecision picks an action number and
 * starts a movement through ActionMoveTowardsTargetOffsetRoom. UpdateAction then advances that
 * movement: each time it reaches its point, it either queues the next step or ends in
 * AI.Action.none with an idle or ground animation. The moveH field links the two methods, so the
 * return hop mirrors the outward one. Shots go through gunnerAttack, which is initialised with
 * thirdArcAtk, and on death the body is placed on the platform found below it.
 */
using UnityEngine;

public class AIBlueMonks : AIRogue
{
    [Header("AIBlueMonks")]
    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    /// <summary>
    /// Hop distance chosen in AutoDecision (3 or 4). UpdateAction negates it, so the second hop
    /// cancels the first.
    /// </summary>
    private int moveH;
    protected override void RogueInitSelf()
    {
        gunnerAttack.Init(thirdArcAtk);
    }
    public override void AutoDecision()
    {
        // While DecAction is false no new action is chosen, and whatever is running continues.
        if (!DecAction)
        {
            return;
        }
        // Standing more than one unit above the alert target forces action 3, the drop-down intro.
        // Otherwise Random.Range(0, 3) returns 0, 1 or 2 with equal chance.
        if (transform.position.y > AlertTarget.transform.position.y + 1)
        {
            actionSelect = 3;
        }
        else
        {
            actionSelect = Random.Range(0, 3);
        }

        if (actionSelect == 0)
        {
            // Action 0 splits evenly between a ground shuffle of moveH out and back and a jump
            // toward the target. The jump enters the move sequence at step 2 rather than step 0.
            if (Random.value < 0.5f)
            {
                moveH = Random.Range(3, 5);
                PlayMove();
                ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, moveH, 0, AI.Action.move);
            }
            else
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 2, AI.Target.self, 3, 2, AI.Action.move);
            }
        }
        else if (actionSelect == 1)
        {
            // Action 1 faces the target and shoots in place. No movement is queued, so
            // UpdateAction has nothing to advance.
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 2)
        {
            // Action 2 jumps toward the target, and the moveAttack sequence then adds a jump
            // attack on the way back.
            PlayJump();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 2, AI.Target.self, 3, 0, AI.Action.moveAttack);
        }
        else if (actionSelect == 3)
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -11f, 0, AI.Action.intro);
        }
    }
    public override void UpdateAction()
    {
        // Each branch waits for its Towards call to return true, meaning actionPoint was reached.
        // It then either re-targets with the next step index or ends the action.
        if (currentAction == AI.Action.intro)
        {
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 1f, 0f))
            {
                currentAction = AI.Action.none;
                PlayIdle();
            }
        }
        else if (currentAction == AI.Action.move)
        {
            if (actionStep == 0)
            {
                // Reaching the step 0 point queues step 1 at -moveH. For example, moveH 4 goes +4
                // and then -4, ending where it began.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -1 * moveH, 1, AI.Action.move);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = AI.Action.none;
                    PlayIdle();
                }
            }
            else if (actionStep == 2)
            {
                // Step 2 is only entered from the jump variant of action 0. It hops back by -3 and
                // hands over to step 1 to finish.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 2f, AI.Target.self, -3f, 1, AI.Action.move);
                }
            }
        }
        else if (currentAction == AI.Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Once the approach jump lands, the return hop is queued as step 1 before the
                    // monk turns and plays the jump attack.
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 2, AI.Target.self, -3, 1, AI.Action.moveAttack);
                    LookAtTarget(AlertTarget);
                    PlayJumpAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Landing from the attack hop plays the ground animation instead of idle.
                    currentAction = AI.Action.none;
                    PlayGround();
                }
            }
        }
    }

    private void AnimAttackFire()
    {
        // The shot follows the current facing and is given the alert target's transform.
        gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
    }

    public override void Deathrattle()
    {
        base.Deathrattle();
        // Casts 15 units straight down, hitting only the Platforms layer, to find the floor under
        // the body.
        RaycastHit2D hit = Physics2D.Raycast(
            transform.position,
            Vector2.down,
            15,
            1 << LayerMask.NameToLayer("Platforms")
        );
        // The body rests one unit above the hit point. If nothing was hit, hit.point is the zero
        // vector, so y becomes 1.
        deathP = new Vector2(transform.position.x, hit.point.y + 1);
        PlayFall();
        StartCoroutine(RunAwayPlayDeath(1f));
    }
}
