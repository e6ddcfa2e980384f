/*
 * Runs a boss that cycles its choices in a fixed order, 0 then 1 then 2, then 3 when the spell
 * cooldown is ready or 0 otherwise, with a forced spell once it drops below half health until the
 * lock is summoned. Moves use fixed arena coordinates from the readonly vectors, and UpdateAction
 * walks each queued move through its actionStep stages, clearing currentAction before each Play
 * call. The Anim methods fire gunners, spawn pooled jump-attack hazards, teleport for the
 * jump-jump move and summon the AITamamiKobayashiLock. While enabled it listens for
 * LevelManager.onLose to play its victory pose.
 */
using UnityEngine;

public class AITamamiKobayashi : AI
{
    /// <summary>
    /// attackV2 holds two approach spots on either side of midPX; jumpJumpV2 holds the walk-off
    /// point, a teleport point 21 units higher and the return point; jumpJumpShootPoint holds the
    /// three gunner positions.
    /// </summary>
    private readonly Vector2[] attackV2 = new Vector2[] { new Vector2(8f, 4f), new Vector2(17f, 4f) };
    private readonly Vector2[] jumpJumpV2 = new Vector2[] { new Vector2(30f, 4f), new Vector2(30f, 25f), new Vector2(15f, 4f) };
    private readonly Vector2[] jumpJumpShootPoint = new Vector2[] { new Vector2(27f, 3.5f), new Vector2(27f, 8.5f), new Vector2(27f, 6f) };
    private readonly Vector2 spellRight = new Vector2(30f, 4f);
    private readonly float midPX = 12.5f;

    [Header("AITamamiKobayashi"), SerializeField]
    private AudioClip[] bossSE;

    [SerializeField]
    private GunnerVelocityDmg attackGunner;

    [SerializeField]
    private SimpleObjectPooler jumpAttackPooler;
    private int jumpAttackTimes = 0;

    [SerializeField]
    private GunnerVelocityDmg jumpJumpGunner;
    [SerializeField]
    private GunnerVelocity jumpJumpGunnerFX;

    [SerializeField]
    private AITamamiKobayashiLock aiTamamiKobayashiLock;
    /// <summary>
    /// Stays true after the first summon, so the forced spell happens once.
    /// </summary>
    private bool spelled = false;
    private int lockDmg;

