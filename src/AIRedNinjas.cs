/*
 * Drives a ninja that mixes jumps, contact strikes and a ranged move attack. AutoDecision picks
 * the next move from the previous one and starts it through ActionMoveTowardsTargetOffsetRoom.
 * UpdateAction advances the chosen action until it ends in AI.Action.none. damager handles contact
 * hits and gunnerMoveAttack handles shots, and both are set from thirdArcAtk at init. As with the
 * other rogues, being above the target triggers a drop-down intro, and on death the body lands on
 * the platform below.
 */
using UnityEngine;

public class AIRedNinjas : AIRogue
{
    [Header("AIRedNinjas")]
    [SerializeField] private Damager damager;
    /// <summary>
    /// Fired only from AnimMoveAttackFire.
    /// </summary>
    [SerializeField] private GunnerVelocityDmg gunnerMoveAttack;
    protected override void RogueInitSelf()
    {
        damager.SetDmg(thirdArcAtk);
        gunnerMoveAttack.Init(thirdArcAtk);
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // More than one unit above the target gives 4. A close attack (2) is always followed by 3.
        // After 0, Random.Range(1, 3) gives 1 or 2, so action 0 never repeats. Otherwise 0, 1 and
        // 2 are equally likely.
        if (transform.position.y > AlertTarget.transform.position.y + 1)
        {
            actionSelect = 4;
        }
        else if (actionSelect == 2)
        {
            actionSelect = 3;
        }
        else if (actionSelect == 0)
        {
            actionSelect = Random.Range(1, 3);
        }
        else
        {
            actionSelect = Random.Range(0, 3);
        }

        if (actionSelect == 0)
        {
            PlayJump();
            // Action 0 runs three moveAttack steps: a jump toward the target, a hop back by -6
            // with the move attack, and then a walk to a fixed offset.
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 3f, AI.Target.self, 6, 0, AI.Action.moveAttack);
        }
        else if (actionSelect == 1)
        {
            PlayJump();
            // Action 1 jumps toward the target. On landing it plays the jump attack and hops back
            // by -5.
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 2, AI.Target.self, 5, 0, AI.Action.jumpAttack);
        }
        else if (actionSelect == 2)
        {
            // Within one unit horizontally the ninja attacks at once. Otherwise it closes in, and
            // attack step 0 plays the attack after the dash.
            if (DistanceAbsX(AlertTarget.transform.position) < 1f)
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 5, AI.Target.self, 0, 0, AI.Action.attack);
            }
        }
        else if (actionSelect == 3)
        {
            PlayMove();
            // Action 3 is the forced follow-up to 2. It moves by the fixed offset with no target
            // and runs attack step 1 to idle.
            ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 5, AI.Target.self, 0, 1, AI.Action.attack);
        }
        // Unlike the others, this check is not part of the else-if chain. It can only match when
        // the first branch chose 4, so one move still starts per decision.
        if (actionSelect == 4)
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 5, AI.Target.self, -11, 0, AI.Action.intro);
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
        else if (currentAction == AI.Action.attack)
        {
            if (actionStep == 0)
            {
                // The attack animation only plays once DashTowardsPlayer returns true.
                if (DashTowardsPlayer(0, 1f))
                {
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = AI.Action.none;
                    PlayIdle();
                }
            }
        }
        else if (currentAction == AI.Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // Landing from the approach plays the move attack and queues a hop back by -6 as
                // step 1.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    PlayMoveAttack();
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, -6, 1, AI.Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    PlayMove();
                    // After the hop back, a ground walk by the fixed offset runs as step 2 and
                    // ends in idle.
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 5, AI.Target.self, 0, 2, AI.Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = AI.Action.none;
                    PlayIdle();
                }
            }
        }
        else if (currentAction == AI.Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // Landing plays the jump attack and queues a hop back by -5 as step 1.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    PlayJumpAttack();
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 2, AI.Target.self, -5, 1, AI.Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = AI.Action.none;
                    // The jump attack ends with the ground animation instead of idle.
                    PlayGround();
                }
            }
        }
    }

    private void AnimMoveAttackFire()
    {
        // The shot follows the current facing and is given the alert target's transform.
        gunnerMoveAttack.Fire(isFacingRight, AlertTarget.transform);
    }

    public override void Deathrattle()
    {
        base.Deathrattle();
        // Casts 15 units down, hitting only the Platforms layer. deathP sits one unit above the
        // hit point, or at y 1 if nothing was hit.
        RaycastHit2D hit = Physics2D.Raycast(
            transform.position,
            Vector2.down,
            15,
            1 << LayerMask.NameToLayer("Platforms"));
        deathP = new Vector2(transform.position.x, hit.point.y + 1);
        PlayFall();
        StartCoroutine(RunAwayPlayDeath(1f));
    }
}
