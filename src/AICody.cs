/*
 * Runs a two-phase boss. AutoDecision picks moves mostly at random and either plays them directly
 * or starts a movement. UpdateAction then walks currentAction through numbered actionStep stages
 * each frame until the boss lands and PlayGround is called. Some stages are started from animation
 * handlers such as AnimAttack1Jump and AnimJumpJump_Jump, which set the step values that
 * UpdateAction follows. absX is a scratch field shared by both methods.
 */
using UnityEngine;

public class AICody : AIRogue
{
    [Header("AICody")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] Damager attackDamager;
    [SerializeField] DamagerTriggerKnockback attackDamager1;
    [SerializeField] GunnerVelocityDmg gunnerMoveAttack;
    [SerializeField] DamagerTriggerKnockback jumpAttackDamager;
    [SerializeField] DamagerTriggerKnockback jumpJumpDamager;
    [SerializeField] GunnerVelocityDmg gunnerSpell;
    
    

    float absX;

    protected override void RogueInitSelf()
    {
        BossIntro(53);
        Iam3rdUnit();
        // Damages scale from thirdArcAtk and are rounded. For example, 40 gives 20 for the attack,
        // 60 for the attack knockback, 20 for the move attack shot, 80 for the jump attack, and
        // 100 each for the jump-jump and the spell.
        attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        attackDamager1.InitKnockback2(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
        gunnerMoveAttack.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        jumpAttackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2));
        jumpJumpDamager.InitKnockback6(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));
        gunnerSpell.Init(Mathf.RoundToInt(thirdArcAtk * 2.5f));
    }

    public override void AutoDecision()
    {
        if(!DecAction) return;
        // The switch to phase 1 happens once, below half hit points, and never reverts.
        if(currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
        }

        if(currentState == 0)
        {
            // Random.Range over integers excludes the upper bound. Phase 0 therefore picks 0 to 2,
            // and phase 1 picks 0 to 3.
            actionSelect = Random.Range(0, 3);
        }
        else if(currentState == 1)
        {
            // In phase 1, a move attack (1) or a jump-jump (3) is always followed by the spell
            // (4).
            if(actionSelect == 1 || actionSelect == 3)
            {
                actionSelect = 4;
            }
            else
            {
                actionSelect = Random.Range(0, 4);
            }
        }

        if(actionSelect == 0)
        {
            // Within 1.5 units the boss attacks at once. Otherwise it walks toward the player, and
            // step 0 of the attack branch in UpdateAction finishes the approach.
            if(DistanceAbsX(AlertTarget.transform.position) < 1.5f)
            {
                LookAtTarget(AlertTarget);
                if(currentState == 0)
                {
                    PlayAttack();
                }
                else
                {
                    PlayAttack_1();
                }
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, -1f, AI.Target.self, 0f, 0, AI.Action.attack);
            }
        }
        else
        if(actionSelect == 1)
        {
            // When the player is within 5 units nothing is played. actionSelect still becomes 1,
            // though, so in phase 1 the next decision is still the spell.
            if(DistanceAbsX(AlertTarget.transform.position) > 5f)
            {
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
                LookAtTarget(AlertTarget);
                if(currentState == 0)
                {
                    PlayMoveAttack();
                }
                else
                {
                    PlayMoveAttack_1();
                }
            }
        }
        else if(actionSelect == 2)
        {
            PlayJumpAttack_1();
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 3f, AI.Target.self, 4f, 0, AI.Action.jumpAttack);
        }
        else if(actionSelect == 3)
        {
            // Under 2 units apart, the jump-jump plays in place. From 2 to under 10, the boss
            // first jumps toward the player using step 2. At 10 or more, nothing happens this
            // decision.
            absX = Mathf.Abs(transform.position.x - AlertTarget.transform.position.x);
            if(absX < 2f)
            {
                LookAtTarget(AlertTarget);
                PlayJumpJump_1();
            }
            else if(absX < 10f)
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 3f, AI.Target.self, 2f, 2, AI.Action.jumpJump);
            }
        }
        else if(actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            LookAtTarget(AlertTarget);
            PlaySpell();
        }
    }
    
    public override void UpdateAction()
    {
        if(currentAction == AI.Action.attack)
        {
            if(actionStep == 0)
            {
                // After the dash reports arrival, the phase decides which attack animation plays.
                if(DashTowardsPlayer(-1, 1f))
                {
                    currentAction = AI.Action.none;
                    LookAtTarget(AlertTarget);
                    if(currentState == 0)
                    {
                        PlayAttack();
                    }
                    else
                    {
                        PlayAttack_1();
                    }
                }
            }
            else
            if(actionStep == 1)
            {
                // Steps 1 and 2 follow AnimAttack1Jump. The boss rises 5 units and moves 1
                // forward, then drops 5 units, and PlayGround is called on landing.
                if(JumpTowardsV2(actionPoint, 2f))
                {
                    PlayAttack_2();
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -5f, 2, AI.Action.attack);
                }
            }
            else
            if(actionStep == 2)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = AI.Action.none;
                    PlayGround();
                }
            }
        }
        else if(currentAction == AI.Action.jumpAttack)
        {
            if(actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    PlayJumpAttack();
                    // The landing point is chosen by facing and distance. Facing away, or closer
                    // than 3, the boss lands 3 ahead. Farther than 10, it lands 10 ahead.
                    // Otherwise it lands on the player's x. For example, a player 6 units away in
                    // front gives a landing on the player's x, 4 below the peak.
                    if(!IsFacingV2(AlertTarget.transform.position))
                    {
                        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, -4f, 1, AI.Action.jumpAttack);
                    }
                    else
                    {
                        absX = Mathf.Abs(transform.position.x - AlertTarget.transform.position.x);
                        if(absX < 3f)
                        {
                            ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, -4f, 1, AI.Action.jumpAttack);
                        }
                        else if(absX > 10f)
                        {
                            ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 10f, AI.Target.self, -4f, 1, AI.Action.jumpAttack);
                        }
                        else
                        {
                            ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.alertTarget, 0f, AI.Target.self, -4f, 1, AI.Action.jumpAttack);
                        }
                    }
                }
            }
            else
            if(actionStep == 1)
            {
                if(StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = AI.Action.none;
                    PlayGround();
                }
            }
        }
        else if(currentAction == AI.Action.jumpJump)
        {
            // Steps 0 and 1 come from AnimJumpJump_Jump: the boss goes up 4, comes down 4, then
            // lands. Steps 2 and 3 come from AutoDecision's approach: the boss hops 3 forward and
            // 2 up, then descends, and PlayJumpJump_1 follows the landing.
            if(actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -4f, 1, AI.Action.jumpJump);
                }
            }
            else if(actionStep == 1)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = AI.Action.none;
                    PlayGround();
                }
            }
            else
            if(actionStep == 2)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, -2f, 3, AI.Action.jumpJump);
                }
            }
            else if(actionStep == 3)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = AI.Action.none;
                    PlayJumpJump_1();
                }
            }
        }
    }

    public override void GetDamageDash()
    {
        // Dash contact damage reuses the jump attack damager, so it uses that damager's damage and
        // knockback.
        DashDamage(jumpAttackDamager);
    }

    protected override void GetDamageAnim()
    {
        if(charState == CharState.oraora) PlayDamageRandom();
    }

    // anim
    void AnimAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
    }
    void AnimAttack1Jump()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        // This starts step 1 of the attack branch, which UpdateAction then follows with step 2.
        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 1f, AI.Target.self, 5f, 1, AI.Action.attack);
    }
    void AnimMoveAttackFire()
    {
        gunnerMoveAttack.Fire(isFacingRight, null);
    }
    void AnimJumpJump_Jump()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        PlayJumpJump();
        // This sets up step 0 of the jumpJump branch: a rise of 4 units in place.
        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, 4f, 0, AI.Action.jumpJump);
    }
    void AnimSpellFire()
    {
        gunnerSpell.Fire(isFacingRight, null);
    }
    public override void BossIntroEnter()
    {
        PlayIntro();
    }
    public override void Deathrattle()
    {
        // The base death handling runs before the knockback.
        base.Deathrattle();
        KnockbackLookAtMe();
    }
}
