/*
 * A sword knight that raises Bulwark while closing distance and drops it to attack. When alerted
 * beyond 3 units on x, it moves toward the target with Bulwark set; within 3 units, it faces the
 * target and attacks. The approach clears Bulwark before each attack. AnimAttack plays the swing
 * sound and starts a 2-unit move from itself, which the step-1 branch carries out.
 */
using UnityEngine;

public class AISwordKnights : AIRogueKnight
{
    [Header("AISwordKnights")]
    [SerializeField] private AudioClip attack;
    [SerializeField] private DamagerTriggerKnockback damager = null;

    protected override void RogueInitSelf()
    {
        damager.InitKnockback1(this, thirdArcAtk);
    }
    protected override void IamInAlertDecision()
    {
        
        // Bulwark is true only while approaching; every path in this class that reaches PlayAttack
        // sets it false first.
        if (DistanceAbsX(AlertTarget.transform.position) > 3f)
        {
            Bulwark = true;
            PlayMove();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0, AI.Target.self, 0, 0, AI.Action.attack);
        }
        else
        {
            Bulwark = false;
            LookAtTarget(AlertTarget);
            PlayAttack();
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
                // Both exits from the approach lower Bulwark before attacking, whether cut short
                // by an obstacle or finished by the dash.
                if (RayWall() || RayCliff())
                {
                    Bulwark = false;
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
                else if (DashTowardsPlayerRougeRoom(-2, 1))
                {
                    Bulwark = false;
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
            }
            else if (actionStep == 1)
            {
                // The lunge ends on an obstacle or on arrival without starting another attack.
                if (RayWall() || RayCliff())
                {
                    currentAction = AI.Action.none;
                }
                else if (StraightTowardsV2(actionPoint, 4, 0))
                {
                    currentAction = AI.Action.none;
                };
            }
        }
        RoguePatrol();
    }
    private void AnimAttack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(attack, transform.position);
        // A 2-unit offset from itself, a quarter of the spear knight's 8.
        ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 2f, AI.Target.self, 0, 1, AI.Action.attack);
    }
}
