/*
 * Runs a crusher enemy that acts only while the player is in its room. It dashes toward the
 * player, then tracks the player's x at its own height until AnimAttackMove moves it to the slam.
 * It then falls by -7, and AnimGround later lifts it by 6 back to idle. The action's steps are
 * chained partly by UpdateAction and partly by those two methods, and RogueGoHome runs before
 * every step.
 */
using UnityEngine;

public class AIThwomp : AIRogue
{
    [Header("AIThwomp")]
    [SerializeField] private Damager damager;
    protected override void RogueInitSelf()
    {
        damager.SetDmg(thirdArcAtk);
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // Only one action exists, so the choice is fixed and the room check is what gates it.
        actionSelect = 0;
        if (PlayerInMyRoom() && actionSelect == 0)
        {
            PlayMove();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0f, AI.Target.self, 0f, 0, AI.Action.attack);
        }
    }
    public override void UpdateAction()
    {
        // Called on every UpdateAction, before the current step is advanced.
        RogueGoHome();
        if (currentAction == AI.Action.attack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-4, 1f))//attackrange
                {
                    PlayAttack();
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.alertTarget, 0f, AI.Target.self, 0f, 1, AI.Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                // Step 1 never ends by itself. On each call it re-aims at the target's current x
                // at the thwomp's own height and moves linearly. AnimAttackMove ends it by queuing
                // step 2.
                actionPoint = new Vector2(AlertTarget.transform.position.x, transform.position.y);
                LookAtTarget(AlertTarget);
                LinearTowardsV2(actionPoint, 1f);
            }
            else if (actionStep == 2)
            {
                // Step 2 creeps at 0.2 to a point offset by 1. On arrival it plays the slam and
                // queues step 3 at -7.
                if (StraightTowardsV2(actionPoint, 0.2f, 0f))
                {
                    PlaySlam();
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -7, 3, AI.Action.attack);
                }
            }
            else if (actionStep == 3)
            {
                // The fall runs at speed 3. Landing ends the action and spawns the ground effect
                // at the impact point.
                if (StraightTowardsV2(actionPoint, 3f, 0f))
                {
                    currentAction = AI.Action.none;
                    PlayGround();
                    Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
                }
            }
            else if (actionStep == 4)
            {
                if (StraightTowardsV2(actionPoint, 0.5f, 0f))
                {
                    currentAction = AI.Action.none;
                    PlayIdle();
                }
            }
        }
    }
    private void AnimAttackMove()
    {
        PlayAttack_1();
        // Queues attack step 2 with an offset of 1 from self, which hands control from step 1 to
        // step 2.
        ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, 1, 2, AI.Action.attack);
    }
    private void AnimGround()
    {
        Singleton<CommonEffectGunner>.Instance.Jump(transform.position);
        PlayMove();
        // Step 3 set the action to none, so this re-enters attack at step 4. It moves by 6 at
        // speed 0.5 and then idles.
        ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, 6, 4, AI.Action.attack);
    }
}
