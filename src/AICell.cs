/*
 * Runs a three-phase boss. AutoDecision picks the next move from the previous actionSelect and the
 * remaining hit points, then starts it. UpdateAction advances multi-step movements each frame
 * using currentAction and actionStep. Arena points are computed once in RogueInitSelf from the
 * spawn position, so later teleports and dashes land on fixed spots around it. actionSelect also
 * chains moves together and tells AnimBlinkExit where to reappear. Victory runs when
 * LevelManager.onLose fires, but only while the boss is enabled.
 */
using UnityEngine;

public class AICell : AIRogue
{
    [Header("AICell")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] GunnerVelocityDmg gunnerAttack;
    [SerializeField] Damager moveAttackDamager;
    /// <summary>
    /// Two teleport points: index 0 is the left point (spawn x − 17) and index 1 is the right point
    /// (spawn x + 2). They also serve as the left and right bounds for the spell teleport in
    /// UpdateAction.
    /// </summary>
    Vector2[] moveAttackV2;
    [SerializeField] DamagerTriggerKnockback jumpAttackDamager;
    [SerializeField] DamagerTriggerKnockback jumpJumpDamager;
    /// <summary>
    /// Dash end points, set slightly wider than the move attack points: spawn x − 19 and spawn x +
    /// 4.
    /// </summary>
    Vector2[] jumpJumpV2;
    /// <summary>
    /// Spawn x − 7.5, which is halfway between the two move attack points. Which side of it the
    /// player stands on decides which side the boss appears on.
    /// </summary>
    float midPointX;
    float playerX;
    [SerializeField] DamagerTriggerKnockback spellDamager;
    Vector2[] spellV2;
    /// <summary>
    /// A point 20 units above spawn. AnimBlinkOut parks the boss here between blinking out and
    /// blinking back in.
    /// </summary>
    Vector2 outP;

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled boss from reacting to
        // the static event.
        LevelManager.onLose += Victory;
    }
    void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    protected override void RogueInitSelf()
    {
        BossIntro(37);
        Iam3rdUnit();
        // Each damage value is a rounded fraction or multiple of thirdArcAtk. For example,
        // thirdArcAtk 40 gives 12 for the gunner, 20 for the move attack, 120 for the jump attack,
        // and 60 for both the jump-jump and the spell.
        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk * 0.3f));
        moveAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        wfsSpell1CD = new WaitForSeconds(30f);
        jumpAttackDamager.InitKnockback0(this, Mathf.RoundToInt(thirdArcAtk * 3f));
        // Cooldown waits are created once here. Phase 2 replaces this one with a 20 second wait.
        wfsSpellCD = new WaitForSeconds(15f);
        jumpJumpDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
        spellDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
        // Every arena point is an offset from the current position, so the boss must already stand
        // at its spawn when this runs. For example, spawn x 10 gives move points −7 and 12, and a
        // midpoint of 2.5.
        moveAttackV2 = new Vector2[2] { new Vector2(transform.position.x - 17f, transform.position.y), new Vector2(transform.position.x + 2f, transform.position.y) };
        jumpJumpV2 = new Vector2[2] { new Vector2(transform.position.x - 19f, transform.position.y), new Vector2(transform.position.x + 4f, transform.position.y) };
        midPointX = transform.position.x - 7.5f;
        spellV2 = new Vector2[2] { new Vector2(transform.position.x - 18f, transform.position.y), new Vector2(transform.position.x + 3f, transform.position.y) };
        outP = new Vector2(transform.position.x, transform.position.y + 20f);
    }
    public override void AutoDecision()
    {
        if(!DecAction) return;
        // Phases only move forward: 0 to 1 below 85% hit points, and 1 to 2 below 40%. Because of
        // the else-if, one call advances at most one phase. A hit from full health down to 30%
        // enters phase 1 now and phase 2 on the next decision.
        if(currentState == 0 && HpLessThan(0.85f))
        {
            currentState = 1;
        }
        else if(currentState == 1 && HpLessThan(0.4f))
        {
            currentState = 2;
            wfsSpellCD = new WaitForSeconds(20f);
        }
        // Phase 0 cycles 3 → 5 → 0, then picks 6 or 3 with equal chance. Any other previous value
        // restarts the cycle at 3.
        if(currentState == 0)
        {
            if(actionSelect == 3)
            {
                actionSelect = 5;
            }
            else if(actionSelect == 5)
            {
                actionSelect = 0;
            }
            else if(actionSelect == 0)
            {
                if(Random.Range(0, 2) < 1)
                {
                    actionSelect = 6;
                }
                else
                {
                    actionSelect = 3;
                }
            }
            else
            {
                actionSelect = 3;
            }
        }
        else if(currentState == 1)
        {
            // If the spell is ready and the player is within 4 units horizontally, the cooldown
            // restarts and the jump attack interrupts the chain. Otherwise the chain is 3 → 4 or 5
            // (even chance), 4 → 4 again one time in five or else 5, 5 → 7, and anything else → 3.
            if(spellEnable && DistanceAbsX(AlertTarget.transform.position) < 4f)
            {
                SpellCDStop();
                actionSelect = 2;
            }
            else if(actionSelect == 3)
            {
                if(Random.Range(0, 2) < 1)
                {
                    actionSelect = 4;
                }
                else
                {
                    actionSelect = 5;
                }
            }
            else if(actionSelect == 4)
            {
                if(Random.Range(0, 5) < 1)
                {
                    actionSelect = 4;
                }
                else
                {
                    actionSelect = 5;
                }
            }
            else if(actionSelect == 5)
            {
                actionSelect = 7;
            }
            else
            {
                actionSelect = 3;
            }
        }
        else if(currentState == 2)
        {
            // Phase 2 checks the move attack first, then the second jump attack, whenever their
            // cooldowns allow. When neither is ready it falls back to the same chain as phase 1.
            if(spell1Enable)
            {
                Spell1CDStop();
                actionSelect = 1;
            }
            else if(spellEnable)
            {
                SpellCDStop();
                actionSelect = 8;
            }
            else if(actionSelect == 3)
            {
                if(Random.Range(0, 2) < 1)
                {
                    actionSelect = 4;
                }
                else
                {
                    actionSelect = 5;
                }
            }
            else if(actionSelect == 4)
            {
                if(Random.Range(0, 5) < 1)
                {
                    actionSelect = 4;
                }
                else
                {
                    actionSelect = 5;
                }
            }
            else if(actionSelect == 5)
            {
                actionSelect = 7;
            }
            else
            {
                actionSelect = 3;
            }
        }
        
        if(actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if(actionSelect == 1)
        {
            PlayMoveAttack();
        }
        else if(actionSelect == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[3], transform.position);
            LookAtTarget(AlertTarget);
            PlayJumpAttack();
        }
        else
        if(actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        else if(actionSelect == 4)
        {
            PlaySpell();
            // The step value 0 and AI.Action.spell passed here match the spell branch of
            // UpdateAction, which continues this move.
            ActionMoveTowardsTargetOffsetNL(AI.Target.alertTarget, AI.Action.none, AI.Target.self, -3f, AI.Target.self, 0f, 0, AI.Action.spell);
        }
        else
        if(actionSelect == 5)
        {
            LookAtTarget(AlertTarget);
            // Actions 5 and 6 play the same blink. They differ only in where AnimBlinkExit places
            // the boss.
            PlayBlink();
        }
        else
        if(actionSelect == 6)
        {
            LookAtTarget(AlertTarget);
            PlayBlink();
        }
        else if(actionSelect == 7)
        {
            LookAtTarget(AlertTarget);
            PlayAttack_1();
        }
        else if(actionSelect == 8)
        {
            LookAtTarget(AlertTarget);
            PlayJumpAttack_1();
        }
    }
    public override void UpdateAction()
    {
        if(currentAction == AI.Action.jumpJump)
        {
            // If the player comes within 1 unit horizontally during the dash, step 1 starts as a
            // second segment. Otherwise the dash ends when actionPoint is reached.
            if(actionStep == 0)
            {
                if(DistanceAbsX(AlertTarget.transform.position) < 1f)
                {
                    PlayJumpJump_1();
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 7f, AI.Target.self, 0f, 1, AI.Action.jumpJump);
                }
                else
                if(StraightTowardsV2(actionPoint, 4f, 0f))
                {
                    currentAction = AI.Action.none;
                    PlayJumpJump_2();
                }
            }
            else if(actionStep == 1)
            {
                // Step 1 moves toward actionPoint with DecTowardsV2, starting at four times
                // moveSpeed with moveSpeed as its second argument. It ends the same way as step 0.
                if(DecTowardsV2(actionPoint, moveSpeed * 4f, moveSpeed))
                {
                    currentAction = AI.Action.none;
                    PlayJumpJump_2();
                }
            }
        }
        else if(currentAction == AI.Action.spell)
        {
            if(actionStep == 0)
            {
                if(StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = AI.Action.none;
                    playerX = AlertTarget.transform.position.x;
                    // The boss lands 2 units from the player. If the player is past the left
                    // bound, the boss lands to the player's right; past the right bound, to the
                    // player's left. Between the bounds, the boss lands on the side the player
                    // faces, so it ends up in front of the player.
                    if(playerX < moveAttackV2[0].x)
                    {
                        transform.position = new Vector2(AlertTarget.transform.position.x + 2f, AlertTarget.transform.position.y);
                    }
                    else if(playerX > moveAttackV2[1].x)
                    {
                        transform.position = new Vector2(AlertTarget.transform.position.x - 2f, AlertTarget.transform.position.y);
                    }
                    else
                    {
                        if(AlertTarget.GetComponent<Unit>().isFacingRight)
                        {
                            transform.position = new Vector2(AlertTarget.transform.position.x + 2f, AlertTarget.transform.position.y);
                        }
                        else
                        {
                            transform.position = new Vector2(AlertTarget.transform.position.x - 2f, AlertTarget.transform.position.y);
                        }
                    }
                    LookAtTarget(AlertTarget);
                    PlaySpell_1();
                }
            }
            else if(actionStep == 1)
            {
                if(StraightTowardsV2(actionPoint, 2f, 0f))
                {
                    currentAction = AI.Action.none;
                }
            }
        }
    }
    protected override void GetDamageAnim()
    {
        // The hurt reaction only plays while charState is oraora.
        if(charState == CharState.oraora) PlayDamageRandom();
    }
    // anim
    void AnimAttackFire()
    {
        // The integer overload of Random.Range excludes its upper bound, so the shot angle is 0 or
        // 1.
        gunnerAttack.shootAngle = Random.Range(0, 2);
        gunnerAttack.Fire(isFacingRight, null);
    }
    void AnimMoveAttackIn()
    {
        // The boss appears at the point on the far side from the player. A player left of
        // midPointX puts the boss at the right point.
        if(AlertTarget.transform.position.x < midPointX)
        {
            transform.position = moveAttackV2[1];
        }
        else
        {
            transform.position = moveAttackV2[0];
        }
        LookAtTarget(AlertTarget);
    }
    void AnimMoveAttackCharge()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[4], transform.position);
    }
    void AnimJumpAttackShake()
    {
        CameraShake(1f, 0.2f);
        // Invulnerability starts here. In this class it is cleared only in AnimJumpAttackExit.
        AIInvulnerableTrue();
    }
    void AnimJumpAttackExit()
    {
        AIInvulnerableFalse();
    }
    void AnimJumpAttackBlink()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[3], transform.position);
        // The boss lands 1 unit beside the player, on the side toward the arena midpoint.
        if(AlertTarget.transform.position.x > midPointX)
        {
            transform.position = new Vector2(AlertTarget.transform.position.x - 1f, AlertTarget.transform.position.y);
        }
        else
        {
            transform.position = new Vector2(AlertTarget.transform.position.x + 1f, AlertTarget.transform.position.y);
        }
    }
    void AnimJumpJumpDash()
    {
        if(isFacingRight)
        {
            // The dash heads for the end point on the side the boss faces. Step 0 of the jumpJump
            // branch in UpdateAction carries it on.
            ActionMoveTowardsV2(jumpJumpV2[1], AI.Action.none, jumpJumpV2[1], 0, AI.Action.jumpJump);
        }
        else
        {
            ActionMoveTowardsV2(jumpJumpV2[0], AI.Action.none, jumpJumpV2[0], 0, AI.Action.jumpJump);
        }
        Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
    }
    void AnimSpellMove()
    {
        ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 5f, AI.Target.self, 0f, 1, AI.Action.spell);
    }
    void AnimBlinkOut()
    {
        transform.position = outP;
    }
    void AnimBlinkExit()
    {
        // The reappearance point depends on the current actionSelect. A player left of the
        // midpoint sends the boss to the right-hand points, and the reverse otherwise. Action 5
        // lands 10 units from the player at the starting height rather than at a fixed point.
        if(AlertTarget.transform.position.x < midPointX)
        {
            if(actionSelect == 4)
            {
                transform.position = moveAttackV2[1];
            }
            else if(actionSelect == 5)
            {
                transform.position = new Vector2(AlertTarget.transform.position.x + 10f, initPosition.y);
            }
            else if(actionSelect == 6)
            {
                transform.position = spellV2[1];
            }
            else if(actionSelect == 8)
            {
                transform.position = moveAttackV2[1];
            }
        }
        else
        {
            if(actionSelect == 4)
            {
                transform.position = moveAttackV2[0];
            }
            else if(actionSelect == 5)
            {
                transform.position = new Vector2(AlertTarget.transform.position.x - 10f, initPosition.y);
            }
            else if(actionSelect == 6)
            {
                transform.position = spellV2[0];
            }
            else if(actionSelect == 8)
            {
                transform.position = moveAttackV2[0];
            }
        }
    }
    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(301);
        PlayIntro();
    }
    void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(302);
        currentAction = AI.Action.none;
        PlayVictory();
        // Restores the starting height and keeps the current x, so a victory during a jump or
        // blink shows the boss at ground level.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
    public override void Deathrattle()
    {
        // The base death handling runs before the defeat sound and knockback.
        base.Deathrattle();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        KnockbackLookAtMe();
    }
}
