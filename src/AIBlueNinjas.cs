/*
 * Runs a melee enemy through a fixed three-move rotation. AutoDecision reads the previous
 * actionSelect to choose the next move and starts it through ActionMoveTowardsTargetOffsetRoom.
 * UpdateAction then advances that action step by step until it returns to AI.Action.none. Contact
 * damage comes from damager, set from thirdArcAtk at init. When the ninja is above its target it
 * jumps down instead, and on death it lands on the platform below.
 */
using UnityEngine;

public class AIBlueNinjas : AIRogue
{
    [Header("AIBlueNinjas")]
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
        // Being more than one unit above the target overrides the rotation. After that intro,
        // actionSelect 0 falls to the last branch, so the cycle restarts at 1.
        if (transform.position.y > AlertTarget.transform.position.y + 1)
        {
            actionSelect = 0;
        }
        else if (actionSelect == 1)//上次出招是原地攻击
        {
            actionSelect = 2;
        }
        else if (actionSelect == 2)//上次出招是移动攻击
        {
            actionSelect = 3;
        }
        else//上次出招是跳跃攻击
        {
            actionSelect = 1;
        }


        if (actionSelect == 0)//跳跃进场
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 5, AI.Target.self, -11, 0, AI.Action.intro);
        }
        else if (actionSelect == 1)//使用原地攻击
        {
            // Within one unit horizontally the ninja attacks at once. Farther away it first closes
            // in, and the attack is played from attack step 0 in UpdateAction.
            if (DistanceAbsX(AlertTarget.transform.position) < 1f)
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 5, AI.Target.self, 0, 0, AI.Action.attack);
            }
        }
        else if (actionSelect == 2)//使用移动攻击
        {
            PlayMove();
            // With no target, this moves by the fixed offset and runs attack step 1, which ends in
            // idle once the point is reached.
            ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 5, AI.Target.self, 0, 1, AI.Action.attack);
        }
        else if (actionSelect == 3)//使用跳跃攻击
        {
            PlayJump();
            // Starts four hops under moveAttack. The first goes toward the target; the next three
            // are offsets from self that alternate -5, +5 and -5.
            ActionMoveTowardsTargetOffsetRoom(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 3f, AI.Target.self, 5, 0, AI.Action.moveAttack);
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == AI.Action.intro)//跳跃进场
        {
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 1f, 0f))
            {
                currentAction = AI.Action.none;
                PlayIdle();
            }
        }
        else if (currentAction == AI.Action.attack)//使用原地攻击
        {
            if (actionStep == 0)
            {
                // DashTowardsPlayer must return true before the attack plays. Until then this
                // branch repeats on every call.
                if (DashTowardsPlayer(0, 1f))
                {
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = AI.Action.none;
                    PlayIdle();
                }
            }
        }
        else if (currentAction == AI.Action.moveAttack)//使用跳跃攻击
        {
            if (actionStep == 0)
            {
                // Steps 0 to 2 each queue the next hop when they land, with step indices 1, 2 and
                // 3. Step 3 ends the action in idle.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, -5, 1, AI.Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, 5, 2, AI.Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetRoom(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, -5, 3, AI.Action.moveAttack);
                }
            }
            else if (actionStep == 3)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = AI.Action.none;
                    PlayIdle();
                }
            }
        }
    }

    public override void Deathrattle()
    {
        base.Deathrattle();
        // Casts 15 units down, hitting only the Platforms layer.
        RaycastHit2D hit = Physics2D.Raycast(
            transform.position,
            Vector2.down,
            15,
            1 << LayerMask.NameToLayer("Platforms"));
        // deathP sits one unit above the hit point. If nothing was hit, it sits at y 1.
        deathP = new Vector2(transform.position.x, hit.point.y + 1);
        PlayFall();
        StartCoroutine(RunAwayPlayDeath(1f));
    }
    
}
