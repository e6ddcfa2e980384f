/*
 * Controls a boss whose moves are mostly teleports. Blink places it beside the target with a
 * pooled effect, and the Anim methods call Blink at fixed distances. AutoDecision plays one-time
 * voice lines at HP thresholds and forces a single spell1 when HP drops below half. Otherwise it
 * prefers the spell, then the move attack, each with its own cooldown coroutine, before cycling
 * the basic moves. Damageable uses two flags: moveAttackShield and getDamageTrigger. Either one
 * turns the next hit into a counter animation and refuses the damage.
 */
using System.Collections;
using UnityEngine;

public class AIDiavolo : AI
{
    [Header("AIDiavolo")]
    [SerializeField] AudioClip[] bossSE;
    /// <summary>
    /// Each voice line plays once; its flag flips from false to true when its threshold is crossed.
    /// </summary>
    bool se95;
    bool se70;
    bool se30;
    [SerializeField] AudioClip[] bossAction;
    [SerializeField] Damager attackDamager;
    readonly Vector2 outP = new(12.5f, 30);
    /// <summary>
    /// Starts true so the move attack is available at the first decision. MoveAttackCD clears it
    /// for the cooldown.
    /// </summary>
    bool moveAttackEnable = true;
    /// <summary>
    /// Set while the move-attack window is open; Damageable spends it on the first hit.
    /// </summary>
    bool moveAttackShield;
    WaitForSeconds wfsMoveAttackCD;
    [SerializeField] DamagerTriggerNova novaAttack;
    [SerializeField] DamagerTriggerCatch jumpJumpCatch;
    [SerializeField] DamagerTriggerKnockback jumpJumpDamager;
    [SerializeField] GameObject spellMask;
    [SerializeField] DamagerTriggerKnockback spellDamager;
    [SerializeField] SimpleObjectPooler poolerSpell1bg1;
    /// <summary>
    /// Holds the pooled object most recently taken.
    /// </summary>
    GameObject go;
    [SerializeField] GameObject bg;
    /// <summary>
    /// Backdrop instance created by AnimSpell1Gravel and destroyed in AnimSpell1Exit.
    /// </summary>
    GameObject _bg;
    [SerializeField] GameObject standSpell1;
    [SerializeField] DamagerTriggerKnockback spell1Damager;
    [SerializeField] SimpleObjectPooler poolerMoveEffect;

