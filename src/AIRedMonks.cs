/*
 * Drives a ranged enemy that chooses randomly among a shot, a ground shuffle and a jump attack,
 * and never shoots twice in a row. AutoDecision picks the action and starts it through
 * ActionMoveTowardsTargetOffsetRoom. UpdateAction walks its steps until it ends in AI.Action.none.
 * moveH carries the shuffle distance between the two methods. gunnerAttack, initialised with
 * thirdArcAtk, does the shooting, and on death the body lands on the platform below.
 */
using UnityEngine;

public class AIRedMonks : AIRogue
{
    [Header("AIRedMonks")]
    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    /// <summary>
    /// Shuffle distance set in AutoDecision and reused, negated, for the return hop.
    /// </summary>
    private int moveH;
    protected override void RogueInitSelf()
    {
        gunnerAttack.Init(thirdArcAtk);
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // More than one unit above the target forces action 0, the drop-down intro.
        if (transform.position.y > AlertTarget.transform.position.y + 1)
        {
            actionSelect = 0;
        }
        else if (actionSelect == 1)
        {
            // After an in-place shot (1), Random.Range(2, 4) gives 2 or 3, which rules out a
            // repeat shot. Otherwise 1, 2 and 3 are equally likely.
            actionSelect = Random.Range(2, 4);
        }
        else
        {
            actionSelect = Random.Range(1, 4);
        }

        if (actionSelect == 0)
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -11f, 0, AI.Action.intro);
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 2)
        {
            // Random.Range(3, 5) gives 3 or 4. The value is kept in moveH so step 0 can send the
            // monk back by the same amount.
            moveH = Random.Range(3, 5);
            PlayMove();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, moveH, 0, AI.Action.move);
        }
        else if (actionSelect == 3)
        {
            PlayJump();
            // Action 3 jumps toward the target at step 0 of jumpJump. The jump attack plays when
            // that jump lands.
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 2, AI.Target.self, 3, 0, AI.Action.jumpJump);
        }
    }
    public override void UpdateAction()
    {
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
                // Reaching the step 0 point queues step 1 at -moveH. For example, moveH 3 goes +3
                // then -3 and ends at the start.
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
        }
        else if (currentAction == AI.Action.jumpJump)
        {
            if (actionStep == 0)
            {
                // On landing, the monk plays the jump attack and hops back by -3 as step 1, which
                // then ends in idle.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    PlayJumpAttack();
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 2, AI.Target.self, -3, 1, AI.Action.jumpJump);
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
        // Casts 15 units down, hitting only the Platforms layer.
        RaycastHit2D hit = Physics2D.Raycast(
            transform.position,
            Vector2.down,
            15,
            1 << LayerMask.NameToLayer("Platforms")
        );
        // The body rests one unit above the hit point, or at y 1 if nothing was hit.
        deathP = new Vector2(transform.position.x, hit.point.y + 1);
        PlayFall();
        StartCoroutine(RunAwayPlayDeath(1f));
    }
}
