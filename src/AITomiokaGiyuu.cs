/*
 * Drives a boss that cycles through a fixed order of dash and jump attacks, and adds a guarded
 * spell whenever spellEnable allows. AutoDecision picks the next action, and UpdateAction moves
 * the boss through the chosen movement frame by frame using actionStep. The Anim* methods queue
 * the next movement step or teleport the boss. During the spell, Damageable turns hits into MP
 * loss instead of HP loss, and emptying MP ends the guard with a counterattack. HP thresholds at
 * 70% and 40% each raise currentState once, with a voice clip and dialogue.
 */
using UnityEngine;

public class AITomiokaGiyuu : AI
{
    [Header("AITomiokaGiyuu")]
    [SerializeField] AudioClip[] hpAudio;
    [SerializeField] BossMP bossMP; 

    [SerializeField] DamagerTriggerKnockback attackDamager;
    [SerializeField] Damager moveAttackDamager;
    [SerializeField] Damager spell1Damager;
    [SerializeField] DamagerTriggerKnockback jumpAttackDamager;

    /// <summary>
    /// True after the spell was just chosen, so AutoDecision never picks the spell twice in a row
    /// even if spellEnable stays true.
    /// </summary>
    bool preSpell;

    public GunnerPosition guardEffect;
    /// <summary>
    /// Flips on each blocked hit so consecutive blocks alternate guard animations; because it
    /// starts false, the first block uses SetTriggerGuard1.
    /// </summary>
    private bool animGuard;

    void Start()
    {
        Iam3rdUnit();
        // Caches an 8-second wait in the inherited wfsSpellCD field; Damageable starts SpellCD
        // when the guard MP runs out.
        wfsSpellCD = new WaitForSeconds(8);
    }

    /// <summary>
    /// Subscribing only while enabled keeps a disabled boss from reacting; Victory runs when
    /// LevelManager.onLose fires.
    /// </summary>
    private void OnEnable() { LevelManager.onLose += Victory; }

    private void OnDisable() { LevelManager.onLose -= Victory; }

