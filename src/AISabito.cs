/*
 * Drives a three-phase melee boss. AutoDecision picks the next move from HP and distance,
 * UpdateAction advances the chosen action one actionStep at a time, and the methods prefixed Anim
 * start dashes and open guard windows. The Action and step number passed to each ActionMoveTowards
 * call pick which UpdateAction branch runs next, so steps chain from 0 to 1, and the guard
 * counters in Damageable jump to step 2. getDamageTrigger is the shared guard flag: while it is
 * set, Damageable turns strong frontal hits into a guard and a counter move instead of damage.
 * initPosition is stored when the intro lands and is the floor height that landing, Victory and
 * Deathrattle return to.
 */
using UnityEngine;

public class AISabito: AI
{
    [Header("AISabito")]
    [SerializeField] private AudioClip[] bossSE;
    /// <summary>
    /// Fired in the boss's facing direction each time Damageable guards a hit.
    /// </summary>
    [SerializeField] private GunnerPosition guardEffect;
    [SerializeField] private DamagerTriggerKnockback attackDamager;
    /// <summary>
    /// Limits the ground attack to one follow-up swing. AutoDecision clears it when it starts an
    /// attack, and the step-1 branch sets it when it plays the second swing.
    /// </summary>
    private bool attackTwice;
    [SerializeField] private DamagerTriggerKnockback moveAttackDamager;
    [SerializeField] private DamagerTriggerKnockback jumpAttackDamager;
    [SerializeField] private DamagerTriggerKnockback spellDamager;
    /// <summary>
    /// Gate for the close-range spell strike. It is set when the strike fires or when a spell is
    /// guarded, and AnimSpell clears it, so the strike fires at most once per clear.
    /// </summary>
    private bool spellAttack;
    [SerializeField] private Sprite stone;

    /// <summary>
    /// Route of the spell action. Index 0 is where the boss is placed when the spell starts, and
    /// each later index is visited in turn as actionStep climbs from 1 to 9. The step-9 check in
    /// UpdateAction depends on this array holding exactly ten points.
    /// </summary>
    private readonly Vector2[] spellPoint = new Vector2[]
    {
        new Vector2(-2f, 5f),
        new Vector2(27f, 7f),
        new Vector2(-2f, 9f),
        new Vector2(-4f, 4f),
        new Vector2(29f, 5f),
        new Vector2(29f, 10f),
        new Vector2(-2f, 4f),
        new Vector2(27f, 4f),
        new Vector2(-3f, 12f),
        new Vector2(-4f, 4f)
    };

    protected void OnEnable()
    {
        // Victory runs when the level reports a loss. It is paired with the removal in OnDisable
        // so that a disabled boss stops reacting to the event.
        LevelManager.onLose += Victory;
    }

