/*
 * Controls one boss fight. Upgrade scales every damager from thirdArcAtk. AutoDecision picks a
 * move from an HP-based phase and a rotating actionSelect. UpdateAction then advances that move
 * through currentAction and actionStep until it hands off to an animation. The vertical Sticky and
 * horizontal StickyH objects are opened and closed through animator triggers, and StickyOn and
 * StickyHOn track which one is showing so a hit can close it. spellTimes counts passes through a
 * spell sequence so that AnimAttackExit and AnimSpellExit can chain a second spell into a leap.
 */
using System.Collections;
using UnityEngine;

public class AIBucciarati : AI
{
    [Header("AIBucciarati")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] AudioClip[] bossAttack;
    [SerializeField] DamagerTriggerNova novaAttack;
    [SerializeField] AudioClip[] bossMoveAttack;
    [SerializeField] DamagerTriggerKnockback moveAttackDamager;
    [SerializeField] AudioClip sticky;
    [SerializeField] GameObject Sticky;
    [SerializeField] GameObject StickyH;
    /// <summary>
    /// True between the On and Off triggers sent to Sticky and to StickyH. GetDamageAnim reads
    /// these flags so it only sends Off to a strip that is open.
    /// </summary>
    bool StickyOn;
    bool StickyHOn;
    /// <summary>
    /// Entries 0 and 1 are sized by SetStickySprite and entries 2 and 3 by SetStickyHSprite, so at
    /// least four renderers are needed.
    /// </summary>
    [SerializeField] SpriteRenderer[] StickySpriteRenderer;
    [SerializeField] DamagerTriggerKnockback jumpAttackDamager;
    [SerializeField] DamagerTriggerKnockback jumpJumpDamager;
    [SerializeField] DamagerTriggerCatch jumpJumpCatch;
    [SerializeField] Damager jumpJumpAirDamager;
    [SerializeField] DamagerTriggerKnockback jumpJumpDamager1;
    /// <summary>
    /// Parking spot used by AnimMoveOut. Its x of 12.5 is also the dividing line that decides which
    /// side of the target the boss reappears on.
    /// </summary>
    readonly Vector2 outP = new(12.5f, 20);
    /// <summary>
    /// Counts the attacks finished within the current spell sequence. It is reset to 0 when
    /// actionSelect 1 starts a sequence.
    /// </summary>
    int spellTimes;

