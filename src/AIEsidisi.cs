/*
 * Drives a boss whose Upgrade scales every hitbox and gunner from thirdArcAtk, whose AutoDecision
 * picks a random move, and whose UpdateAction then advances that move step by step until it plays
 * the next animation. Animation events such as AnimJumpAttack1Exit and AnimSpellEffect re-enter
 * the step chain or spawn pooled effects partway through an animation. Below half health the move
 * pool widens to include PlayJumpJump, and the spell is chosen whenever spellEnable is set. Voice
 * clips and dialogue come from bossSE and DialogueBox, with a separate set when charID is 7, and
 * the static EsidisiLiquid.onBomb event spawns pooled bombs.
 */
using UnityEngine;


public class AIEsidisi : AI
{
    [Header("AIEsidisi")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private DamagerTriggerKnockback attackDamager;
    [SerializeField] private DamagerTriggerKnockback moveAttackDamager;
    [SerializeField] private Damager jumpAttackDamager;
    [SerializeField] private Damager jumpAttackDamager1;
    [SerializeField] private GunnerVelocityDmg jumpJumpGunner;
    [SerializeField] private SimpleObjectPooler poolerBomb;
    /// <summary>
    /// Holds only the most recently spawned bomb, because each OnBomb call overwrites it.
    /// </summary>
    private GameObject bombGo;
    [SerializeField] private DamagerTriggerCatch spellCatch;
    [SerializeField] private SimpleObjectPooler poolerSpellEffect;
    private GameObject spellEffectGo;
    [SerializeField] private Damager spellDamager;
    [SerializeField] private DamagerTriggerKnockback spellDamager1;
    /// <summary>
    /// Deathrattle sets this, and the timed dialogue coroutines check it so that queued lines stop
    /// once the boss has died.
    /// </summary>
    private bool death;
    private void OnEnable()
    {
        // onBomb is static, so every enabled AIEsidisi spawns a bomb for each liquid that fires,
        // and unsubscribing in OnDisable drops disabled bosses from the list.
        EsidisiLiquid.onBomb += OnBomb;
        LevelManager.onLose += Victory;
    }
    private void OnDisable()
    {
        EsidisiLiquid.onBomb -= OnBomb;
        LevelManager.onLose -= Victory;
    }
    public void OnBomb(Vector2 v2)
    {
        bombGo = poolerBomb.GetPooledGameObject();
        // Only y is rounded: a liquid at (4.3, 2.6) places the bomb at (4.3, 3).
        bombGo.transform.position = new Vector2(v2.x, Mathf.Round(v2.y));
        bombGo.SetActive(true);
    }
    #region override
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(22));
        GetCharID();
        Iam3rdUnit();
        ThirdUpgradeBasic();
        SetMoveSpeed(8);
        // Each value is thirdArcAtk times a factor, rounded with Mathf.RoundToInt. With
        // thirdArcAtk 10, the melee, jump and gunner hits deal 20, the catch deals 5, the spell
        // tick 1 and the spell knockback 15. With thirdArcAtk 4, the spell tick rounds from 0.4
        // down to 0.
        attackDamager.InitKnockback2(this, Mathf.RoundToInt(thirdArcAtk * 2));
        moveAttackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2));
        jumpAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
        jumpAttackDamager1.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
        jumpJumpGunner.Init(Mathf.RoundToInt(thirdArcAtk * 2));
        // Stores a 12-second wait in the inherited wfsSpellCD field; no code in this file waits on
        // it.
        wfsSpellCD = new WaitForSeconds(12);
        spellCatch.InitCatch(this, Mathf.RoundToInt(thirdArcAtk * 0.5f), 3);
        spellDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.1f));
        spellDamager1.InitKnockback2(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // This file only ever moves currentState from 0 to 1, so the half-health dialogue plays
        // once.
        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            Hp50Dialogue();
        }

        if (currentState == 0)
        {
            // The int overload of Random.Range excludes the upper bound, so state 0 picks 0 to 2
            // and state 1 picks 0 to 3.
            actionSelect = Random.Range(0, 3);
        }
        else if (currentState == 1)
        {
            if (spellEnable)
            {
                // A ready spell overrides the random pick, and SpellCDStop is called before action
                // 4 is chosen.
                SpellCDStop();
                actionSelect = 4;
            }
            else
            {
                actionSelect = Random.Range(0, 4);
            }
        }

        if (actionSelect == 0)
        {
            // Within 2 units horizontally the attack starts in place; farther away the boss moves,
            // and UpdateAction's attack branch finishes the approach at step 0.
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, 0, 0, Action.attack);
            }
        }
        else if (actionSelect == 1)
        {
            PlayMoveAttack();
            // Starts the four-step moveAttack chain at step 0 with offsets -2 and 3 from the
            // boss's own position; UpdateAction then walks steps 1 to 3.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2, Target.self, 3, 0, Action.moveAttack);
        }
        else if (actionSelect == 2)
        {
            // The jump attack allows a 6-unit horizontal range, wider than the 2 units checked for
            // the melee attack and the spell.
            if (DistanceAbsX(AlertTarget.transform.position) < 6)
            {
                LookAtTarget(AlertTarget);
                PlayJumpAttack();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, 0, 0, Action.jumpAttack);
            }
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        else if (actionSelect == 4)
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                LookAtTarget(AlertTarget);
                PlaySpell();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, 0, 0, Action.spell);
            }
        }
    }
    public override void UpdateAction()
    {
        // Each branch waits for its move helper to return true before it starts the next animation
        // or step. Setting currentAction to none ends the chain, so later ticks do nothing.
        if (currentAction == Action.attack)
        {
            // DashTowardsPlayer(-1) ends the approach started by actionSelect 0, and PlayAttack is
            // replayed once it returns true.
            if (actionStep == 0 && DashTowardsPlayer(-1))
            {
                currentAction = Action.none;
                PlayAttack();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // Each hop is aimed from the boss's position when the previous hop lands: step
                    // 0 to 1 uses offsets -2 and -3, step 1 to 2 uses 3 and 1, and step 2 to 3
                    // uses 12 and -1.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -3, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    PlayMoveAttack_1();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 3, Target.self, 1, 2, Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    PlayMoveAttack_2();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 12, Target.self, -1, 3, Action.moveAttack);
                }
            }
            else if (actionStep == 3)
            {
                // The last leg is a straight move rather than a jump, and PlayGround closes the
                // chain.
                if (StraightTowardsV2(actionPoint, 3, 0))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // The jump attack first dashes in, then jumps toward the alert target with an
                // offset of 3 at step 1.
                if (DashTowardsPlayer(-2))
                {
                    PlayMove_1();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 0, Target.self, 3, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // currentAction becomes none here, so step 2 is reached only when
                    // AnimJumpAttack1Exit restarts jumpAttack at step 2.
                    currentAction = Action.none;
                    PlayJumpAttack_1();
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0 && DashTowardsPlayer(-1))
            {
                currentAction = Action.none;
                PlaySpell();
            }
        }
    }
    protected override void GetDamageAnim()
    {
        // This override plays a damage animation only in the oraora state.
        if (charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }
    public override void GetDamageDash()
    {
        // Dash damage reuses the moveAttack hitbox.
        DashDamage(moveAttackDamager);
    }
    #endregion
    #region anim
    private void AnimJumpJumpFire()
    {
        // The int overload of Random.Range excludes the top value, so facing the target gives an
        // angle of 50 to 79 and facing away gives 80 to 119.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            jumpJumpGunner.shootAngle = Random.Range(50, 80);
        }
        else
        {
            jumpJumpGunner.shootAngle = Random.Range(80, 120);
        }
        jumpJumpGunner.Fire(isFacingRight, null);
    }
    private void AnimJumpAttack1Exit()
    {
        PlayMove_1();
        // Restarts jumpAttack at step 2, landing at offsets 2 and -3 from where the boss is now.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, -3, 2, Action.jumpAttack);
    }
    private void AnimSpellCheck()
    {
        // The follow-up spell and the camera shake play only if spellCatch has recorded a unit.
        if (spellCatch.GetLastUnit() != null)
        {
            PlaySpell_1();
            CameraShake(3);
        }
    }
    private void AnimSpellEffect()
    {
        spellEffectGo = poolerSpellEffect.GetPooledGameObject();
        Vector2 tempTarget = AlertTarget.transform.position;
        // Each effect lands within 1.5 units of the target on both axes; for a target at (0, 0)
        // that is a point in the square from -1.5 to 1.5.
        spellEffectGo.transform.position = new Vector2(Random.Range(tempTarget.x - 1.5f, tempTarget.x + 1.5f), Random.Range(tempTarget.y - 1.5f, tempTarget.y + 1.5f));
        spellEffectGo.SetActive(true);
        // Clearing the ignore list lets spellDamager hit units again for each effect spawned.
        spellDamager.ClearIgnoreList();
    }
    #endregion
    #region dialogue
    public override void BossIntroEnter()
    {
        // charID 7 selects an alternate clip and dialogue id in every method of this region.
        if (charID == 7)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(431);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(430);
        }

        PlayIntro();
    }
    private void Hp50Dialogue()
    {
        if (charID == 7)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(434);
            // Only the charID 7 branch queues follow-up lines: 433 after 9.3 seconds, then 436
            // another 8.7 seconds later, each skipped once death is set.
            StartCoroutine(PlayNextPart());
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(433);
        }
    }
    private System.Collections.IEnumerator PlayNextPart()
    {
        yield return new WaitForSeconds(9.3f);
        if (!death)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(433);
            StartCoroutine(PlayNextPart1());
        }
    }
    private System.Collections.IEnumerator PlayNextPart1()
    {
        yield return new WaitForSeconds(8.7f);
        if (!death)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            Singleton<DialogueBox>.Instance.StartDialogue(436);
        }
    }
    /// <summary>
    /// Runs through the LevelManager.onLose subscription made in OnEnable.
    /// </summary>
    private void Victory()
    {
        if (charID == 7)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[7]);
            Singleton<DialogueBox>.Instance.StartDialogue(439);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[6]);
            Singleton<DialogueBox>.Instance.StartDialogue(438);
        }
    }
    public override void Deathrattle()
    {
        // onVictory is raised before the death line plays, and death is set last, so the pending
        // coroutines see it when they next wake.
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
        Singleton<DialogueBox>.Instance.StartDialogue(437);
        KnockbackLookAtMe();
        death = true;
    }
    #endregion
}
