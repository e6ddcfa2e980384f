/*
 * Runs a two-phase boss that picks its next move in AutoDecision, carries multi-step moves forward
 * each frame in UpdateAction, and advances them from the Anim* hooks, which are named for
 * animation events. RogueInitSelf scales the damage of the hitboxes and the spell from
 * thirdArcAtk. It also spawns a separate AICrucibleKnightGunner. Bolts cast during the spell are
 * counted in spellCount and paid out by that gunner on the next decision. Damageable turns strong
 * frontal hits into a parry that counterattacks instead of taking damage, and Bulwark is raised
 * for approach phases and dropped when the strike starts.
 */
using UnityEngine;

public class AICrucibleKnight : AIRogue
{
    [Header("AICrucibleKnight")]
    [SerializeField]
    private AudioClip[] bossSE;
    [SerializeField]
    private GunnerVelocity gunnerAttack;
    [SerializeField]//atk*3
    private DamagerTriggerKnockback damagerFire;
    [SerializeField]//atk*2.5
    private DamagerTriggerKnockback damagerMoveAttack;
    [SerializeField]//atk*2
    private Damager damagerJumpAttack;
    [SerializeField]
    private GunnerPosition guardEffect;
    [SerializeField]//atk*2
    private DamagerTriggerKnockback damagerJumpJump;
    [SerializeField]//atk*1
    private GunnerVelocityDmg gunnerSpell;
    [SerializeField]
    private GameObject AICrucibleKnightGunnerGo;
    private AICrucibleKnightGunner aICrucibleKnightGunner;
    [SerializeField]//atk*1
    private SimpleObjectPooler poolerSpell;
    /// <summary>
    /// Counts bolts fired by AnimSpell1Fire since the last decision. AutoDecision hands the count
    /// to the gunner and resets it to 0, so a spell that fired 3 bolts is followed by a 3-bolt
    /// rain.
    /// </summary>
    private int spellCount;
    /// <summary>
    /// Damageable can parry only while this is set; with it off, every hit on a living knight is
    /// accepted.
    /// </summary>
    [SerializeField]
    private bool beParry;