    private void OnEnable()
    {
        LevelManager.onLose += Victory;
    }

    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    protected override void Upgrade()
    {
        Iam3rdUnit();
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(41));
        ThirdUpgradeBasic(1);
        attackGunner.Init(Mathf.RoundToInt(thirdArcAtk));
        jumpJumpGunner.Init(Mathf.RoundToInt(thirdArcAtk));
        lockDmg = Mathf.RoundToInt(thirdArcAtk * 2);
        // The spell cooldown wait is 25 seconds; SpellCD is started in AutoDecision when choice 3
        // is taken.
        wfsSpellCD = new WaitForSeconds(25);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
            return;

        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(332);
        }

        // Until AnimSpellSummon sets spelled, every phase 1 decision picks the spell; otherwise
        // the choice follows the previous one: 0 to 1, 1 to 2, 2 to 3 or 0, and 3 or 4 back to 0.
        if (!spelled && currentState == 1)
            actionSelect = 4;
        else if (actionSelect == 0)
            actionSelect = 1;
        else if (actionSelect == 1)
            actionSelect = 2;
        else if (actionSelect == 2)
        {
            if (spellEnable)
            {
                // The cooldown starts when the move is chosen, not when it ends.
                StartCoroutine(SpellCD());
                actionSelect = 3;
            }
            else
            {
                actionSelect = 0;
            }
        }
        else
            actionSelect = 0;

        if (actionSelect == 0)
        {
            // attack
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            PlayMove();
            // Heads to the approach spot across midPX: from x 20 it goes to (8, 4), from x 5 to
            // (17, 4), queued as attack step 3, which dashes at the target on arrival.
            if (transform.position.x > midPX)
                ActionMoveTowardsV2(attackV2[0], Action.none, attackV2[0], 3, Action.attack);
            else
                ActionMoveTowardsV2(attackV2[1], Action.none, attackV2[1], 3, Action.attack);
        }
        else if (actionSelect == 2)
        {
            // Reset so AnimJumpAttackFire spreads its hazards from the centre again.
            jumpAttackTimes = 0;
            // Farther than 5 units, the boss first walks to the target's x offset by -5 and jumps
            // from there in step 0; otherwise it jumps straight to the target's x, 5 up.
            if (DistanceAbsX(AlertTarget.transform.position) > 5)
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -5, Target.self, 0, 0, Action.jumpAttack);
            }
            else
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, 5, 1, Action.jumpAttack);
            }
        }
        else if (actionSelect == 3)
        {
            PlayMove();
            // use P0 to move 
            // use P1 to jump then jump gun (P2 guidline)
            ActionMoveTowardsV2(jumpJumpV2[0], Action.none, jumpJumpV2[0], 0, Action.jumpJump);
        }
        else if (actionSelect == 4)
        {
            LookAtVector2(spellRight);
            PlaySpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // After the step 3 dash, PlayAttack_1 starts; AnimAttack1Jump rises 3 as step 1,
                // the landing drops 3 as step 2, so the boss ends 4 units over in x at its
                // starting height.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    PlayAttack_1();
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -3, 2, Action.attack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayGround();
                    Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
                }
            }
            else if (actionStep == 3)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    PlayDash();
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2, Target.self, 0, 0, Action.attack);
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    PlayJump();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 0, Target.self, 5, 1, Action.jumpAttack);
                }
            }
            if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayJumpAttack();
                }
            }
            else if (actionStep == 2)
            {
                // Step 2 comes from AnimJumpAttackSlam, a drop of 5 that undoes the 5-unit rise.
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    currentAction = Action.none;
                    PlayJumpAttack_1();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                // Reaching the walk-off point (30, 4) teleports the boss to (30, 25) facing (15,
                // 4); phase 1 plays the JumpJump_1 variant.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    transform.position = jumpJumpV2[1];
                    LookAtVector2(jumpJumpV2[2]);
                    if (currentState == 1)
                        PlayJumpJump_1();
                    else
                        PlayJumpJump();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
    }

    protected override void GetDamageAnim()
    {
        if (charState == CharState.oraora)
            PlayDamageRandom();
    }

    void AnimAttackFire()
    {
        attackGunner.Fire(isFacingRight);
    }

    void AnimAttack1Jump()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, 3, 1, Action.attack);
        Singleton<CommonEffectGunner>.Instance.Jump(transform.position);
    }

    void AnimJumpAttackSlam()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0, Target.self, -5, 2, Action.jumpAttack);
    }

    void AnimJumpAttackFire()
    {
        // Phase 0 fires only three volleys, for jumpAttackTimes 0 to 2; phase 1 has no limit. Each
        // volley puts two pooled hazards 5 below the boss, mirrored in x and 1.5 farther out per
        // volley: volley 0 at ±0.5, volley 2 at ±3.5.
        if (currentState == 0 && jumpAttackTimes > 2)
            return;

        GameObject a = jumpAttackPooler.GetPooledGameObject();
        a.transform.position = new Vector3(transform.position.x + 0.5f + (jumpAttackTimes * 1.5f), transform.position.y - 5);
        a.GetComponentInChildren<Damager>().SetDmg(thirdArcAtk);
        a.SetActive(true);
        GameObject b = jumpAttackPooler.GetPooledGameObject();
        b.transform.position = new Vector3(transform.position.x - 0.5f - (jumpAttackTimes * 1.5f), transform.position.y - 5);
        b.GetComponentInChildren<Damager>().SetDmg(thirdArcAtk);
        b.SetActive(true);
        jumpAttackTimes++;
    }

    void AnimJumpJump()
    {
        // One gunner is moved between two shot points and fired at each, so each position must be
        // set before its Fire; all shots pass false as the facing flag.
        jumpJumpGunner.transform.position = jumpJumpShootPoint[0];
        jumpJumpGunner.Fire(false);
        jumpJumpGunner.transform.position = jumpJumpShootPoint[1];
        jumpJumpGunner.Fire(false);
        jumpJumpGunnerFX.transform.position = jumpJumpShootPoint[2];
        jumpJumpGunnerFX.Fire(false);
    }

    void AnimJumpJumpBack()
    {
        // Teleports back to (30, 4) and walks to (15, 4) as jumpJump step 1, which ends in idle.
        transform.position = jumpJumpV2[0];
        PlayMove();
        ActionMoveTowardsV2(jumpJumpV2[2], Action.none, jumpJumpV2[2], 1, Action.jumpJump);
    }

    void AnimSpellSummon()
    {
        // The lock is placed at the boss and given lockDmg before Rebirth; setting spelled ends
        // the forced spell choice.
        aiTamamiKobayashiLock.gameObject.transform.position = transform.position;
        aiTamamiKobayashiLock.Init(lockDmg);
        aiTamamiKobayashiLock.Rebirth();
        spelled = true;
    }

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(331);
        PlayIntro();
    }

    private void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        Singleton<DialogueBox>.Instance.StartDialogue(334);
        currentAction = Action.none;
        PlayVictory();
        // Dropping the current move and snapping y to initPosition.y keeps the victory pose at the
        // starting height even if it came mid-jump.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(335);
        KnockbackLookAtMe();
        aiTamamiKobayashiLock.gameObject.SetActive(false);
    }
}
