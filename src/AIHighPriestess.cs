/*
 * Runs a teleporting boss that stays asleep until its intro animation ends. Each attack is split
 * into animation events: a warning event stores a point near the alert target in moveV2 and spawns
 * the art marker there, and a later move event puts the boss on that point, so the warning must
 * come first. AutoDecision only rotates four attacks and plays their animations, while
 * UpdateAction completes the two that travel. Death opens the boss exit gate.
 */
using UnityEngine;

public class AIHighPriestess : AI
{
    #region Basic

    [Header("AIHighPriestess")]
    [SerializeField] private GameObject art;

    [SerializeField] private GunnerVelocityDmg gunnerAttack;

    [SerializeField] private Damager moveAttackDamager;

    [SerializeField] private GunnerVelocityDmg gunnerJumpAttack;

    [SerializeField] private Damager jumpJumpDamager;

    /// <summary>
    /// Shared by each warning event and its move event. A move that runs before any warning uses
    /// the default zero vector.
    /// </summary>
    private Vector2 moveV2;

    [SerializeField] private GateBossExit gateBossExit;

    /// <summary>
    /// Blocks AutoDecision until AnimIntroExit clears it.
    /// </summary>
    private bool hpSleep=true;

    private Vector2 outP = new Vector2(-3, 0);

    protected override void Upgrade()
    {
        ThirdUpgradeBasic(0.3f);

        SetMoveSpeed(8);

        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        moveAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));

        gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1f));
        jumpJumpDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2.5f));
    }

    #endregion

    #region AI

    public override void AutoDecision()
    {
        if (hpSleep)
        {
            return;
        }
        if (!DecAction)
        {
            return;
        }

        // The first allowed decision switches to state 1 and sets float state 1; later calls skip
        // this.
        if (currentState == 0)
        {
            currentState = 1;
            SetFloatState(1);
        }

        // The index rotates 0 → 1 → 2 → 3 → 0 before playing, so from 0 the next action is the
        // move attack.
        if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 2;
        }
        else if (actionSelect == 2)
        {
            actionSelect = 3;
        }
        else
        {
            actionSelect = 0;
        }

        if (actionSelect == 0)
        {
            PlayAttack();
            return;
        }

        if (actionSelect == 1)
        {
            PlayMoveAttack();
            return;
        }

        if (actionSelect == 2)
        {
            PlayJumpAttack();
            return;
        }

        if (actionSelect == 3)
        {
            PlayJumpJump();
            return;
        }
    }

    public override void UpdateAction()
    {

        if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // The move attack ends with a straight move at speed 2 to the point set by
                // AnimMoveAttackMove1, then idles.
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        else if (currentAction==Action.jumpJump)
        {
            if (actionStep == 0)
            {
                // Dashes to offset 5 from the player, then plays the second part of the jump-jump
                // animation.
                if (DashTowardsPlayer(5, 1))
                {
                    currentAction = Action.none;
                    PlayJumpJump_1();
                }
            }
        }
    }

    public override void GetDamageDash()
    {
        DashDamage(moveAttackDamager);
    }

    private void AnimMoveOutP()
    {
        transform.position = outP;
    }
    private void AnimAttackWarning()
    {
        // The warning point is 10 units right of the alert target at its height, so a target at x
        // = 4 gives x = 14.
        moveV2 = new Vector2(AlertTarget.transform.position.x + 10, AlertTarget.transform.position.y);
        Instantiate(art, moveV2, Quaternion.identity);
    }
    private void AnimAttackMove()
    {
        transform.position = moveV2;
        LookAtTarget(AlertTarget);
    }
    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight);
    }
    private void AnimMoveAttackWarning()
    {
        // The boss appears 5 units right of the target and 6 above its starting height.
        moveV2 = new Vector2(AlertTarget.transform.position.x + 5, initPosition.y + 6);
        Instantiate(art, moveV2, Quaternion.identity);
    }
    private void AnimMoveAttackMove()
    {
        transform.position = moveV2;
        LookAtTarget(AlertTarget);
    }
    private void AnimMoveAttackMove1()
    {
        // When facing the target, the dive point is offset from the target; otherwise it is offset
        // from the boss. Both cases drop 12 below.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            ActionMoveTowardsTargetOffsetNL(
                Target.none, Action.none,
                Target.alertTarget, 5,
                Target.self, -12,
                0, Action.moveAttack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetNL(
                Target.none, Action.none,
                Target.self, 5,
                Target.self, -12,
                0, Action.moveAttack);
        }
    }

    private void AnimJumpAttackWarning()
    {
        // The boss appears 8 left of the target and 5 above its start height, and the gun is later
        // placed 15 left of the target. A target at x = 20 gives 12 and 5.
        moveV2 = new Vector2(AlertTarget.transform.position.x - 8, initPosition.y + 5);
        Instantiate(art, moveV2, Quaternion.identity);
    }
    private void AnimJumpAttackMove()
    {
        transform.position = moveV2;
        gunnerJumpAttack.transform.position = new Vector2(AlertTarget.transform.position.x - 15, initPosition.y);
    }
    private void AnimJumpAttack()
    {
        // Marks the gun's position with the art object, then fires facing right.
        Instantiate(art, gunnerJumpAttack.transform.position, Quaternion.identity);
        gunnerJumpAttack.Fire(true);
    }
    private void AnimJumpJumpWarning()
    {
        moveV2 = new Vector2(AlertTarget.transform.position.x - 8, initPosition.y);
        Instantiate(art, moveV2, Quaternion.identity);
    }
    private void AnimJumpJumpMove()
    {
        transform.position = moveV2;
        LookAtTarget(AlertTarget);
    }
    private void AnimJumpJumpMove1()
    {
        ActionMoveTowardsTargetOffsetNL(
            Target.none, Action.none,
            Target.alertTarget, 0,
            Target.self, 0,
            0, Action.jumpJump);
    }

    #endregion

    #region Common

    public void Intro()
    {
        PlayIntro();
    }

    private void AnimIntroExit()
    {
        // Revives the boss and only then lets AutoDecision run.
        Rebirth();
        hpSleep = false;
    }

    public override void Deathrattle()
    {
        gateBossExit.OnEnemyDeathResponse();
    }

    #endregion
}
