/*
 * Enemy that, once decisions are allowed, heads for a point offset from the alert target and
 * switches itself off on arrival. Upgrade sets its speed and its contact damage, which equals
 * thirdArcAtk.
 */
using UnityEngine;

public class AIPostBox : AI
{
    [Header("AIPostBox")]
    [SerializeField] private Damager attackDamager;

    protected override void Upgrade()
    {
        ThirdUpgradeBasic(0.02f);

        SetMoveSpeed(5);

        attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1f));
    }

    public override void AutoDecision()
    {
        //剧情期间无法操作
        if (!DecAction)
        {
            return;
        }

        actionSelect = 0;

        if (actionSelect == 0)
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 30, Target.self, 0f, 0, Action.attack);
        }
    }

    public override void UpdateAction()
    {
        if(currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // Step 0 of the attack action ends the unit itself: reaching actionPoint
                // deactivates the GameObject rather than starting a strike.
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
