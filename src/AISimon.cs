/*
 * Runs a boss fight in which AutoDecision picks one move per decision, either starting it at once
 * when the alert target is close enough on the x axis or walking toward the target with that move
 * queued in currentAction. UpdateAction then advances the queued move frame by frame, branching on
 * currentAction and actionStep, and each finished approach clears currentAction before the
 * matching Play call so that branch runs once. The Anim methods carry out each move's effects:
 * sounds, gunner shots, the reusable cross projectiles and the two-hop jump arc. Damage values
 * stay zero until Upgrade derives them from thirdArcAtk, and bomb explosions are spawned for
 * KillerQueenBomb.onBomb only while the component is enabled.
 */
using UnityEngine;

public class AISimon : AI
{
    [Header("AISimon"), SerializeField]
    private AudioClip[] bossSE;

    [SerializeField]
    private Damager attackDamager;

    [SerializeField]
    private Damager attack_1Damager;
    
    [SerializeField]
    private GunnerVelocityDmg gunnerMoveAttack;
    [SerializeField]
    private GameObject aiSimonCrossGO;

    #region jumpAttack
    /// <summary>
    /// Two cross projectiles, one per index passed to AnimJumpAttackFire, created on first use and
    /// reactivated on later casts; Deathrattle hides whichever exist.
    /// </summary>
    private AISimonCross[] aiSimonCross = new AISimonCross[2];
    /// <summary>
    /// Scratch pair of waypoints, recomputed on every AnimJumpAttackFire call before being handed
    /// to the cross.
    /// </summary>
    private Vector2[] jumpAttackP = new Vector2[2];
    private int jumpAttackDmg;
    /// <summary>
    /// Set by AnimJumpAttackJump and read when the first hop lands, so the second hop keeps the
    /// first hop's x offset sign: -3 then -3 when true, +3 then +3 when false, with y going up 3
    /// and then back down 3.
    /// </summary>
    private bool jumpAttackF;
    #endregion

    [SerializeField]
    private GunnerVelocity gunnerJumpJump;

    [SerializeField]
    private AudioClip seBomb;
    [SerializeField]
    private SimpleObjectPooler effectBomb;
    private GameObject bombGo;
    private int bombDmg;

    [SerializeField]
    private GunnerVelocityDmg gunnerSpell;

    private void OnEnable()
    {
        KillerQueenBomb.onBomb += OnBomb;
    }

    private void OnDisable()
    {
        KillerQueenBomb.onBomb -= OnBomb;
    }

