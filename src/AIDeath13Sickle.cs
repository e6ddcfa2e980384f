/*
 * Drives a summoned sickle that sweeps sideways in 5-unit strides, turning around near x 5 and x
 * 20. Once MoveToCombo sends it toward the cloud, it flies there and deactivates itself within 1
 * unit.
 */
using UnityEngine;

public class AIDeath13Sickle : AI
{
    [Header("AIDeath13Sickle")]
    [SerializeField] private Damager damager;
    private bool moveToRight = true;
    protected override void Upgrade()
    {
        ThirdUpgradeBasic(1);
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
            // The direction flips only past the bounds; between 5 and 20 it keeps the last
            // direction. At x 22 it heads left and keeps heading left until x drops below 5.
            if (transform.position.x > 20)
            {
                moveToRight = false;
            }
            else if(transform.position.x < 5)
            {
                moveToRight = true;
            }
            PlayMove();
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, moveToRight? 5 : -5, Target.value, 14, 0, Action.attack);
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            LinearTowardsV2(AlertTarget.transform.position, 1);
            if (DistanceXY(AlertTarget.transform.position) < 1)
            {
                gameObject.SetActive(false);
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 1))
                {
                    // Clearing the ignore list lets the blade hit targets again on the second leg
                    // of the sweep.
                    damager.ClearIgnoreList();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, moveToRight? 5 : -5, Target.value, 3, 1, Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 1))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
    }
    public void MoveToCombo(GameObject alertTarget)
    {
        // actionSelect 1 stops AutoDecision from starting new sweeps until SetStep sets it back to
        // 0.
        actionSelect = 1;
        AlertTarget = alertTarget;
        currentAction = Action.move;
    }
    public void SetStep()
    {
        actionSelect = 0;
    }
}
