/*
 * Simple enemy that, on each decision, walks toward the alert target and attacks once
 * DashTowardsPlayer reports it has reached the player.
 */
using UnityEngine;

public class AIZombie : AI
{
    #region Basic
    [Header("AIZombie")]
    [SerializeField] private Damager damager;

    protected override void Upgrade()
    {
        ThirdUpgradeBasic(0.02f);

        SetMoveSpeed(3);

        // Half of thirdArcAtk, rounded to even on halves: 25 gives 12.5, which becomes 12.
        damager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
    }

    private void OnEnable()
    {
        // Runs on every enable, so AlertTarget must already be set when the zombie is activated.
        LookAtTarget(AlertTarget);
        PlayIntro();
    }

    #endregion

    #region AI

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }

        actionSelect = 0;

        if (actionSelect == 0)
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetNL(
                Target.alertTarget, Action.none,
                Target.alertTarget, 0,
                Target.self, 0,
                0, Action.attack);
        }

    }

    public override void UpdateAction()
    {
        if (currentAction==Action.attack)
        {
            if (DashTowardsPlayer(0, 1))
            {
                currentAction = Action.none;
                PlayAttack();
            }
        }
    }

    #endregion
}
