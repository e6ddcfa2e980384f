/*
 * Short-lived minion: each enable faces the target and plays its intro. Its only decision is a
 * move-then-dash attack toward the alert target, which ends in PlayDeath when the dash reports
 * done or when the target is more than 15 x-units away.
 */
using UnityEngine;

public class AINDoulGeb : AI
{
    [Header("AINDoulGeb")]
    [SerializeField] Damager damagerAttack;

    protected override void Upgrade()
    {
        ThirdUpgradeBasic(0.02f);

        SetMoveSpeed(8);

        // With thirdArcAtk 10 the hit deals 10.
        damagerAttack.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1f));
    }

    void OnEnable()
    {
        LookAtTarget(AlertTarget);
        PlayIntro();
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;

        // Forces the single action every time, so the branch below always runs.
        actionSelect = 0;

        if (actionSelect == 0)
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, 0,
                Target.self, 0, 0, Action.attack);
        }
    }

    public override void UpdateAction()
    {
        switch (currentAction)
        {
            case Action.attack:
                if (actionStep == 0)
                {
                    // Checked before dashing, so a distant target ends the minion without a dash
                    // step.
                    if (DistanceAbsX(AlertTarget.transform.position) > 15)
                    {
                        currentAction = Action.none;
                        PlayDeath();
                        return;
                    }

                    if (DashTowardsPlayer(5))
                    {
                        currentAction = Action.none;
                        PlayDeath();
                    }
                }
                break;
        }
    }
}