    IEnumerator MoveAttackCD()
    {
        // Holds the move attack off for wfsMoveAttackCD, which Upgrade sets to 10 seconds.
        moveAttackEnable = false;
        yield return wfsMoveAttackCD;
        moveAttackEnable = true;
    }

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(51));
        PlayIntro1();
        GetCharID();
        wfsSpellCD = new WaitForSeconds(15);
        wfsMoveAttackCD = new WaitForSeconds(10);

        ThirdUpgradeBasic();
        SetMoveSpeed(8);
        // With thirdArcAtk 10: attack 5, nova 15, catch 10, jumpJump 25, spell 25 and spell1 40.
        attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        novaAttack.Init(0.5f, 5, Mathf.RoundToInt(thirdArcAtk * 1.5f), true);
        jumpJumpCatch.InitCatch(this, Mathf.RoundToInt(thirdArcAtk), 0.5f);
        jumpJumpDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));
        spellDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));
        spell1Damager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 4));
    }

    protected void OnEnable() { LevelManager.onLose += Victory; }
    protected void OnDisable() { LevelManager.onLose -= Victory; }

    public override void AutoDecision()
    {
        if (!DecAction) { return; }
        // The threshold is 99%, so almost any first hit triggers this line. For charID 2 it also
        // schedules PlayNextPart, six seconds later.
        if (CurrentHP < MaximumHP * 0.99f && !se95)
        {
            se95 = !se95;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(152);
            if (charID == 2) { StartCoroutine(PlayNextPart()); }
        }
        // The 70% line plays only for charID 2; the 30% line plays for every charID.
        if (CurrentHP < MaximumHP * 0.7f && !se70 && charID == 2) { se70 = !se70; PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[6]); Singleton<DialogueBox>.Instance.StartDialogue(159); }
        if (CurrentHP < MaximumHP * 0.3f && !se30) { se30 = !se30; PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]); Singleton<DialogueBox>.Instance.StartDialogue(157); }

        //阶段选择
        if (currentState == 0 && HpLessThan(0.5f)) { currentState = 1; actionSelect = -2; }
        // actionSelect is set to -2 only by the phase switch, and this line turns it into 5, so
        // spell1 plays once. After that the order is: spell, if ready and no mask is up; then move
        // attack, if ready; then the cycle 0, 2, 4. Any other value, such as 1, 3 or 5, restarts
        // the cycle at 0.
        if (actionSelect == -2) { actionSelect = 5; }
        else if (spellEnable && !getDamageTrigger) { StartCoroutine(SpellCD()); actionSelect = 3; }
        else if (moveAttackEnable) { StartCoroutine(MoveAttackCD()); actionSelect = 1; }
        else if (actionSelect == 0) { actionSelect = 2; }
        else if (actionSelect == 2) { actionSelect = 4; }
        else { actionSelect = 0; }

        //行动
        if (actionSelect == 0)
        {
            // Phase 0 attacks within 3 units or walks in and queues Action.attack. Phase 1 always
            // uses PlayAttack_1, whose AnimAttack_1Move teleports before attacking.
            if (currentState == 0)
            {
                if (DistanceAbsX(AlertTarget.transform.position) < 3)
                {
                    LookAtTarget(AlertTarget);
                    PlayAttack();
                }
                else
                {
                    PlayMove();
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 10, Target.self, 0, 0, Action.attack);
                }
            }
            else if (currentState == 1)
            {
                PlayAttack_1();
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
            PlayJumpAttack();
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            PlaySpell();
        }
        else if (actionSelect == 4)
        {
            // Close targets get the direct grab. From farther away, PlayJumpJump is used, and the
            // jumpJump branch of UpdateAction also ends in PlayJumpJump_1.
            if (DistanceAbsX(AlertTarget.transform.position) < 2.5f)
            {
                LookAtTarget(AlertTarget);
                PlayJumpJump_1();
            }
            else
            {
                LookAtTarget(AlertTarget);
                PlayJumpJump();
            }
        }
        else if (actionSelect == 5)
        {
            // Drops any spell mask first so a pending getDamageTrigger cannot divert hits during
            // spell1.
            SetMask(false); PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]); Singleton<DialogueBox>.Instance.StartDialogue(155); PlaySpell1();
        }
    }

    public override void UpdateAction()
    {
        // Both branches dash toward the player, then clear currentAction before starting the
        // follow-up animation.
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-1, 2))
                {
                    currentAction = Action.none;
                    PlayAttack();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-1, 2))
                {
                    currentAction = Action.none;
                    PlayJumpJump_1();
                }
            }
        }
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // A dead boss refuses damage. The shield is checked before the mask, so when both are set
        // one hit spends only the shield. The counter is chosen by whether the boss faces
        // AlertTarget.
        if (CurrentHP <= 0) { return false; }
        else if (DecAction && moveAttackShield) { moveAttackShield = false; if (IsFacingV2(AlertTarget.transform.position)) { PlayMoveAttack_1(); } else { PlayMoveAttack_2(); } return false; }
        else if (DecAction && getDamageTrigger) { currentAction = Action.none; SetMask(false); PlaySpell_1(); return false; }
        else { return true; }
    }

    /// <summary>
    /// Keeps the damage flag and the mask object in step.
    /// </summary>
    void SetMask(bool on) { getDamageTrigger = on; spellMask.SetActive(on); }

    void Blink(float f)
    {
        float pX = AlertTarget.transform.position.x;
        // Near the left edge (x < 6) the boss always lands on the right; near the right edge (x >
        // 19) it lands on the left. In between it lands behind the target according to
        // isFacingRight. For example, f 3 with a target at 10 facing right gives 7.
        if (pX < 6) { transform.position = new Vector2(pX + f, initPosition.y); }
        else if (pX > 19) { transform.position = new Vector2(pX - f, initPosition.y); }
        else if (AlertTarget.GetComponent<Unit>().isFacingRight) { transform.position = new Vector2(pX - f, initPosition.y); }
        else { transform.position = new Vector2(pX + f, initPosition.y); }
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[4], transform.position);
        MoveEffect();
        LookAtTarget(AlertTarget);
    }
    void MoveEffect()
    {
        // The pooled effect is placed at the boss's current spot before being activated.
        go = poolerMoveEffect.GetPooledGameObject();
        go.transform.position = transform.position;
        go.SetActive(true);
    }

    void AnimMoveOut()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[4], transform.position);
        // The effect appears at the old position because the move to outP happens after it.
        MoveEffect();
        transform.position = outP;
    }

    void AnimIntro()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[3], transform.position);
        go = poolerSpell1bg1.GetPooledGameObject();
        // Placed at the camera position rather than at the boss.
        go.transform.position = Singleton<CameraController>.Instance.GetPosition();
        go.SetActive(true);
    }

    void AnimAttack_1Move()
    {
        Blink(3);
        PlayAttack();
    }

    void AnimAttackClear() { attackDamager.ClearIgnoreList(); }

    /// <summary>
    /// Opens the counter window that Damageable reads; AnimMoveAttackExit closes it.
    /// </summary>
    void AnimMoveAttackEnter() { moveAttackShield = true; }
    void AnimMoveAttackExit() { moveAttackShield = false; }

    void AnimMoveAttackMove()
    {
        Blink(3);
    }

    void AnimMoveAttackIdle()
    {
        Blink(5);
    }

    void AnimJumpAttackMove()
    {
        Blink(1.5f);
    }

    void AnimJumpJumpMove() { ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0, 0, Action.jumpJump); }

    void AnimJumpJumpCheck()
    {
        if (jumpJumpCatch.GetLastUnit() != null) { PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[2], transform.position); PlayJumpJump_2(); }
    }

    void AnimSpellMask() { SetMask(true); }

    void AnimSpellMove() { Blink(2); }

    void AnimSpell1Shake() { CameraShake(2, 0.2f); }

    void AnimSpell1Gravel()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[5], transform.position);
        // Spawns the backdrop at the camera and disables the boss collider until AnimSpell1Exit
        // enables it again.
        _bg = Instantiate(bg, Singleton<CameraController>.Instance.GetPosition(), Quaternion.identity);
        boxCollider2D.enabled = false;
    }

    void AnimSpell1Move()
    {
        Blink(3);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(156);
        PlayerBeTheWorld(2.5f);
        // Puts standSpell1 1.5 units from the target on the side the boss faces it from.
        if (isFacingRight) { standSpell1.transform.position = new Vector2(AlertTarget.transform.position.x - 1.5f, AlertTarget.transform.position.y); }
        else { standSpell1.transform.position = new Vector2(AlertTarget.transform.position.x + 1.5f, AlertTarget.transform.position.y); }
    }

    void AnimSpell1Exit()
    {
        Destroy(_bg);
        // Reuses AnimIntro for its sound and pooled backdrop, then restores the collider.
        AnimIntro();
        boxCollider2D.enabled = true;
    }

    public override void BossIntroEnter()
    {
        if (charID == 9) { PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[7]); Singleton<DialogueBox>.Instance.StartDialogue(161); }
        else { PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]); Singleton<DialogueBox>.Instance.StartDialogue(150); }
        PlayIntro();
    }

    IEnumerator PlayNextPart()
    {
        // Second voice line queued by the 99% threshold for charID 2.
        yield return new WaitForSeconds(6);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(153);
    }

    protected void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        Singleton<DialogueBox>.Instance.StartDialogue(154);
        currentAction = Action.none;
        PlayVictory();
        // Drops the boss to its start height so the win pose plays on the ground.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(151);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        // Raises onVictory after the death sound, the dialogue and the drop to start height.
        LevelManager.onVictory?.Invoke();
    }
}
