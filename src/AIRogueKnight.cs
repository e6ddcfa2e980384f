/*
 * Drives a patrolling knight enemy that walks toward a patrol point and turns around at walls,
 * cliffs or the point. It switches to an alert mode when it sees a player or is hit.
 * KnightAutoDecision chooses between patrol and alert behaviour, and RoguePatrol checks the three
 * raycasts in priority order while a moveAttack step is active. Subclasses supply the alert
 * behaviour through IamInAlertDecision. The alert flag is the shared state: seeing a player or
 * taking damage sets it, and a vertical gap above 2.5 units to AlertTarget clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AIRogueKnight : AIRogue
{
    protected bool iamInAlert;
    /// <summary>
    /// Shared by all three ray checks and overwritten on each call, so it holds only the result of
    /// the last cast.
    /// </summary>
    private RaycastHit2D raycastHit2D;
    [SerializeField]
    private Transform playerCheck;
    [SerializeField]
    private Transform wallCheck;
    [SerializeField]
    private Transform cliffCheck;


    #region Patrol
    protected bool GetIamInAlert()
    {
        return iamInAlert;
    }

    private void IamInAlertTrue()
    {
        iamInAlert = true;
    }

    /// <summary>
    /// Empty here, so an alert knight of this class takes no action until a subclass overrides it;
    /// it runs on entering alert and on each later decision while alert.
    /// </summary>
    protected virtual void IamInAlertDecision()
    {

    }

    protected void IamInAlertFalse()
    {
        iamInAlert = false;
    }

    /// <summary>
    /// An alert knight first tests the vertical gap: with AlertTarget 3 units above,
    /// DistanceAbsAlertY is true and alert ends with no decision on that call. A calm knight
    /// instead starts moving and passes Action.moveAttack, the action RoguePatrol waits for.
    /// </summary>
    protected void KnightAutoDecision()
    {
        if (GetIamInAlert())
        {
            if (DistanceAbsAlertY())
            {
                IamInAlertFalse();
            }
            else
            {
                IamInAlertDecision();
            }
        }
        else
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetRoom(Target.none, Action.none, Target.self, 100, Target.self, 0, 0, Action.moveAttack);
        }
    }

    protected bool DistanceAbsAlertY()
    {
        return DistanceAbsY((Vector2)AlertTarget.transform.position) > 2.5f;
    }

    /// <summary>
    /// True when AlertTarget is more than 12.5 units away horizontally, measured against the same
    /// target as the vertical check.
    /// </summary>
    protected bool DistanceAbsAlertX()
    {
        return DistanceAbsX((Vector2)AlertTarget.transform.position) > 12.5f;
    }

    /// <summary>
    /// Acts only on step 0 of a moveAttack action. Seeing a player takes priority over a wall or
    /// cliff, which takes priority over arriving, so a knight at a ledge with a player in range
    /// goes alert instead of turning. Every branch that fires resets currentAction to none.
    /// </summary>
    protected void RoguePatrol()
    {
        if (currentAction == Action.moveAttack && actionStep == 0)
        {
            if (RayPlayer())
            {
                currentAction = Action.none;
                IamInAlertTrue();
                IamInAlertDecision();
                return;
            }

            if (RayWall() || RayCliff())
            {
                currentAction = Action.none;
                PlayTurnAround();
                return;
            }

            // StraightTowardsV2 returning true ends this patrol leg with a turn, the same as an
            // obstacle does.
            if (StraightTowardsV2(actionPoint, 1f, 0f))
            {
                currentAction = Action.none;
                PlayTurnAround();
            }
        }
    }

    /// <summary>
    /// A hit only matters to a calm knight, which becomes alert and decides at once without having
    /// to see the player first.
    /// </summary>
    public override void GetDamageDash()
    {
        if (GetIamInAlert()) { }
        else
        {
            IamInAlertTrue();
            IamInAlertDecision();
        }
    }

    protected void AnimTurnAround()
    {
        TurnAround();
    }
    #endregion

    protected bool RayPlayer()
    {
        // Cast from the knight toward playerCheck, 13 units long, against the Player1 layer only;
        // the distance to playerCheck sets only the direction.
        raycastHit2D = Physics2D.Raycast((Vector2)transform.position, (Vector2)(playerCheck.position - transform.position), 13f, LayerMask.GetMask(new string[] { "Player1" }));
        if (raycastHit2D.collider != null)
        {
            Debug.DrawLine(transform.position, raycastHit2D.point, Color.red);
            return true;
        }

        Vector2 v2 = (Vector2)(transform.position + (playerCheck.position - transform.position).normalized * 13f);
        Debug.DrawLine(transform.position, v2, Color.green);
        return false;
    }

    protected bool RayWall()
    {
        // A 1-unit cast toward wallCheck on the Platforms layer; any platform that close counts as
        // a wall.
        raycastHit2D = Physics2D.Raycast((Vector2)transform.position, (Vector2)(wallCheck.position - transform.position), 1, LayerMask.GetMask(new string[] { "Platforms" }));
        if (raycastHit2D.collider != null)
        {
            Debug.DrawLine(transform.position, raycastHit2D.point, Color.green);
            return true;
        }

        Vector2 v2 = (Vector2)(transform.position + (wallCheck.position - transform.position).normalized * 1);
        Debug.DrawLine(transform.position, v2, Color.red);
        return false;
    }

    /// <summary>
    /// Inverted result: true when no Platforms collider lies within 2 units toward cliffCheck, so
    /// the absence of a platform on that line is what makes RoguePatrol turn.
    /// </summary>
    protected bool RayCliff()
    {
        raycastHit2D = Physics2D.Raycast((Vector2)transform.position, (Vector2)(cliffCheck.position - transform.position), 2, LayerMask.GetMask(new string[] { "Platforms" }));
        if (raycastHit2D.collider != null)
        {
            Debug.DrawLine(transform.position, raycastHit2D.point, Color.green);
            return false;
        }

        Vector2 v2 = (Vector2)(transform.position + (cliffCheck.position - transform.position).normalized * 2);
        Debug.DrawLine(transform.position, v2, Color.red);
        return true;
    }
}