    /// <summary>
    /// Plays the bomb sound at the boss but places a pooled explosion at v2 and gives it bombDmg,
    /// which is zero until Upgrade has run.
    /// </summary>
    public void OnBomb(Vector2 v2)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(seBomb, transform.position);
        bombGo = effectBomb.GetPooledGameObject();
        bombGo.transform.position = v2;
        bombGo.GetComponent<Damager>().SetDmg(bombDmg);
        bombGo.SetActive(true);
    }


    protected override void Upgrade()
    {
        // Every damage value scales from thirdArcAtk through Mathf.RoundToInt, which rounds halves
        // to even: with thirdArcAtk 7 the 1.5 multiplier gives 10.5 and rounds to 10, the 2.5
        // multiplier gives 17.5 and rounds to 18, and the move attack gets 7.
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(27));
        Iam3rdUnit();
        ThirdUpgradeBasic(1);
        SetMoveSpeed(5);
        attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        attack_1Damager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2.5f));
        gunnerMoveAttack.Init(Mathf.RoundToInt(thirdArcAtk));
        jumpAttackDmg = Mathf.RoundToInt(thirdArcAtk * 1.5f);
        bombDmg = Mathf.RoundToInt(thirdArcAtk * 1.5f);
        gunnerSpell.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
    }

    public override void AutoDecision()
    {
        // Decisions are ignored until BossIntroEnter sets DecAction.
        if (!DecAction)
            return;
        // Setting currentState to 1 makes this branch fire only once; it forces choice 5, which
        // the random pick never yields because the integer Random.Range excludes its upper bound
        // of 5.
        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            SetFloatState(1);
            actionSelect = 5;
        }
        else 
        {
            actionSelect = Random.Range(0, 5);
        }

        // Each choice has its own x range: attack under 3 units, jump attack under 10, spell under
        // 5; outside that range the boss walks toward the target with the move queued, and
        // UpdateAction starts it on arrival.
        if (actionSelect == 0)
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 3)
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
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 10)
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
            // Reversed test: closer than 2 units, the boss first hops by x -2 and up 2, and the
            // two jumpJump steps in UpdateAction bring it back down before firing; otherwise it
            // fires where it stands.
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2, Target.self, 2, 0, Action.jumpJump);
            }
            else
            {
                LookAtTarget(AlertTarget);
                PlayJumpJump();
            }
        }
        else if (actionSelect == 4)
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 5)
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
        else if (actionSelect == 5) 
        {
            LookAtTarget(AlertTarget);
            PlayIntro1();
        }
    }

    public override void UpdateAction()
    {
        // actionPoint comes from BossIntroEnter's x offset of 10; SetInitPosition runs only on
        // arrival, so the recorded position is where the walk ended.
        if (currentAction == Action.intro)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    SetInitPosition();
                    currentAction = Action.none;
                    PlayIntro();
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            // Repeats each frame until DashTowardsPlayer reports arrival; clearing currentAction
            // before PlayAttack stops this branch from running again.
            if (DashTowardsPlayer(-1, 1))
            {
                currentAction = Action.none;
                PlayAttack();
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-5, 1))
                {
                    currentAction = Action.none;
                    PlayJumpAttack();
                }
            }
            else if(actionStep == 1)
            {
                // Step 1 starts from AnimJumpAttackJump; the landing queues the second hop with
                // the same x sign (see jumpAttackF) and, in phase 1 only, also plays the
                // JumpAttack_1 variant.
                if (JumpTowardsV2(actionPoint, 1.5f))
                {
                    if (jumpAttackF)
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, -3, Target.self, -3, 2, Action.jumpAttack);
                    else
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3, Target.self, -3, 2, Action.jumpAttack);

                    if (currentState == 1)
                        PlayJumpAttack_1();
                }
            }
            else if (actionStep == 2)
            {
                if(JumpTowardsV2(actionPoint, 1.5f))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1.5f))
                {
                    // The retreat hop went x -2 and up 2; this second hop goes x -2 and down 2, so
                    // the boss ends 4 units over at its starting height before PlayJumpJump.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -2, 1, Action.jumpJump);
                }
            }
            else if(actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1.5f))
                {
                    currentAction = Action.none;
                    PlayJumpJump();

                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (DashTowardsPlayer(-3, 1))
            {
                currentAction = Action.none;
                PlaySpell();
            }
        }
    }

    protected override void GetDamageAnim()
    {
        // Hit reactions play only while charState is oraora.
        if (charState == CharState.oraora)
            PlayDamageRandom();
    }

    void SwitchWeapon()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
    }

    void AnimAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
    }

    void AnimMoveAttack()
    {
        gunnerMoveAttack.Fire(isFacingRight);
    }

    /// <summary>
    /// Waypoints depend on facing: at x 5 facing right the cross flies to x 15 and then to x -55,
    /// at the boss's current height; facing left mirrors this to -5 and then 65.
    /// </summary>
    void AnimJumpAttackFire(int i)
    {
        if (isFacingRight)
        {
            jumpAttackP[0] = new Vector2(transform.position.x + 10, transform.position.y);
            jumpAttackP[1] = new Vector2(transform.position.x - 60, transform.position.y);
        }
        else
        {
            jumpAttackP[0] = new Vector2(transform.position.x - 10, transform.position.y);
            jumpAttackP[1] = new Vector2(transform.position.x + 60, transform.position.y);
        }

        // A reused cross is moved to the boss before reactivation so it does not reappear where it
        // last stopped.
        if (aiSimonCross[i] == null)
            aiSimonCross[i] = Instantiate(aiSimonCrossGO, transform.position, Quaternion.identity).GetComponent<AISimonCross>();
        else
        {
            aiSimonCross[i].gameObject.transform.position = transform.position;
            aiSimonCross[i].gameObject.SetActive(true);
        }
        aiSimonCross[i].StartMove(jumpAttackP[0], jumpAttackP[1], jumpAttackDmg);
    }

    void AnimJumpAttackJump()
    {
        // Within 5 units the hop uses x offset -3, otherwise +3; both rise 3, and jumpAttackF
        // records the choice for the second hop.
        if(DistanceAbsX(AlertTarget.transform.position) < 5)
        {
            jumpAttackF = true;
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, -3, Target.self, 3, 1, Action.jumpAttack);
        }
        else
        {
            jumpAttackF = false;
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3, Target.self, 3, 1, Action.jumpAttack);
        }
    }

    void AnimJumpJumpFire()
    {
        //設置射擊角度，根據距離計算
        float targetDistance = DistanceAbsX(AlertTarget.transform.position); //取目標距離
        // target range is like < 0, 6, 11 > ~ < 85, 75, 60 >
        if (targetDistance < 4)
            gunnerJumpJump.shootAngle = 85;
        else if (targetDistance < 7)
            gunnerJumpJump.shootAngle = 75;
        else
            gunnerJumpJump.shootAngle = 60;
        // A target 5 units away gets 75 degrees; exactly 4 or 7 falls into the next, flatter band
        // because the tests are strict less-than.
        gunnerJumpJump.Fire(isFacingRight);
    }

    void AnimSpellFire()
    {
        float targetDistance = DistanceAbsX(AlertTarget.transform.position); //取目標距離
        // Same banding as AnimJumpJumpFire with flatter angles: under 4 gives 80, under 7 gives
        // 70, otherwise 55.
        if (targetDistance < 4)
            gunnerSpell.shootAngle = 80;
        else if (targetDistance < 7)
            gunnerSpell.shootAngle = 70;
        else
            gunnerSpell.shootAngle = 55;
        gunnerSpell.Fire(isFacingRight);
    }

    void AnimIntro1TheWorld()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
        PlayerBeTheWorld(5f);
    }

    void AnimIntro1Heal()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
        HealPart(0.2f);
    }

    public override void BossIntroEnter()
    {
        PlayMove();
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 10, Target.self, 0, 0, Action.intro);
        DecAction = true;
    }
    
    public override void Deathrattle()
    {
        // Each cross is null-checked because it exists only after the first jump attack fire for
        // its index.
        LevelManager.onVictory?.Invoke();
        if (aiSimonCross[0] != null)
            aiSimonCross[0].gameObject.SetActive(false);
        if (aiSimonCross[1] != null)
            aiSimonCross[1].gameObject.SetActive(false);
        KnockbackLookAtMe();
    }
}
