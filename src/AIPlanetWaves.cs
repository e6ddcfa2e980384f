/*
 * Runs a boss with two phases split at half HP. In phase 0 AutoDecision picks at random among a
 * close attack, a charge to an arena edge and a jumping strike. In phase 1 a charge is always
 * followed by a grab, and a projectile drops above the player whenever spellEnable allows.
 * UpdateAction advances multi-step movements by actionStep, and animation events (Anim*) start
 * charges and moves at set frames.
 */
using UnityEngine;

public class AIPlanetWaves : AI
{
    /// <summary>
    /// Midpoint of the two charge endpoints: (1 + 24) / 2 = 12.5.
    /// </summary>
    readonly float midPX = 12.5f;
    /// <summary>
    /// Left and right charge endpoints.
    /// </summary>
    Vector2[] moveAttackV2 = new Vector2[2] {new Vector2(1f, 4f), new Vector2(24f, 4f)};

    [Header("AIPlanetWaves")]
    [SerializeField] AudioClip[] bossSE;

    [SerializeField] Damager attackDamager;
    [SerializeField] Damager moveAttackDamager;
    /// <summary>
    /// Set in phase 1 by AnimMoveAttack. It decides which edge the second and third legs of the
    /// charge head for.
    /// </summary>
    bool moveToRightFirst;
    [SerializeField] DamagerTriggerKnockback jumpAttackDamager;
    [SerializeField] DamagerTriggerCatch jumpJumpCatch;
    [SerializeField] DamagerTriggerKnockback jumpJumpDamager;
    [SerializeField] GunnerVelocityDmg gunnerSpell;
    
