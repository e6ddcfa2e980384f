/*
 * Boss with a dash attack (moveAttack), a jump attack, and a one-time entry (jumpJump) used when
 * actionSelect starts at -1. AutoDecision picks the next action, and animation events launch the
 * dash legs toward fixed end points. UpdateAction steps through each action by actionStep and
 * clears currentAction whenever it must wait for the next animation event. On death it plays a
 * sound and runs away toward a point 10 units below.
 */
using UnityEngine;

public class AIKarsSub : AI
{
    [Header("AIKarsSub")]
    [SerializeField] AudioClip[] bossSE;

    /// <summary>
    /// Dash end points; index 1 is used when facing right and index 0 otherwise.
    /// </summary>
    Vector2[] moveAttackV2 = new Vector2[2] { new Vector2(-2, 4), new Vector2(27, 4) };
    /// <summary>
    /// Reset for each jump attack, so the mid-air strike animation plays only the first time the
    /// target comes within 4 units.
    /// </summary>
    bool jumpAttackAttack;

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // Sequence: -1 becomes 7 once; after that 1 becomes 2 and anything else becomes 1, giving
        // entry, dash, jump attack, dash, jump attack, and so on.
        if (actionSelect == -1)
        {
            actionSelect = 7;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 2;
        }
        else
        {
            actionSelect = 1;
        }

        // Half the horizontal distance to the target is used as the jump offset; for example, a
        // target 8 units away gives 4.
        float jumpX = DistanceAbsX(AlertTarget.transform.position) / 2;

        if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
        }
        else if (actionSelect == 2)
        {
            jumpAttackAttack = false;
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.jump, Target.self, jumpX, Target.self, 5, 0, Action.jumpAttack);
        }
        else if (actionSelect == 7)
        {
            PlayJumpJump_1();
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, -7f, 1, Action.jumpJump);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.moveAttack)
        {
            // Step 0 dashes toward the edge. Passing within 0.5 of the target in x cuts the dash
            // short with a strike and a 3.5-unit slide queued as step 2. Otherwise, reaching the
            // edge stops the boss and plays the strike.
            if (actionStep == 0)
            {
                if (DistanceAbsX(AlertTarget.transform.position) < 0.5f)
                {
                    PlayMoveAttack_2();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3.5f, Target.self, 0, 2, Action.moveAttack);
                }
                else if (StraightTowardsV2(actionPoint, 3f, 0))
                {
                    currentAction = Action.none;
                    PlayMoveAttack_2();
                }
            }
            else if (actionStep == 1)
            {
                // Step 1 decelerates to a stop and then waits for the next animation.
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    currentAction = Action.none;
                }
            }
            else if (actionStep == 2)
            {
                // Step 2 ends by turning to the target and playing the third dash animation, whose
                // AnimMoveAttack3 event launches step 3.
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    PlayMoveAttack_3();
                }
            }
            else if (actionStep == 3)
            {
                // Step 3 repeats step 0's logic, but its slide goes to step 1, so the second dash
                // ends without another turn-around.
                if (DistanceAbsX(AlertTarget.transform.position) < 0.5f)
                {
                    PlayMoveAttack_2();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3.5f, Target.self, 0, 1, Action.moveAttack);
                }
                else if (StraightTowardsV2(actionPoint, 3f, 0))
                {
                    currentAction = Action.none;
                    PlayMoveAttack_2();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    // After the rise, the landing point is offset -1 from the target when the boss
                    // faces it, or offset 4 from itself otherwise; both use the -5 that mirrors
                    // the +5 rise.
                    if (IsFacingV2(AlertTarget.transform.position))
                    {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.jumpAttack, Target.alertTarget, -1, Target.self, -5f, 1, Action.jumpAttack);
                    }
                    else
                    {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.jumpAttack, Target.self, 4f, Target.self, -5f, 1, Action.jumpAttack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                // The distance is checked on every frame of the descent, but the flag lets the
                // strike fire only once.
                if(!jumpAttackAttack && DistanceXY(AlertTarget.transform.position) < 4)
                {
                    jumpAttackAttack = true;
                    PlayJumpAttack_1();
                }
                if (StraightTowardsV2(actionPoint, 3f, 0))
                {
                    currentAction = Action.none;
                    PlayJumpAttack_2();
                }
            }
        }
        else if(currentAction == Action.jumpJump)
        {
            // Only step 1 is handled, matching the step passed by AutoDecision's actionSelect 7
            // branch.
            if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 2f, 0))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
    }

    void AnimMoveAttackStart()
    {
        // Animation event for the first dash, started at step 0 toward the edge the boss faces.
        PlayMoveAttack_1();
        if (isFacingRight)
        {
            ActionMoveTowardsV2(moveAttackV2[1], Action.none, moveAttackV2[1], 0, Action.moveAttack);
        }
        else
        {
            ActionMoveTowardsV2(moveAttackV2[0], Action.none, moveAttackV2[0], 0, Action.moveAttack);
        }
    }

    void AnimMoveAttack3()
    {
        // Same as AnimMoveAttackStart but at step 3, the second dash.
        PlayMoveAttack_1();
        if (isFacingRight)
        {
            ActionMoveTowardsV2(moveAttackV2[1], Action.none, moveAttackV2[1], 3, Action.moveAttack);
        }
        else
        {
            ActionMoveTowardsV2(moveAttackV2[0], Action.none, moveAttackV2[0], 3, Action.moveAttack);
        }
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0],transform.position);
        // The escape point is set before RunAway starts.
        deathP = new Vector2(transform.position.x, transform.position.y - 10f);
        StartCoroutine(RunAway());
    }
}