    /// <summary>
    /// Victory stays subscribed to onLose only while this component is enabled.
    /// </summary>
    protected void OnEnable() { LevelManager.onLose += Victory; }
    protected void OnDisable() { LevelManager.onLose -= Victory; }

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(43));
        Iam3rdUnit();
        GetCharID();
        PlayJumpAttack_1();

        // Scaling comes after ThirdUpgradeBasic and rounds each product. For example, thirdArcAtk
        // 10 gives nova 5, move attack 15, jump attack 20, jumpJump 5, air hits 2 and the
        // follow-up knockback 10.
        ThirdUpgradeBasic();
        SetMoveSpeed(8);
        novaAttack.Init(0.5f, 5, Mathf.RoundToInt(thirdArcAtk * 0.5f));
        moveAttackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
        jumpAttackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2));
        // The spell cooldown wait. In phase 2 spellEnable decides whether the close-range
        // actionSelect 4 may fire.
        wfsSpellCD = new WaitForSeconds(10);
        jumpJumpDamager.InitKnockback3(this, Mathf.RoundToInt(thirdArcAtk * 0.5f));
        jumpJumpCatch.InitCatch(this, 0, 4);
        jumpJumpAirDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.2f));
        jumpJumpDamager1.InitKnockback2(this, Mathf.RoundToInt(thirdArcAtk * 1));
    }

    public override void AutoDecision()
    {
        // DecAction stays false until AIIntro sets it, so no move is chosen during the intro.
        if (!DecAction) { return; }

        //分阶段
        if (currentState == 0 && HpLessThan(0.8f)) { currentState = 1; }
        else if (currentState == 1 && HpLessThan(0.5f))
        {
            // Phases only move forward, one step per call, because the checks form an if/else. A
            // hit from 90% to 40% HP reaches phase 1 on this call and phase 2 on the next.
            currentState = 2;
            SetFloatState(1);
            // Phase 2 rebuilds the nova at 0.6 of thirdArcAtk instead of 0.5, with the extra true
            // flag.
            novaAttack.Init(0.5f, 5, Mathf.RoundToInt(thirdArcAtk * 0.6f), true);
        }

        //阶段选择
        if (currentState == 0)
        {
            // Phase 0 alternates between the approach attack (0) and the spell sequence (1).
            if (actionSelect == 0) { actionSelect = 1; }
            else { actionSelect = 0; }
        }
        else if (currentState == 1)
        {
            // Phase 1 cycles 0, 1, 2, 3 and back to 0. Any other value, such as 4, falls to 0.
            if (actionSelect == 0) { actionSelect = 1; }
            else if (actionSelect == 1) { actionSelect = 2; }
            else if (actionSelect == 2) { actionSelect = 3; }
            else { actionSelect = 0; }
        }
        else if (currentState == 2)
        {
            // In phase 2 a ready spell overrides the cycle when the target is within 3 units
            // horizontally. The following decision then sends 4 to the else branch, which restarts
            // the cycle at 0.
            if (spellEnable && DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                SpellCDStop();
                actionSelect = 4;
            }
            else if (actionSelect == 0) { actionSelect = 1; }
            else if (actionSelect == 1) { actionSelect = 2; }
            else if (actionSelect == 2) { actionSelect = 3; }
            else { actionSelect = 0; }
        }

        //行动
        if (actionSelect == 0)
        {
            // Close up, the boss jumps instead of walking toward the target. Both calls queue
            // Action.attack, which UpdateAction finishes either with a dash or with hops.
            if (DistanceAbsX(AlertTarget.transform.position) < 1.5f)
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1, Target.self, 0.5f, 1, Action.attack);
            }
            else { ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -2, Target.self, 0, 0, Action.attack); }
        }
        else if (actionSelect == 1)
        {
            // Resets the counter so AnimAttackExit and AnimSpellIn treat this as the first pass of
            // a new sequence.
            spellTimes = 0;
            PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
            PlaySpell();
        }
        else if (actionSelect == 2)
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1, Target.self, 1, 0, Action.moveAttack);
        }
        else if (actionSelect == 3)
        {
            // Opens the vertical strip at the boss's x before the climb. The jumpAttack step 0
            // branch keeps resizing it and closes it on arrival.
            SetStickyVOn();
            PlayJumpAttack_1();
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0, Target.self, 15, 0, Action.jumpAttack);
        }
        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
    }

    public override void UpdateAction()
    {
        // Each branch calls one movement helper. When the helper reports arrival, the branch sets
        // currentAction to none so it stops running, then starts the next animation.
        if (currentAction == Action.intro)
        {
            if (actionStep == 0)
            {
                // Resized on every call because both strip lengths depend on the boss's current y.
                SetStickySprite();
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    SetStickyVOff();
                    SetInitPosition();
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-1, 1))
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    PlayAttackSeAnim();
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // Landing from the first hop queues another relative hop with Action.attack.
                    // The actionStep 2 branch below handles it before the attack plays.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -1, Target.self, -0.5f, 2, Action.attack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayAttackSeAnim();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
                    PlayMoveAttack();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // Same per-call resize as in the intro while the boss rises toward actionPoint.
                SetStickySprite();
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    SetStickyVOff();
                    currentAction = Action.none;
                    PlayJumpAttack();
                }
            }
            else if (actionStep == 1)
            {
                // The horizontal strip follows the boss's x during the dash toward the player.
                SetStickyHSprite();
                if (DashTowardsPlayer(3, 2))
                {
                    // Closing the strip before PlayGround keeps StickyHOn false once the dash has
                    // landed.
                    SetStickyHOff();
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                // Ends the leap queued by AnimSpellExit on the second spell pass by facing the
                // target and attacking.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    PlayAttackSeAnim();
                }
            }
        }
    }

    protected override void GetDamageAnim()
    {
        // Only reacts in CharState.oraora. Besides playing a random damage animation, it closes
        // any open strip so it does not stay visible after the move is interrupted.
        if (charState == CharState.oraora)
        {
            PlayDamageRandom();
            if (StickyOn) { Sticky.GetComponent<Animator>().SetTrigger("Off"); StickyOn = false; }
            if (StickyHOn) { StickyH.GetComponent<Animator>().SetTrigger("Off"); StickyHOn = false; }
        }
    }

    void PlayAttackSeAnim()
    {
        // Random.Range with int bounds excludes the maximum, so any clip in bossAttack can be
        // picked.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAttack[Random.Range(0, bossAttack.Length)]);
        PlayAttack();
    }

    void SetStickyVOn()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
        // Only x follows the boss; the strip keeps its own height.
        Sticky.transform.position = new Vector2(transform.position.x, Sticky.transform.position.y);
        SetStickySprite();
        Sticky.GetComponent<Animator>().SetTrigger("On");
        StickyOn = true;
    }
    void SetStickyVOff()
    {
        Sticky.GetComponent<Animator>().SetTrigger("Off");
        StickyOn = false;
    }

    void SetStickySprite()
    {
        // Lengths come from the boss's y. At y 6 the lower piece is 4 and the upper is 10, so the
        // two always add up to 14.
        StickySpriteRenderer[0].size = new Vector2(1, transform.position.y - 2);
        StickySpriteRenderer[1].size = new Vector2(1, 16 - transform.position.y);
    }

    void SetStickyHOn()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, StickyH.transform.position);
        StickyH.transform.position = new Vector2(StickyH.transform.position.x, StickyH.transform.position.y);
        SetStickyHSprite();
        StickyH.GetComponent<Animator>().SetTrigger("On");
        StickyHOn = true;
    }
    void SetStickyHOff()
    {
        StickyH.GetComponent<Animator>().SetTrigger("Off");
        StickyHOn = false;
    }

    void SetStickyHSprite()
    {
        // Lengths come from the boss's x. At x 10 they are 16 and 11, always adding up to 27.
        StickySpriteRenderer[2].size = new Vector2(1, 26 - transform.position.x);
        StickySpriteRenderer[3].size = new Vector2(1, 1 + transform.position.x);
    }


    void AnimMoveOut()
    {
        transform.position = outP;
    }

    void AnimMoveAttackIn()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
        // The boss reappears 5 units from the target on the side toward x 12.5, at its start
        // height. A target at 15 puts it at 10; a target at 8 puts it at 13.
        if (AlertTarget.transform.position.x > outP.x) { transform.position = new Vector2(AlertTarget.transform.position.x - 5, initPosition.y); }
        else { transform.position = new Vector2(AlertTarget.transform.position.x + 5, initPosition.y); }
        LookAtTarget(AlertTarget);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossMoveAttack[Random.Range(0, bossMoveAttack.Length)]);
    }

    void AnimJumpAttack()
    {
        // Teleports relative to the start position rather than the target: 25 left or 10 right,
        // depending on the target's side of 12.5. It then opens the horizontal strip and queues
        // the jumpAttack move that ends in DashTowardsPlayer.
        if (AlertTarget.transform.position.x > outP.x) { transform.position = new Vector2(initPosition.x - 25, initPosition.y); }
        else { transform.position = new Vector2(initPosition.x + 10, initPosition.y); }
        SetStickyHOn();
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -2, Target.self, 0, 1, Action.jumpAttack);
    }

    void AnimSpellIn()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
        // On the second pass (spellTimes 1) the boss appears directly over the target, 2 above its
        // start height. Otherwise it appears 2 units to the side, using the same 12.5 rule as
        // AnimMoveAttackIn.
        if (spellTimes == 1)
        {
            transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 2);
        }
        else if (AlertTarget.transform.position.x > outP.x)
        { transform.position = new Vector2(AlertTarget.transform.position.x - 2, initPosition.y); }
        else { transform.position = new Vector2(AlertTarget.transform.position.x + 2, initPosition.y); }
        LookAtTarget(AlertTarget);
    }

    void AnimSpellExit()
    {
        // The second pass leaps toward the target into Action.spell, whose landing plays the
        // attack. The first pass attacks directly.
        if (spellTimes == 1)
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, -2, 0, Action.spell);
        }
        else { PlayAttackSeAnim(); }
    }

    void AnimAttackExit()
    {
        // Counts only attacks inside a spell sequence. Run in the order spell, attack, spell,
        // leap, attack, spellTimes goes 1 then 2, so the spell replays exactly once.
        if (actionSelect != 1) { return; }
        spellTimes += 1;
        if (spellTimes == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(sticky, Sticky.transform.position);
            PlaySpell();
        }
    }

    void AnimJumpJumpCheck()
    {
        // Follows up only when the catch trigger has recorded a unit.
        if (jumpJumpCatch.GetLastUnit() != null) { PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]); PlayJumpJump_1(); CameraShake(3, 0.2f); }
    }

    void AnimClearIgnoreList() { jumpJumpAirDamager.ClearIgnoreList(); }
    void AnimCameraShake1() { CameraShake(1, 0.2f); }

    public override void BossIntroEnter()
    {
        if (charID == 9) { PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]); Singleton<DialogueBox>.Instance.StartDialogue(11); }
        else { PersistentSingleton<SoundManager>.Instance.PlayBossSEwfs(bossSE[3], 7); Singleton<DialogueBox>.Instance.StartDialogue(14); }
        // The coroutine enables decisions after a 2-second wait and queues the intro climb that
        // UpdateAction finishes.
        StartCoroutine(AIIntro());
        SetStickyVOn();
    }

    IEnumerator AIIntro()
    {
        yield return new WaitForSeconds(2);
        DecAction = true;
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0, Target.self, -12, 0, Action.intro);
    }

    protected void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        currentAction = Action.none;
        PlayVictory();
        // Drops the boss back to its start height so the win pose plays on the ground.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    public override void Deathrattle()
    {
        // Raises onVictory before the death sound, the dialogue and the knockback.
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(12);
        KnockbackLookAtMe();
    }
}
