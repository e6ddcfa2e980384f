/*
 * Drives a two-phase boss. AutoDecision advances actionSelect through a rotation that depends on
 * currentState, UpdateAction moves the boss through multi-step movements by actionStep, and the
 * Anim* methods teleport it or queue the next step. Dropping below half HP switches to phase 1
 * once, playing an intro trigger and retuning the jump projectile. Phase 1 swaps the ground attack
 * for two alternating teleport attacks, always slams, and adds a spell on a 30-second cooldown.
 * charID 7 selects different intro and death lines.
 */
using UnityEngine;

public class AIWamuu : AI
{

    [Header("AIWhiteAlbum")]
    [SerializeField] AudioClip[] bossSE;

    [SerializeField] DamagerTriggerKnockback[] attackDamager;
    [SerializeField] DamagerTriggerKnockback moveAttackDamager;
    [SerializeField] DamagerTriggerKnockback grappleDamager;
    [SerializeField] DamagerTriggerKnockback jumpAttackDamager;
    [SerializeField] GunnerVelocityDmg gunnerJumpJump;
    [SerializeField] DamagerTriggerKnockback spellDamager;


    /// <summary>
    /// Fixed point that AnimMove1Out moves the boss to.
    /// </summary>
    Vector2 outP = new Vector2(30, 30);

    /// <summary>
    /// Flipped before each phase 1 attack, so starting true makes the first one PlayAttack_2 and
    /// the next PlayAttack_1.
    /// </summary>
    bool attackAir = true;

    void Start()
    {
        // charID is read here because BossIntroEnter and Deathrattle branch on it.
        GetCharID();
        // Cached 30-second wait; SpellCD starts when the phase 1 spell is chosen.
        wfsSpellCD = new WaitForSeconds(30);
    }

    protected override void Upgrade()
    {

        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(31));


        ThirdUpgradeBasic();

        SetMoveSpeed(8);

