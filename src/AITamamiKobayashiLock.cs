/*
 * Summoned enemy that patrols along x between 0 and 25, reversing only once past a bound; each
 * decision moves 3 units in the current direction toward y value 14, then 3 more toward y value 3,
 * then idles.
 */
using UnityEngine;

public class AITamamiKobayashiLock : AI
{
    [Header("AITamamiKobayashiLock"), SerializeField]
    private Damager attackDamager;

    private bool moveToRight = true;

    public void Init(int dmg)
    {
        attackDamager.SetDmg(dmg);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        if (transform.position.x > 25)
            moveToRight = false;
        else if (transform.position.x < 0)
            moveToRight = true;

        PlayMove();
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self , moveToRight ? 3 : -3, Target.value, 14, 0, Action.move);

    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 1))
                {
                    // Cleared between the two legs so the descent can hit a target already struck
                    // on the first leg.
                    attackDamager.ClearIgnoreList();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, moveToRight ? 3 : -3, Target.value, 3, 1, Action.move);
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
}