    protected void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(38));
        Iam3rdUnit();
        PlayIntro();
        ThirdUpgradeBasic(1f);
        // All four damagers hit for 1.5 times thirdArcAtk, rounded; for example, thirdArcAtk 10
        // gives 15. Only the move attack uses the second knockback init.
        attackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
        moveAttackDamager.InitKnockback2(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
        jumpAttackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
        spellDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
        wfsSpellCD = new WaitForSeconds(25f);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // Phase changes are checked in order, and at most one happens per decision. A single hit
        // that drops HP from 100% to 40% therefore advances only to state 1 here, and to state 2
        // on the next decision.
        if (currentState == 0 && HpLessThan(0.95f))
        {
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(7);
        }
        else if (currentState == 1 && HpLessThan(0.55f))
        {
            currentState = 2;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(8);
        }
        else if (currentState == 2 && HpLessThan(0.2f))
        {
            currentState = 3;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(9);
        }
        float distanceX = DistanceAbsX(AlertTarget.transform.position);
        // Once HP is below half and spellEnable is set, the spell takes priority over the normal
        // cycle. SpellCD is started at the moment the spell is chosen.
        if (spellEnable && HpLessThan(0.5f))
        {
            StartCoroutine(SpellCD());
            actionSelect = 3;
        }
        else if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 1)
        {
            // After a jump attack, the boss follows with the move attack only when the target is
            // under 6 units away in X; for example, a distance of 4 gives 2. Otherwise, and after
            // a move attack or a spell, the cycle returns to the ground attack.
            if (distanceX < 6f)
            {
                actionSelect = 2;
            }
            else
            {
                actionSelect = 0;
            }
        }
        else
        {
            actionSelect = 0;
        }
        if (actionSelect == 0)
        {
            attackTwice = false;
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            // Jumps halfway to the target in X and 6 units up; a target 10 units away gives an
            // offset of 5. The dive itself is aimed in the jumpAttack step-0 branch.
            float whereToMove = distanceX / 2f;
            getDamageTrigger = false;
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, whereToMove, Target.self, 6f, 0, Action.jumpAttack);
        }
        else if (actionSelect == 2)
        {
            getDamageTrigger = false;
            PlayMoveAttack();
            // Starts the move attack with an X offset of -2 from the boss. AnimMoveAttack1 later
            // sends step 1 toward the target.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2f, Target.self, 0f, 0, Action.moveAttack);
        }
        else if (actionSelect == 3)
        {
            PlayJump();
            // Rises 15 units straight up. On arrival, the spell branch's step 0 teleports the boss
            // to spellPoint[0].
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 0f, Target.self, 15f, 0, Action.spell);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.intro)
        {
            if (actionStep == 0)
            {
                // AnimIntro1 sets the first intro point. On arrival, the boss drops 5 units with a
                // 1.5 X offset as step 1.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1.5f, Target.self, -5f, 1, Action.intro);
                }
            }
            else if (actionStep == 1 && JumpTowardsV2(actionPoint, 1f))
            {
                // The intro ends with decisions disabled, and the landing spot is stored as
                // initPosition for every later return to the floor.
                DecAction = false;
                SetInitPosition();
                currentAction = Action.none;
                PlayGround();
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // If the target comes within 0.5 in X during the dash, the boss stops dashing and
                // swings, sliding 3.5 further as step 1. Otherwise it swings when it reaches the
                // end of the dash that AnimAttack set.
                if (DistanceAbsX(AlertTarget.transform.position) < 0.5f)
                {
                    getDamageTrigger = false;
                    PlayAttack_2();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 3.5f, Target.self, 0f, 1, Action.attack);
                }
                else if (StraightTowardsV2(actionPoint, 2f))
                {
                    currentAction = Action.none;
                    getDamageTrigger = false;
                    PlayAttack_2();
                }
            }
            else if (actionStep == 1)
            {
                if (DecTowardsV2(actionPoint, moveSpeed))
                {
                    currentAction = Action.none;
                    // The second swing happens only once, because attackTwice is false only after
                    // AutoDecision has started the attack.
                    if (!attackTwice)
                    {
                        attackTwice = true;
                        LookAtTarget(AlertTarget);
                        PlayAttack_1();
                    }
                }
            }
            else if (actionStep == 2 && DecTowardsV2(actionPoint, moveSpeed))
            {
                currentAction = Action.none;
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    PlayJumpAttack();
                    // Dives onto the target's X when facing it, and otherwise 4 units along X from
                    // itself. Both dives drop 6 units, and the guard flag stays open during the
                    // dive.
                    if (IsFacingV2(AlertTarget.transform.position))
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 0f, Target.self, -6f, 1, Action.jumpAttack);
                    }
                    else
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4f, Target.self, -6f, 1, Action.jumpAttack);
                    }
                    getDamageTrigger = true;
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 2f))
                {
                    currentAction = Action.none;
                    PlayJumpAttack_1();
                }
            }
            else if (actionStep == 2)
            {
                // Steps 2 and 3 follow a guard counter. After the hop, the boss drops back to the
                // stored floor height; for example, from y 8 with initPosition.y 4 the offset is
                // -4.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    float offset = initPosition.y - base.transform.position.y;
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, offset, 3, Action.jumpAttack);
                }
            }
            else if (actionStep == 3 && JumpTowardsV2(actionPoint, 1f))
            {
                currentAction = Action.none;
                PlayGround();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            // Step 0 is the windup move. Step 1 is the lunge that AnimMoveAttack1 sends.
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 1f))
            {
                currentAction = Action.none;
                PlayMoveAttack_1();
            }
            if (actionStep == 1 && StraightTowardsV2(actionPoint, 2f))
            {
                currentAction = Action.none;
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 2f))
                {
                    // The boss is teleported to the first spell point and then flies to
                    // spellPoint[1] as step 1, with the guard flag up.
                    base.transform.position = spellPoint[0];
                    PlaySpell();
                    ActionMoveTowardsV2(spellPoint[1], Action.none, spellPoint[1], 1, Action.spell);
                    getDamageTrigger = true;
                }
            }
            else
            {
                // Within 1.5 units of the target, the spell strike plays once, and it stays
                // blocked until AnimSpell clears spellAttack.
                if (DistanceXY(AlertTarget.transform.position) < 1.5f && !spellAttack)
                {
                    spellAttack = true;
                    PlaySpell_1();
                }
                if (StraightTowardsV2(actionPoint, 4f))
                {
                    // actionStep doubles as the index of the current spellPoint, so the route ends
                    // after reaching index 9, the last of the ten points.
                    if (actionStep == 9)
                    {
                        currentAction = Action.none;
                        PlayIdle();
                        return;
                    }
                    actionStep++;
                    Vector2 vector = spellPoint[actionStep];
                    ActionMoveTowardsV2(vector, Action.none, vector, actionStep, Action.spell);
                }
            }
        }
    }

    protected override void GetDamageAnim()
    {
        // Damage animations play only in the oraora state; in any other state, no damage animation
        // is started here.
        if (charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // A boss with no HP left takes no more damage.
        if (CurrentHP <= 0)
        {
            return false;
        }
        // A guard needs all four conditions: decisions active, the guard flag set, damage above
        // thirdArcAtk, and the boss facing the attacker. With thirdArcAtk 10 and the flag up, a
        // 10-damage hit goes through and an 11-damage hit is guarded.
        if (DecAction && getDamageTrigger && damage > thirdArcAtk && IsFacingV2(attackerV2))
        {
            PersistentSingleton<SoundManager>.Instance.PlaySeGuard(base.transform.position);
            // Each action answers a guard with its own counter and closes the flag, so the next
            // hit lands. The melee actions back off by 2 as step 2, the jump attack hops back and
            // up into step 2, and the spell plays its guard animation and blocks the spell strike.
            if (currentAction == Action.attack)
            {
                getDamageTrigger = false;
                PlayMoveAttack_2();
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, 0f, 2, Action.attack);
            }
            else if (currentAction == Action.jumpAttack)
            {
                getDamageTrigger = false;
                PlayJumpJump();
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, 2f, 2, Action.jumpAttack);
            }
            else if (currentAction == Action.moveAttack)
            {
                getDamageTrigger = false;
                PlayMoveAttack_2();
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, 0f, 2, Action.attack);
            }
            else if (currentAction == Action.spell)
            {
                getDamageTrigger = false;
                spellAttack = true;
                PlaySpell_2();
            }
            CameraShake(0.2f, 0.05f);
            guardEffect.Fire(isFacingRight);
            // Guarded hits deal no damage.
            return false;
        }
        return true;
    }

    private void AnimAttack()
    {
        // Opens the guard window and dashes 25 units along X as step 0 of the attack. The step-0
        // branch stops the dash early if the target comes within 0.5.
        getDamageTrigger = true;
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 25f, Target.self, 0f, 0, Action.attack);
        Singleton<CommonEffectGunner>.Instance.Dash(base.transform.position, isFacingRight);
    }

    public void AnimMoveAttack1()
    {
        getDamageTrigger = true;
        // The lunge distance is the X gap to the target clamped to the range 2 to 6: a gap of 1
        // gives 2, 4 stays 4, and 9 gives 6.
        float whereToMove = Mathf.Clamp(DistanceAbsX(AlertTarget.transform.position), 2f, 6f);
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, whereToMove, Target.self, 0f, 1, Action.moveAttack);
    }

    public void AnimMoveAttack2ShieldFalse()
    {
        // Closes the guard window partway through the move attack.
        getDamageTrigger = false;
    }

    public void AnimSpell()
    {
        // Re-arms both the spell strike and the guard for the current spell pass.
        spellAttack = false;
        getDamageTrigger = true;
    }

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(6);
        PlayIntro1();
    }

    private void AnimIntro1()
    {
        // Enables decisions so the intro action can run; UpdateAction disables them again when the
        // intro lands.
        DecAction = true;
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1.5f, Target.self, 2f, 0, Action.intro);
    }

    private void Victory()
    {
        // Cancels the current action and snaps the boss to floor height, so a win in mid-air does
        // not leave it floating.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
        Singleton<DialogueBox>.Instance.StartDialogue(13);
        currentAction = Action.none;
        PlayVictory();
        base.transform.position = new Vector2(base.transform.position.x, initPosition.y);
    }

    public override void Deathrattle()
    {
        // Signals the level victory, snaps the boss to floor height, and swaps the scene object
        // named stone to the stone sprite.
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        Singleton<DialogueBox>.Instance.StartDialogue(10);
        base.transform.position = new Vector2(base.transform.position.x, initPosition.y);
        GameObject.Find("stone").GetComponent<SpriteRenderer>().sprite = stone;
    }
}
