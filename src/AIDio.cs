/*
 * Runs a two-phase boss. AutoDecision picks the next move by cycling actionSelect, and
 * UpdateAction steps the chosen Action through actionStep. Each move ends by clearing
 * currentAction and starting an animation. Phase 0 alternates the dash attack (1) and the jump
 * attack (2). Below 50% HP the music changes and phase 1 opens with the spell (4), then loops 2,
 * 0, 3, 1. Some steps restart from the Anim methods, such as AnimMoveAttack starting the dashes
 * and AnimSpellMove starting the spell's second step.
 */
using UnityEngine;

public class AIDio : AI
{
    [Header("Dio")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private Damager damagerAttack;
    [SerializeField] private Damager moveAttackDamager;
    /// <summary>
    /// Dashes made in the current move attack; reset when one begins and compared with currentState
    /// + 2 to end the combo.
    /// </summary>
    private int moveAttackTimes;
    [SerializeField] private AudioClip jumpAttackSE;
    [SerializeField] private SimpleObjectPooler poolerJumpAttack;
    private GameObject jumpAttackGo;
    /// <summary>
    /// Applied to each pooled jump-attack object when it spawns.
    /// </summary>
    private int jumpAttackGoDmg;
    [SerializeField] private GunnerVelocityDmg gunnerJumpJump;
    [SerializeField] private GunnerVelocity gunnerCloak;
    [SerializeField] private GameObject spellArt;
    [SerializeField] private Damager spellDamager;
    private void Start()
    {
        GetCharID();
    }
    protected override void Upgrade()
    {
        SetHpSlider(SliderBoss.Instance.InitHpSlider(18));
        ThirdUpgradeBasic(1);
        // Damage scales from thirdArcAtk. With 20, the jab does 10, the dash 30, the jump-attack
        // object 50, the jump-jump shots 10 and the spell 60.
        SetMoveSpeed(15);
        damagerAttack.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        moveAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        jumpAttackGoDmg = Mathf.RoundToInt(thirdArcAtk * 2.5f);
        gunnerJumpJump.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        spellDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 3f));
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // This check is separate from the selection below. The call that enters phase 1 sets
        // actionSelect to -1 and, in the same pass, turns it into 4, the spell.
        if (currentState == 0 && HpLessThan(0.5f))
        {
            PersistentSingleton<SoundManager>.Instance.PlayBGM("覚醒する世界の闇");
            currentState = 1;
            actionSelect = -1;
        }
        if (currentState == 0)
        {
            if (actionSelect == 1)
            {
                actionSelect = 2;
            }
            else
            {
                actionSelect = 1;
            }
        }
        else if (currentState == 1)
        {
            // Phase 1 order: -1 goes to 4, 2 to 0, 0 to 3, 3 to 1, and anything else (4 or 1) to
            // 2. The sequence is 4, 2, 0, 3, 1, 2, 0, 3, 1 and so on.
            if (actionSelect == -1)
            {
                actionSelect = 4;
            }
            else if (actionSelect == 2)
            {
                actionSelect = 0;
            }
            else if (actionSelect == 0)
            {
                actionSelect = 3;
            }
            else if (actionSelect == 3)
            {
                actionSelect = 1;
            }
            else
            {
                actionSelect = 2;
            }
        }
        if (actionSelect == 0)
        {
            // Within 3 units horizontally it strikes at once. Otherwise it hops to an offset of 2
            // and 4 from itself and finishes the attack in UpdateAction.
            if (DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                LookAtTarget(AlertTarget);
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[7]);
                PlayAttack();
            }
            else
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 2, Target.self, 4, 0, Action.attack);
            }
        }
        else if (actionSelect == 1)
        {
            // Reset here because this counter ends the dash combo in UpdateAction.
            moveAttackTimes = 0;
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0, Target.self, 20, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            // Within 7 units it first makes two -3 hops with Action.jumpJump before shooting; from
            // farther away it shoots from where it stands.
            if (DistanceAbsX(AlertTarget.transform.position) < 7)
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -3, Target.self, 1, 0, Action.jumpJump);
            }
            else
            {
                LookAtTarget(AlertTarget);
                PlayJumpJump();
            }
        }
        else if (actionSelect == 4)
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0, Target.self, 6, 0, Action.spell);
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // If it already faces a player more than 2 units away, it comes down at an
                    // offset from the player; otherwise it drops to a point offset 4 from itself.
                    // The -4 vertical offset undoes the 4-unit rise set in the decision.
                    if (IsFacingV2(AlertTarget.transform.position) && DistanceAbsX(AlertTarget.transform.position) > 2)
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, -2, Target.self, -4, 1, Action.attack);
                    }
                    else
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4, Target.self, -4, 1, Action.attack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    currentAction = Action.none;
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[7]);
                    PlayAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0.5f))
                {
                    PlayMoveAttack_1();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    moveAttackTimes ++;
                    // Phase 0 stops after 2 dashes and phase 1 after 3. In phase 1 the counter
                    // reads 1 and then 2, each time dashing again, and 3 ends the combo.
                    if (moveAttackTimes == currentState + 2)
                    {
                        currentAction = Action.none;
                        PlayIdle();
                    }
                    else
                    {
                        LookAtTarget(AlertTarget);
                        MoveAttackDash();
                    }
                }
            }
            else if (actionStep == 2)
            {
                // Step 2 is the long dash from MoveAttackDash. When it returns true, the boss
                // brakes over the next 5 units just as after step 0.
                if (DashTowardsPlayer(0, 1.5f))
                {
                    PlayMoveAttack_1();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0, 1, Action.moveAttack);
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // After the 20-unit rise it reappears 15 above the starting height over the
                    // player's current x. It then falls straight to that x at the starting height,
                    // a point fixed now, so a player who moves afterwards is not followed.
                    transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 15);
                    Vector2 attackV2 = new Vector2(AlertTarget.transform.position.x, initPosition.y);
                    PlayJumpAttack();
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    currentAction = Action.none;
                    PlayGround();
                    PersistentSingleton<SoundManager>.Instance.PlaySE(jumpAttackSE, transform.position);
                    jumpAttackGo = poolerJumpAttack.GetPooledGameObject();
                    // The jump-attack object appears at the pooler's own transform, not at the
                    // boss.
                    jumpAttackGo.transform.position = poolerJumpAttack.transform.position;
                    jumpAttackGo.GetComponent<DamagerSetDmg>().SetDmg(jumpAttackGoDmg);
                    jumpAttackGo.SetActive(true);
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // The second hop uses the same -3 sideways offset and drops the 1 unit gained
                    // by the first; the jump-jump animation then plays.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -3, Target.self, -1, 1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayJumpJump();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // Clearing the action pauses the spell here; AnimSpellMove restarts
                    // Action.spell at step 1.
                    currentAction = Action.none;
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[8]);
                    PlaySpell();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    // charID 1 gets bossSE[9] for this line; every other character gets
                    // bossSE[10].
                    if (charID == 1)
                    {
                        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[9]);
                    }
                    else
                    {
                        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[10]);
                    }
                    PlaySpell_1();
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
    }
    public override void GetDamageDash()
    {
        DashDamage(moveAttackDamager);
    }
    private void AnimAttackClear()
    {
        damagerAttack.ClearIgnoreList();
    }
    private void AnimMoveAttack()
    {
        MoveAttackDash();
    }
    /// <summary>
    /// Within 5 units it makes a short 5-unit dash at step 0; farther away it dashes to the player
    /// at step 2. In both cases the dash effect is drawn at the boss in its facing direction.
    /// </summary>
    private void MoveAttackDash()
    {
        PlayMove();
        if (DistanceAbsX(AlertTarget.transform.position) < 5)
        {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0, 0, Action.moveAttack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, 0, Target.self, 0, 2, Action.moveAttack);
        }
        CommonEffectGunner.Instance.Dash(transform.position, isFacingRight);
    }
    private void AnimJumpJump()
    {
        gunnerJumpJump.Fire(isFacingRight, AlertTarget.transform);
    }
    private void AnimSpell()
    {
        // MapTheWorld and PlayerBeTheWorld get the same 5f value, and the spell art is spawned at
        // the boss between the two calls.
        MapTheWorld(5f);
        Instantiate(spellArt, transform.position, Quaternion.identity);
        PlayerBeTheWorld(5f);
    }
    private void AnimSpellThrow()
    {
        LookAtTarget(AlertTarget);
        gunnerCloak.Fire(isFacingRight, null);
        SetFloatState(1f);
    }
    private void AnimSpellMove()
    {
        // Targets an x offset of -3 from the player at the player's height, resuming Action.spell
        // at step 1.
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -3, Target.alertTarget, 0, 1, Action.spell);
    }
    public override void BossIntroEnter()
    {
        // Intro voice and dialogue depend on charID; unlisted values use bossSE[3] and dialogue
        // 99.
        switch (charID)
        {
            case 0:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                DialogueBox.Instance.StartDialogue(93);
                break;
            case 1:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
                DialogueBox.Instance.StartDialogue(97);
                break;
            case 2:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                DialogueBox.Instance.StartDialogue(90);
                break;
            case 7:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
                DialogueBox.Instance.StartDialogue(101);
                break;
            case 9:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[6]);
                DialogueBox.Instance.StartDialogue(102);
                break;
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
                DialogueBox.Instance.StartDialogue(99);
                break;
        }
        PlayIntro();
    }
    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        DialogueBox.Instance.StartDialogue(100);
        // The retreat point is 10 right of and 12 above the starting position, and the boss faces
        // it before RunAway begins.
        deathP = new Vector2(initPosition.x + 10, initPosition.y + 12);
        LookAtVector2(deathP);
        StartCoroutine(RunAway(1));
    }
}
