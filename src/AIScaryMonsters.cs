/*
 * Drives a boss with a single move: it faces the target and jumps to a point offset 1 and 1 from
 * its own position, then hops again from step 1. It returns to idle only once the target is at
 * least 5 units away horizontally. Upgrade sets its health bar and speed, and a knockback hitbox
 * scaled to 1.5 times thirdArcAtk.
 */
using UnityEngine;


public class AIScaryMonsters : AI
{
    [Header("AIScaryMonsters")]
    [SerializeField] private DamagerTriggerKnockback attackDamager;
    private void OnEnable()
    {
        LevelManager.onLose += Victory;
    }
    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }
    #region override
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(52));
        Iam3rdUnit();
        ThirdUpgradeBasic();
        SetMoveSpeed(8);
        attackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }

        // The choice is fixed at 0, so every decision repeats the hop attack.
        actionSelect = 0;

        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 1, Target.self, 1, 0, Action.attack);
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // This passes step 1, so the next hop runs from step 1.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 1, Target.self, 1, 1, Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // Closer than 5 units, currentAction stays attack at step 1, so later ticks
                    // repeat this check without choosing a new point.
                    if (!(DistanceAbsX(AlertTarget.transform.position) < 5))
                    {
                        currentAction = Action.none;
                        PlayIdle();
                    }
                }
            }
        }
    }
    protected override void GetDamageAnim()
    {
        if (charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }
    #endregion
    #region dialogue
    public override void BossIntroEnter()
    {
        PlayIntro();
    }
    /// <summary>
    /// Subscribed to onLose, but it does nothing.
    /// </summary>
    private void Victory()
    {
    }
    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
        KnockbackLookAtMe();
    }
    #endregion
}
