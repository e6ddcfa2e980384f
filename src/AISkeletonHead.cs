/*
 * A skeleton knight that closes in on the player and throws a reusable ClackerVolley projectile.
 * While alerted, it moves with one of two sets of parameters depending on whether the target is
 * more than 8 units away on x. UpdateAction ends both movement steps with an attack, either when a
 * wall or cliff ray hits or when the move completes. AnimSetTarget records a point 3 units past
 * the target, and AnimFire creates the volley once and reuses it afterward. ClackerVolleyBack
 * plays the ground animation.
 */
using UnityEngine;

public class AISkeletonHead : AIRogueKnight
{
    [Header("AISkeletonSword")]
    [SerializeField] private GameObject moveAttackBullet = null;

    /// <summary>
    /// Created on the first AnimFire and kept; later fires reposition and reactivate this same
    /// instance.
    /// </summary>
    private ClackerVolley clackerVolley;
    private int clackerVolleyDmg;
    private Vector2 targetV2;
    protected override void RogueInitSelf()
    {
        // Damage is cached once and handed to the volley on every StartMove.
        clackerVolleyDmg = thirdArcAtk;
    }
    protected override void IamInAlertDecision()
    {
        // The far call aims at the alert target with offset 0 and a final 0. The close call passes
        // self with offset 2 and a final 1.
        if (DistanceAbsX(AlertTarget.transform.position) > 8f)
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0, AI.Target.self, 0, 0, AI.Action.attack);
        }
        else
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 2, AI.Target.self, 0, 1, AI.Action.attack);
        }
    }
    public override void AutoDecision()
    {
        if (!DecAction) return;
        if (PlayerInMyRoom())
        {
            KnightAutoDecision();
        }
    }
    public override void UpdateAction()
    {
        RogueGoHome();
        if (currentAction == AI.Action.attack)
        {
            if (actionStep == 0)
            {
                // A wall or cliff ahead stops the dash early and attacks in place, so the move
                // does not continue past it.
                if (RayWall() || RayCliff())
                {
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
                else if (DashTowardsPlayerRougeRoom(-6,1))
                {
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
            }
            else if (actionStep == 1)
            {
                // The straight move in step 1 also ends in an attack, on an obstacle or on
                // arrival.
                if (RayWall() || RayCliff())
                {
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
                else if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
            }
        }
        RoguePatrol();
    }
    private void AnimSetTarget()
    {
        // The aim point is the target's position shifted 3 units in the facing direction; a target
        // at x=10 while facing right gives (13, y).
        targetV2 = new Vector2(AlertTarget.transform.position.x + (isFacingRight ? 3 : -3), AlertTarget.transform.position.y);
    }
    private void AnimFire()
    {
        if (clackerVolley == null)
        {
            clackerVolley = Instantiate(moveAttackBullet, transform.position, Quaternion.identity).GetComponent<ClackerVolley>();
        }
        else
        {
            clackerVolley.gameObject.transform.position = transform.position;
            clackerVolley.gameObject.SetActive(true);
        }

        // When facing the target, the volley flies to targetV2. Otherwise it goes 10 units
        // straight ahead at this enemy's height; at x=4 facing left, that gives (-6, y).
        if (IsFacingV2(AlertTarget.transform.position))
        {
            clackerVolley.StartMove(this,targetV2, clackerVolleyDmg);
        }
        else
        {
            float x = 10 * (isFacingRight ? 1 : -1) + transform.position.x;
            clackerVolley.StartMove(this,new Vector2( x, transform.position.y), clackerVolleyDmg);
        }

    }
    public void ClackerVolleyBack()
    {
        PlayGround();
    }
}