        // With thirdArcAtk 10, the rounded damage is 25 per ground attack, 20 for the move and
        // jump attacks, 35 for the grapple, 15 per jumpJump projectile and 50 for the spell.
        attackDamager[0].InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));
        attackDamager[1].InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));
        moveAttackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2));
        grappleDamager.InitKnockback0(this, Mathf.RoundToInt(thirdArcAtk * 3.5f));
        jumpAttackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2));
        gunnerJumpJump.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        spellDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 5));
    }


    public override void AutoDecision()
    {

        if (!DecAction) { return; }
        // The phase check comes first in the chain, so the call that switches phase skips the
        // normal advance and runs branch 4 instead.
        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            actionSelect = 4;
            SetFloatState(1);
        }
        else if (actionSelect == -1) { actionSelect = 1; }
        else if (actionSelect == 0) { actionSelect = 1; }
        else if (actionSelect == 1) 
        {
            // In phase 0 the order is 0, 1, then 2 (slam) when the target is within 3 units on x,
            // then 3, 6 and back to 0. For example, at distance 5 the slam is skipped and the
            // order is 0, 1, 3, 6.
            if(currentState == 0) 
            {
                if(DistanceAbsX(AlertTarget.transform.position) > 3)
                    actionSelect = 3;
                else
                    actionSelect = 2;
            }
            else if(currentState == 1)
            {
                actionSelect = 2;
            }
        }
        else if (actionSelect == 2) { actionSelect = 3; }
        else if (actionSelect == 3) 
        {
            // Phase 1 always slams, giving 0, 1, 2, 3, then 5 when spellEnable is set (starting
            // the cooldown) or 6 otherwise; 5 leads to 6, and 6 returns to 0.
            if (currentState == 1 && spellEnable) 
            {
                StartCoroutine(SpellCD());
                actionSelect = 5;
            }
            else { actionSelect = 6; }
        }
        else if (actionSelect == 5) { actionSelect = 6; }
        else { actionSelect = 0; }

        if (actionSelect == 0) 
        {
            if (currentState == 0) 
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
            else if(currentState == 1) 
            {
                attackAir = !attackAir;
                if (attackAir)
                {
                    PlayAttack_1();
                }
                else 
                {
                    PlayAttack_2();
                }
            }
        }
        else if (actionSelect == 1) 
        { 
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if (actionSelect == 2) 
        {
            LookAtTarget(AlertTarget);
            PlaySlam();
        }
        else if (actionSelect == 3)
        {
            // Jumps to offset (2, 5). UpdateAction plays JumpAttack on arrival, and AnimJumpAttack
            // chooses the dive target for step 1.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, 2, Target.self, 5, 0, Action.jumpAttack);
        }
        else if (actionSelect == 4) 
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(146);
            LookAtTarget(AlertTarget);
            SetTriggerIntro1();
            // Resetting to 0 makes the next decision pick 1, so the phase 1 rotation starts from
            // its beginning; the gunner fields are retuned for the new phase.
            actionSelect = 0;
            gunnerJumpJump.raycastAccurate = 3;
            gunnerJumpJump.angleDistance = 20;
        }
        else if (actionSelect == 5) 
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
            Singleton<DialogueBox>.Instance.StartDialogue(148);
            PlaySpell();
        }
        else if (actionSelect == 6)
        {
            if (currentState == 0)
            {
                // Phase 0 uses movement steps, a jump to (-2, 7) and then a drop by (-2, -7);
                // phase 1 plays PlayJumpJump_1, whose Anim* methods teleport the boss.
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -2, Target.self, 7, 0, Action.jumpJump);
            }
            else if(currentState == 1) 
            {
                PlayJumpJump_1();
            }
        }


    }


    public override void UpdateAction()
    {
        if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // After the dash arrives, a 5-unit offset is queued for step 1, which closes in
                // with DecTowardsV2 at 2.5 times moveSpeed before the follow-up attack.
                if (DashTowardsPlayer(1, 2.5f)) 
                {
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (DecTowardsV2(actionPoint, moveSpeed * 2.5f, 3))
                {
                    currentAction = Action.none;
                    PlayMoveAttack_1();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayJumpAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 3))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // The animation starts at the apex, and the descent step is queued in the same
                    // frame.
                    PlayJumpJump();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -7, 1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
    }


    void AnimMove1Out() { transform.position = outP; }

    void AnimAttack1Move()
    {
        // Appears directly above the target, 6 units over the starting ground height.
        transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 6);
    }

    void AnimAttack1Exit()
    {
        // Lands 2 units right of the target, clamped to initPosition.x - 19 through + 3; with
        // initPosition.x 0 and the target at 2, 4 clamps to 3.
        float f = Mathf.Clamp(AlertTarget.transform.position.x + 2, initPosition.x - 19, initPosition.x + 3);
        transform.position = new Vector2(f, initPosition.y);
    }
    void AnimAttack2Move()
    {

        // Reappears 4 units from the target on the side the boss was already on, with the same
        // clamp.
        if (transform.position.x > AlertTarget.transform.position.x)
        {
            float f = Mathf.Clamp(AlertTarget.transform.position.x + 4, initPosition.x - 19, initPosition.x + 3);
            transform.position = new Vector2(f, initPosition.y);
        }
        else
        {
            float f = Mathf.Clamp(AlertTarget.transform.position.x - 4, initPosition.x - 19, initPosition.x + 3);
            transform.position = new Vector2(f, initPosition.y);
        }



        LookAtTarget(AlertTarget);
    }

    /// <summary>
    /// Queues moveAttack at step 0 again with a 10-unit offset.
    /// </summary>
    void AnimMoveAttackExit() { ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self,10, Target.self, 0, 0, Action.moveAttack); }

    void AnimSlamMove()
    {


        // Drops straight onto the target's x at ground height.
        transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y);
    }

    void AnimJumpAttack()
    {
        // When facing the target within 3 units on x, it dives 5 forward and 5 down. When facing
        // it but farther away, it dives to the target's x, and when facing away it uses the
        // 5-forward offset.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            if (Mathf.Abs(transform.position.x - AlertTarget.transform.position.x) < 3) 
            {
                ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, -5, 1, Action.jumpAttack);
            }
            else 
            { 
                ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, 0, Target.self, -5, 1, Action.jumpAttack);
            }

        }
        else
        {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, -5, 1, Action.jumpAttack);
        }
    }


    void AnimJumpJumpMove()
    {
        // -7.5 is the midpoint of the -18 to +3 positions, so the boss appears on the side away
        // from the target. For example, a target at initPosition.x sends the boss to x - 18, 5
        // units up.
        if (AlertTarget.transform.position.x > initPosition.x - 7.5f)
        {
            transform.position = new Vector2(initPosition.x - 18, initPosition.y + 5);
        }
        else
        {
            transform.position = new Vector2(initPosition.x + 3, initPosition.y + 5);
        }
        LookAtTarget(AlertTarget);
    }
    void AnimJumpJumpFire() 
    {
        // Fires in the current facing direction and passes the target's transform; phase 1 changes
        // raycastAccurate and angleDistance before this runs.
        gunnerJumpJump.Fire(isFacingRight, AlertTarget.transform);
    }
    void AnimJumpJumpBack()
    {
        
        // Lands 1 unit nearer the middle than AnimJumpJumpMove placed it, using the same split.
        if (AlertTarget.transform.position.x > initPosition.x - 7.5f)
        {
            transform.position = new Vector2(initPosition.x - 17, initPosition.y);
        }
        else
        {
            transform.position = new Vector2(initPosition.x + 2, initPosition.y);
        }
        LookAtTarget(AlertTarget);
    }


    void AnimSpellMove() 
    {
        // Moves 1 unit right of the start point and faces back toward it.
        transform.position = new Vector2(initPosition.x + 1, initPosition.y);
        LookAtVector2(initPosition);
    }

    void AnimSpellFire()
    {
        CameraShake(3, 0.2f);
        
    }

    public override void BossIntroEnter()
    {
        // charID 7 swaps both the clip and the dialogue index.
        if(charID == 7) 
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(143);
        }
        else 
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(145);
        }

        PlayIntro();
    }

    public override void Deathrattle()
    {
        transform.position = new Vector2(transform.position.x, initPosition.y);
        if (charID == 7)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            Singleton<DialogueBox>.Instance.StartDialogue(144);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(147);
        }
        // onVictory fires after the death line has started.
        LevelManager.onVictory?.Invoke();
    }
}