    /// <summary>
    /// onLose is a static event, so the handler is removed in OnDisable to keep the event from
    /// reaching a disabled knight.
    /// </summary>
    private void OnEnable()
    {
        LevelManager.onLose += Victory;
    }

    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    protected override void RogueInitSelf()
    {
        BossIntro(54);
        Iam3rdUnit();
        // Each damage is a multiple of thirdArcAtk rounded to a whole number. With thirdArcAtk 30,
        // the fire hitbox deals 90, the move attack 75 (rounded from 75.0), each jump hitbox 60
        // and the spell 30.
        damagerFire.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 3));
        damagerMoveAttack.InitKnockback2(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));
        damagerJumpAttack.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
        damagerJumpJump.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2));
        gunnerSpell.Init(Mathf.RoundToInt(thirdArcAtk * 1));

        // The gunner is a separate root object that shares poolerSpell for its bolts, and it fires
        // only when AutoDecision passes it a spellCount.
        aICrucibleKnightGunner = Instantiate(AICrucibleKnightGunnerGo).GetComponent<AICrucibleKnightGunner>();
        aICrucibleKnightGunner.InitDmg(Mathf.RoundToInt(thirdArcAtk * 1), poolerSpell);
        // Created once here and reused each time the spell cooldown starts in AutoDecision.
        wfsSpellCD = new WaitForSeconds(25);
    }

    public override void AutoDecision() 
    {
        if (!DecAction) return;

        // The phase switch is one-way: once HP falls below half, currentState stays 1 and the
        // spell and the close attack become possible.
        if (HpLessThan(0.5f) && currentState == 0)
        {
            currentState = 1;
        }

        //special1
        if (currentState == 1 && spellEnable)
        {
            // In phase 1 the spell takes priority whenever spellEnable is set. On the next
            // decision, actionSelect 4 falls to the final else and the cycle resumes at 2.
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else if (actionSelect == 2)
        {
            //move 1 and attack 1
            if (currentState == 1 && DistanceAbsX(AlertTarget.transform.position) < 7)
            {
                // The next action depends on the previous one. Phase 0 loops 2, 3, 1, 2. In phase
                // 1, with the target within 7 units, a 2 is followed by 0 and then 3, which
                // inserts the close attack before the jump.
                actionSelect = 0;
            }
            else
            {
                actionSelect = 3;
            }
        }
        else if (actionSelect == 0)   //attack 1 --> jump jump
        {
            actionSelect = 3;
        }
        else if (actionSelect == 3)    //? --> move back and attack 2
        {
            actionSelect = 1;
        }
        else //move back and attack 2 or none --> attack 1 jumpjump
        {
            actionSelect = 2;
        }

        // The payout runs after the new action is chosen, so the rain falls while the knight
        // begins its next move.
        if(spellCount > 0)
        {
            aICrucibleKnightGunner.Fire(AlertTarget, spellCount);
            spellCount = 0;
        }


        if (actionSelect == 0)  //attack 1
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            // Indexes 0, 1, 2, 3, 5 and 6 of bossSE are read across the class, so the array needs
            // at least 7 clips.
            PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[6], transform.position);
            LookAtTarget(AlertTarget);
            // Bulwark stays on during the approach and is cleared in UpdateAction or
            // AnimMoveAttackMove when the strike begins.
            Bulwark = true;
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            // Within 5 units, the jump attack starts in place. Farther away, the knight walks with
            // Bulwark up towards a point offset -3 from the target, and the dash in UpdateAction
            // launches the jump.
            if (DistanceAbsX(AlertTarget.transform.position) < 5)
            {
                PlayJumpAttack();
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 2, AI.Target.self, 0, 0, AI.Action.jumpAttack);
            }
            else
            {
                Bulwark = true;
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, -3, AI.Target.self, 0, 1, AI.Action.jumpAttack);
            }
        }
        else if (actionSelect == 3) //jump jump
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        else if (actionSelect == 4) 
        {
            LookAtTarget(AlertTarget);
            PlaySpell1();
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == AI.Action.moveAttack)
        {
            if (actionStep == 1)
            {
                // DashTowardsPlayer reports arrival, and only then is Bulwark dropped and the
                // strike played. AnimMoveAttack_1 then starts the follow-up move.
                if (DashTowardsPlayer(-1, 1.5f))
                {
                    currentAction = AI.Action.none;
                    Bulwark = false;
                    PlayMoveAttack_1();
                }
            }
            else if (actionStep == 2)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    // Each branch ends by setting currentAction to none, which stops UpdateAction
                    // from moving the knight until a new action is started.
                    currentAction = AI.Action.none;
                }
            }
        }
        else if (currentAction == AI.Action.jumpAttack)
        {
            if (actionStep == 0)    //move back
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    currentAction = AI.Action.none;
                }
            }
            else if (actionStep == 1)
            {
                if (DashTowardsPlayer(-3, 1))
                {
                    currentAction = AI.Action.none;
                    Bulwark = false;
                    PlayJumpAttack();
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 2, AI.Target.self, 0, 0, AI.Action.jumpAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    currentAction = AI.Action.none;
                }
            }
        }
        else if (currentAction == AI.Action.jumpJump)
        {
            if (actionStep == 0)    //move back
            {
                if (StraightTowardsV2(actionPoint, 2))
                {
                    currentAction = AI.Action.none;
                    // Landing from the first hop chains a second jumpJump move straight away, so
                    // this attack travels twice.
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 1, AI.Target.self, 0, 1, AI.Action.jumpJump);
                }
            }
            else if(actionStep == 1)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    currentAction = AI.Action.none;
                }
            }
        }
        else if (currentAction == AI.Action.spell)
        {
            if (actionStep == 0)    
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    currentAction = AI.Action.none;
                    PlaySpell_1();
                }
            }
            if (actionStep == 1)    
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = AI.Action.none;
                    // The second jump lands with a ground effect at the knight's position.
                    PlaySpell_2();
                    Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
                }
            }
        }
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // A dead knight rejects every further hit.
        if (CurrentHP <= 0) return false;

        // A parry needs all four conditions: the knight between actions, beParry on, a hit
        // strictly above thirdArcAtk and the attacker in front. With thirdArcAtk 40, a frontal hit
        // of 60 is parried and a hit of 40 lands.
        if (DecAction && beParry && damage > thirdArcAtk && IsFacingV2(attackerV2))
        {
            PersistentSingleton<SoundManager>.Instance.PlaySeGuard(transform.position);
            PlayJumpAttack_1();
            ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, -2, AI.Target.self, 0, 2, AI.Action.jumpAttack);
            CameraShake(0.2f, 0.05f);
            guardEffect.Fire(isFacingRight);
            // Returning false discards the hit. The counter jump attack, camera shake and guard
            // effect take the place of the damage.
            return false;
        }
        else
        {
            return true;
        }
    }
    protected override void GetDamageAnim()
    {
        // A damage animation starts only in the oraora state; in every other state this method
        // plays nothing.
        if(charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }

    private void AnimIntroSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
    }
    private void AnimAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
    }
    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight);
    }
    /// <summary>
    /// Facing the target and within 2 units, the knight strikes at once. Facing but farther, it
    /// starts the dash handled in UpdateAction. With the target behind, it strikes without turning.
    /// </summary>
    private void AnimMoveAttackMove()
    {
        if (IsFacingV2(AlertTarget.transform.position))
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                Bulwark = false;
                PlayMoveAttack_1();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.alertTarget, 0, AI.Target.self, 0, 1, AI.Action.moveAttack);
            }
        }
        else   //move towards
        {
            Bulwark = false;
            PlayMoveAttack_1();
        }
    }
    private void AnimMoveAttack_1()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 2, AI.Target.self, 0, 2, AI.Action.moveAttack);
    }

    private void AnimJumpAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
    }

    private void AnimJumpJump()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[3], transform.position);
        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 4, AI.Target.self, 0, 0, AI.Action.jumpJump);
        Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
    }

    private void AnimSpell1Fire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[5], transform.position);
        // Integer Random.Range excludes its maximum, so each bolt leaves at 85 to 94 degrees. Each
        // call adds one to spellCount for the gunner's follow-up.
        gunnerSpell.shootAngle = Random.Range(85,95);
        gunnerSpell.Fire(true);
        spellCount++;
    }


    public override void BossIntroEnter()
    {
        PlayIntro();
    }

    private void Victory() 
    {
        // Clearing the action stops UpdateAction from moving the knight during the victory
        // animation.
        currentAction = AI.Action.none;
        PlayVictory();
    }

    public override void Deathrattle()
    {
        base.Deathrattle();
        KnockbackLookAtMe();
    }
}
