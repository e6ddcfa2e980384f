/*
 * A sword skeleton that, when alerted in the player's room, moves toward the target and attacks.
 * UpdateAction ends that move with an attack, either when a wall or cliff ray hits or when
 * DashTowardsPlayerRougeRoom reports done, then runs the base patrol.
 */
using UnityEngine;

public class AISkeletonSword : AIRogueKnight
{
    [Header("AISkeletonSword")]
    [SerializeField] private Damager damager = null;

    protected override void RogueInitSelf()
    {
        damager.SetDmg(thirdArcAtk);
    }
    protected override void IamInAlertDecision()
    {
        PlayMove();
        ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0, AI.Target.self, 0, 0, AI.Action.attack);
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
        // There is no actionStep check: this knight has only one movement phase, unlike the spear
        // and sword knights.
        if (currentAction == AI.Action.attack)
        {
            // An obstacle ahead triggers the attack early instead of continuing the dash.
            if (RayWall() || RayCliff())
            {
                currentAction = AI.Action.none;
                PlayAttack();
            }
            else if (DashTowardsPlayerRougeRoom(-1, 1))
            {
                currentAction = AI.Action.none;
                PlayAttack();
            }
        }
        RoguePatrol();
    }
}