    /// <summary>
    /// Most damage values are rounded, which rounds halves to even, but jumpAttackDamager
    /// truncates. With thirdArcAtk 9 the attack deals 4 and the spell shot 18. With 9.3 the cast
    /// gives 18 from 18.6, where rounding would give 19.
    /// </summary>
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(49));
        GetCharID();
        Iam3rdUnit();
        ThirdUpgradeBasic(1f);
        SetMoveSpeed(8);
        attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        moveAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2f));
        jumpAttackDamager.InitKnockback1(this, (int)(thirdArcAtk * 2f));
        jumpJumpCatch.InitCatch(this, Mathf.RoundToInt(thirdArcAtk), 0.5f);
        jumpJumpDamager.InitKnockback5(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));
        gunnerSpell.Init(Mathf.RoundToInt(thirdArcAtk * 2f));
        wfsSpellCD = new WaitForSeconds(5);
    }

    public override void AutoDecision()
    {
        if (DecAction == false)
        {
            return;
        }
        // The first call below 50% HP switches phase and casts at once.
        if(currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            actionSelect = 5;
        }
        else if(currentState == 0)
        {
            actionSelect = Random.Range(0, 3);
        }
        else if(currentState == 1)
        {
            // After a charge (1 or 3) it always grabs. Otherwise it picks 0–3, and since 1 and 3
            // both charge, a charge comes up half the time.
            if(actionSelect == 1 || actionSelect == 3)
            {
                actionSelect = 4;
            }
            else
            {
                actionSelect = Random.Range(0, 4);
            }
        }

        // Drops the spell shot from y 18 above the player's x, then starts SpellCD.
        if(currentState == 1 && spellEnable)
        {
            StartCoroutine(SpellCD());
            gunnerSpell.transform.position = new Vector2(AlertTarget.transform.position.x, 18f);
            gunnerSpell.Fire(true);
        }
        if(actionSelect == 0)
        {
            if(DistanceAbsX(AlertTarget.transform.position) < 3f)
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -2f, Target.self, 0f, 0, Action.attack);
            }
        }
        else if(actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if(actionSelect == 2)
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 3f, Target.self, 5f, 0, Action.jumpAttack);
        }
        else if(actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if(actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        else if(actionSelect == 5)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(383);
            PlaySpell();
        }
    }

    public override void UpdateAction()
    {
        // Step 0 dashes in and swings. Step 1 is set by AnimAttackMove and slides at half speed
        // toward a point offset 2 from the boss.
        if(currentAction == Action.attack)
        {
            if(actionStep == 0)
            {
                if(DashTowardsPlayer(-1, 1f))
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    PlayAttack();
                }
            }
            else if(actionStep == 1)
            {
                if(StraightTowardsV2(actionPoint, 0.5f, 0f))
                {
                    currentAction = Action.none;    
                }
            }
        }
        else if(currentAction == Action.moveAttack)
        {
            // Phase 0 uses step 0 only: one pass to an edge. Phase 1 runs steps 1 → 2 → 3. For
            // example, starting at x 20 (> 12.5) it goes to x 1, then x 24, then x 1. At each turn
            // it clears the damager's ignore list so each pass can hit again.
            if(actionStep == 0)
            {
                if(StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = Action.none;
                    PlayMoveAttack_2();
                }
            }
            else if(actionStep == 1)
            {
                if(StraightTowardsV2(actionPoint, 3f, 0f))
                {
                    if(moveToRightFirst)
                    {
                        ActionMoveTowardsV2(transform.position, Action.none, moveAttackV2[0], 2, Action.moveAttack);
                    }
                    else
                    {
                        ActionMoveTowardsV2(transform.position, Action.none, moveAttackV2[1], 2, Action.moveAttack);
                    }
                    moveAttackDamager.ClearIgnoreList();
                }
            }
            else if(actionStep == 2)
            {
                if(StraightTowardsV2(actionPoint, 3f, 0f))
                {
                    if(moveToRightFirst)
                    {
                        ActionMoveTowardsV2(transform.position, Action.none, moveAttackV2[1], 3, Action.moveAttack);
                    }
                    else
                    {
                        ActionMoveTowardsV2(transform.position, Action.none, moveAttackV2[0], 3, Action.moveAttack);
                    }
                    moveAttackDamager.ClearIgnoreList();
                }
            }
            else if(actionStep == 3)
            {
                if(StraightTowardsV2(actionPoint, 3f, 0f))
                {
                    currentAction = Action.none;
                    PlayMoveAttack_2();
                }
            }
        }
        else if(currentAction == Action.jumpAttack)
        {
            if(actionStep == 0)
            {
                // At the top of the jump, if it faces the player from more than 3 away, it dives
                // toward the player's x. Otherwise it drops at an offset 3 from itself. Both
                // descend by 5.
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    float distanceAbsX = Mathf.Abs(transform.position.x - AlertTarget.transform.position.x);
                    if(IsFacingV2(AlertTarget.transform.position) && distanceAbsX > 3f)
                    {
                        PlayJumpAttack();
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, 0f, Target.self, -5f, 1, Action.jumpAttack);
                    }
                    else
                    {
                        PlayJumpAttack();
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3f, Target.self, -5f, 1, Action.jumpAttack);
                    }
                }
            }
            else if(actionStep == 1)
            {
                if(StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if(currentAction == Action.jumpJump)
        {
            if(actionStep == 0)
            {
                // Grab run: if the catch damager holds a unit at arrival it plays the follow-up
                // with a camera shake, otherwise it lands.
                if(DashTowardsPlayer(0, 2f))
                {
                    currentAction = Action.none;
                    
                    if(jumpJumpCatch.GetLastUnit() != null)
                    {
                        PlayJumpJump_1();
                        CameraShake(1f, .2f);
                    }
                    else
                    {
                        PlayGround();
                    }
                }
            }
        }
    }

    public override void GetDamageDash()
    {
        DashDamage(jumpAttackDamager);
    }
    /// <summary>
    /// Only the oraora state plays a damage animation here.
    /// </summary>
    protected override void GetDamageAnim()
    {
        if(charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }

    void AnimAttackMove()
    {
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 2f, Target.self, 0f, 1, Action.attack);
    }
    void AnimAttackClear()
    {
        attackDamager.ClearIgnoreList();
    }
    void AnimMoveAttack()
    {
        // Phase 0 charges to the edge on the player's side of the boss. Phase 1 charges to the
        // edge opposite the boss's current half and records that choice for the later legs.
        if(currentState == 0)
        {
            PlayMoveAttack_1();
            if(transform.position.x > AlertTarget.transform.position.x)
            {
                ActionMoveTowardsV2(transform.position, Action.none, moveAttackV2[0], 0, Action.moveAttack);
            }
            else
            {
                ActionMoveTowardsV2(transform.position, Action.none, moveAttackV2[1], 0, Action.moveAttack);
            }
        }
        else if(currentState == 1)
        {
            PlayMoveAttack_1();
            if(transform.position.x > midPX)
            {
                ActionMoveTowardsV2(transform.position, Action.none, moveAttackV2[0], 1, Action.moveAttack);
                moveToRightFirst = false;
            }
            else
            {
                ActionMoveTowardsV2(transform.position, Action.none, moveAttackV2[1], 1, Action.moveAttack);
                moveToRightFirst = true;
            }
        }
    }
    /// <summary>
    /// Starts the grab run at step 0, aimed 5 from the boss.
    /// </summary>
    void AnimJumpJump()
    {
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5f, Target.self, 0f, 0, Action.jumpJump);
    }
    public override void BossIntroEnter()
    {
        // charID 6 gets its own voice, dialogue and game-event animation 2. Every variant then
        // plays PlayIntro.
        if(charID == 6)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(380);
            Singleton<GameEvent>.Instance.PlayAnim(2);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(382);
        }
        PlayIntro();
    }

    public override void Deathrattle()
    {
        // Victory is announced before the death voice plays.
        LevelManager.onVictory?.Invoke();
        if(charID == 6)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            Singleton<DialogueBox>.Instance.StartDialogue(384);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        }
        KnockbackLookAtMe();
    }

}