    protected override void Upgrade() 
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(33));
        bossMP.SetMpSlider(Singleton<SliderBoss>.Instance.InitMpSlider());
        ThirdUpgradeBasic();
        // Guard MP capacity is 10% of MaximumHP, read after ThirdUpgradeBasic has run; for
        // example, 1000 HP gives 100 MP.
        bossMP.SetMaxMpMax(Mathf.RoundToInt(MaximumHP * 0.1f));

        // Damage scales from thirdArcAtk and is rounded to an int: with 10 it gives 20 for the
        // attack and jump attack, 10 for the move attack and 15 for spell1.
        attackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2));
        moveAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1));
        spell1Damager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        jumpAttackDamager.InitKnockback2(this, Mathf.RoundToInt(thirdArcAtk * 2));
    }

    public override void AutoDecision()
    {
        // Returning before touching actionSelect means the rotation resumes where it stopped once
        // DecAction is true again.
        if (!DecAction) 
            return;

        // currentState only rises, so each threshold clip and dialogue plays once. Because of the
        // else-if, a hit from 80% to 30% reaches state 1 now and state 2 on the next decision.
        if (currentState == 0 && HpLessThan(0.7f))
        {
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(hpAudio[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(0);
        }
        else if (currentState == 1 && HpLessThan(0.4f))
        {
            currentState = 2;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(hpAudio[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(1);
        }

        // Without the spell, the rotation runs 0, 3, 1, 2, then back to 0. The spell takes the
        // next slot when it is enabled and was not just used. Afterwards actionSelect is 4, which
        // falls to the last branch and restarts at 0.
        if (spellEnable && !preSpell) 
        {
            preSpell = true;
            actionSelect = 4;
        }
        else if (actionSelect == 0) { preSpell = false; actionSelect = 3; }
        else if (actionSelect == 3) { preSpell = false; actionSelect = 1; }
        else if (actionSelect == 1) { preSpell = false; actionSelect = 2; }
        else { preSpell = false; actionSelect = 0; }

        if (actionSelect == 0)
        {
            // Within 2 units on x the move attack starts in place. Otherwise the boss dashes to 2
            // units from the target, and UpdateAction starts the attack on arrival.
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
            else 
            {
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, 2, Target.self, 0, 0, Action.moveAttack);
                Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
            }
        }
        else if (actionSelect == 1)
        {
            PlaySpell1();
        }
        else if (actionSelect == 2) 
        {
            // Passes offsets (-2, 2) at step 0; the jumpJump branch below uses (-4, 4) instead,
            // and UpdateAction chains the later steps of both.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -2, Target.self, 2, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.jump, Target.self, -4, Target.self, 4, 0, Action.jumpJump);
        }
        else if (actionSelect == 4) 
        {
            LookAtTarget(AlertTarget);
           
                PlaySpell();
                // Arms the guard in Damageable; it stays armed until MP reaches zero.
                getDamageTrigger = true;
        }

    }

    public override void UpdateAction()
    {
        // The guard and attack slides end when StraightTowardsV2 reports arrival at actionPoint;
        // setting currentAction to none hands control back.
        if (currentAction == Action.guard)
        {
            if (StraightTowardsV2(actionPoint, 0.1f))
            {
                currentAction = Action.none;
            }
        }
        else if (currentAction == Action.attack)
        {
            if (StraightTowardsV2(actionPoint, 1.5f))
            {
                currentAction = Action.none;
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            // Step 0 dashes until DashTowardsPlayer succeeds and then starts the move attack;
            // AnimMoveAttack passes step 1 for the 2-unit lunge handled below.
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(0, 1.5f)) 
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    PlayMoveAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // Step 0 arrival queues step 1 with offsets (-2, -2), and landing on step 1 plays
                // the jump attack. AnimJumpAttackJump then queues step 2 at (1, 6), and step 2
                // arrival queues step 3 at (1, -6) before PlayJumpAttack_1.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -2, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayJumpAttack();
                }
            }
            if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.jump, Target.self, 1, Target.self, -6, 3, Action.jumpAttack);
                }
            }
            if (actionStep == 3)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayJumpAttack_1();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            // Two hops with offsets (-4, 4) and then (-4, -4), followed by PlayJumpJump;
            // AnimJumpJumpExit later teleports the boss.
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -4, Target.self, -4, 1, Action.jumpJump);
                }
            }
            else
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayJumpJump();
                }
            }
        }
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // Hits on a boss with no HP left are refused outright.
        if(CurrentHP <= 0) { return false; }
        // While guarding, each hit drains MP by its damage and returns false, so HP is untouched;
        // for example, 30 MP and three hits of 10 lead to the counterattack on the third.
        if (DecAction&&getDamageTrigger) 
        {
            currentAction = Action.none;
            PersistentSingleton<SoundManager>.Instance.PlaySeGuard(transform.position);
            bossMP.UpdataMP(-1 * damage);
            if (bossMP.GetCurrentMP()== 0)
            {
                // Emptying MP breaks the guard: the spell cooldown starts, clearing
                // getDamageTrigger lets later hits reach HP, and PlayAttack counters.
                StartCoroutine(SpellCD());
                getDamageTrigger = false;
                PlayAttack();
            }
            else
            {
                if (animGuard)
                {
                    SetTriggerGuard();
                }
                else
                {
                    SetTriggerGuard1();
                }
                animGuard = !animGuard;
            }
            // Every blocked hit also nudges the boss 0.1 units through the guard action, shakes
            // the camera and fires the guard effect in the facing direction.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -0.1f, Target.self, 0, 0, Action.guard);
            CameraShake(0.2f, 0.05f);
            guardEffect.Fire(isFacingRight);
            return false;
        }
        return true;
    }

    protected override void GetDamageAnim() 
    {
        // Hit reactions play only in the oraora state; otherwise damage lands without an
        // animation.
        if(charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }

    /// <summary>
    /// Queues a 6-unit slide that UpdateAction's attack branch finishes.
    /// </summary>
    void AnimAttack() { ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 6, Target.self, 0, 0, Action.attack); }

    void AnimMoveAttack() { ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, 0, 1, Action.moveAttack); }

    /// <summary>
    /// Fixed point that AnimOut moves the boss to.
    /// </summary>
    Vector2 outP = new Vector2(30, 20);
    void AnimOut() { transform.position = outP;}

    void AnimSpell1Move()
    {
        // Reappears 1 unit left of the target at the starting ground height.
        transform.position = new Vector2(AlertTarget.transform.position.x - 1, initPosition.y);
        LookAtTarget(AlertTarget);
    }

    void AnimJumpAttackMove()
    {
        float f = AlertTarget.gameObject.transform.position.x;

        // Lands 1 unit in front of where the player faces, clamped to initPosition.x - 19 through
        // + 4. With initPosition.x 0 and the player at 3.5 facing right, 4.5 clamps to 4.
        if (AlertTarget.GetComponent<PlayerControl>().isFacingRight)
        {
            f = f + 1;
        }
        else
        {
            f = f - 1;
        }

        f = Mathf.Clamp(f, initPosition.x - 19, initPosition.x + 4);

        transform.position = new Vector2(f, initPosition.y);
        LookAtTarget(AlertTarget);
    }
    void AnimJumpAttackJump() { ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 1, Target.self, 6, 2, Action.jumpAttack); }

    void AnimJumpJumpExit()
    {
        float f = transform.position.x;

        // Teleports 15 units in the facing direction with the same clamp; facing right from x -10
        // with initPosition.x 0 gives 5, which clamps to 4.
        if (isFacingRight)
        {
            f = f + 15;
        }
        else
        {
            f = f - 15;
        }

        f = Mathf.Clamp(f, initPosition.x - 19, initPosition.x + 4);

        transform.position = new Vector2(f, initPosition.y);
        LookAtTarget(AlertTarget);
    }

    /// <summary>
    /// Each call restores 10 MP.
    /// </summary>
    void AnimSpellMpRegen(){ bossMP.UpdataMP(10); }

    public override void BossIntroEnter()
    {
        // hpAudio[2] and dialogue 5 open the fight before the intro animation plays.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(hpAudio[2]);
        Singleton<DialogueBox>.Instance.StartDialogue(5);
        PlayIntro();
    }

    void Victory() 
    {
        // Clears any movement step and snaps to ground height so the victory animation does not
        // start mid-air.
        currentAction = Action.none;
        PlayVictory();
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    public override void Deathrattle() 
    {
        // Signals victory first, then plays the death clip and dialogue, grounds the boss and
        // stops MP regeneration.
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(hpAudio[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(4);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        bossMP.SetRegening(false);
    }
}
