/*
 * Boss whose only decision is a jump attack. After it jumps, animation events make it chase the
 * alert target's x at its own height and then slam back down; landing plays the follow-up
 * animation and a ground effect. Progress lives in currentAction and actionStep, which the
 * animation events set; clearing currentAction pauses UpdateAction between phases. Upgrade scales
 * the knockback damager from thirdArcAtk, and death raises the level's victory event.
 */
using UnityEngine;

public class AIDaruma : AI
{
    [Header("AIDaruma")]
    [SerializeField] DamagerTriggerKnockback attackDamager;

    protected override void Upgrade()
    {
        ThirdUpgradeBasic(1);
        // Knockback damage is twice thirdArcAtk rounded to the nearest int; for example, 3.3 gives
        // 6.6, which rounds to 7.
        attackDamager.InitKnockback0(this, Mathf.RoundToInt(thirdArcAtk * 2));
    }

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // Selects 0, the jump branch, which starts the attack sequence.
        actionSelect = 0;
        if (actionSelect == 0)
        {
            PlayJump();
            Singleton<CommonEffectGunner>.Instance.Jump(transform.position);
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0, Target.self, 6f, 0, Action.attack);
        }
        else if (actionSelect == 1)
        {
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Cleared so that UpdateAction idles until the AnimAttackMove event resumes
                    // the attack at step 1.
                    currentAction = Action.none;
                    PlayAttack();
                }
            }
            else if (actionStep == 1)
            {
                // Re-aimed every frame, so the chase follows the target horizontally while keeping
                // the boss's current height.
                actionPoint = new Vector2(AlertTarget.transform.position.x, transform.position.y);
                StraightTowardsV2(actionPoint, 1f, 0);
            }
            else if (actionStep == 2)
            {
                // Step 2 was queued by AnimAttackSlam; reaching its point ends the attack with the
                // landing animation.
                if (StraightTowardsV2(actionPoint, 3f, 0))
                {
                    currentAction = Action.none;
                    PlayAttack_1();
                    Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
                }
            }
        }
    }

    void AnimAttackMove()
    {
        // Animation event that resumes the attack in the chase step.
        actionStep = 1;
        currentAction = Action.attack;
    }

    void AnimAttackLock()
    {
        // Animation event that stops the chase by leaving the attack action.
        currentAction = Action.none;
    }

    void AnimAttackSlam()
    {
        // Queues step 2 with a -6 offset that mirrors the +6 of the opening jump.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0, Target.self, -6f, 2, Action.attack);
    }

    public override void BossIntroEnter()
    {
        PlayIntro();
    }

    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
    }
}
