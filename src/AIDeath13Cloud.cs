/*
 * Drives a summoned cloud that chases the player and attacks once within 3 units. After
 * MoveToCombo it flies to another object first, then turns back to the player.
 */
using UnityEngine;

public class AIDeath13Cloud : AI
{
    [Header("AIDeath13Cloud")]
    [SerializeField] private Damager damager;
    protected override void Upgrade()
    {
        ThirdUpgradeBasic(1);
        SetMoveSpeed(3);
        // Contact damage is twice thirdArcAtk, rounded; 20 becomes 40.
        damager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        if (actionSelect == 0)
        {
            currentAction = Action.moveAttack;
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            LinearTowardsV2(AlertTarget.transform.position, 1f);
            // On reaching the combo target it retargets the object tagged Player and resets
            // actionSelect to 0, so the next AutoDecision starts the chase-and-attack.
            if (DistanceXY(AlertTarget.transform.position) < 1f)
            {
                SetFloatState(1f);
                AlertTarget = GameObject.FindGameObjectWithTag("Player");
                currentAction = Action.none;
                actionSelect = 0;
                PlayIdle();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            LookAtTarget(AlertTarget);
            LinearTowardsV2(AlertTarget.transform.position, 1f);
            if (DistanceXY(AlertTarget.transform.position) < 3f)
            {
                // Clearing the action stops the chase so the attack plays in place.
                currentAction = Action.none;
                PlayAttack();
            }
        }
    }
    public void MoveToCombo(GameObject alertTarget)
    {
        PlayMove();
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0, Target.self, 0, 0, Action.move);
        AlertTarget = alertTarget;
    }
}
