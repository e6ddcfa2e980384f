/*
 * Runs a mobile gunner boss. Upgrade arms its gunners and the AIHolHorseGunner helper, spawns an
 * AIHangedMan partner and links it back to this boss. Each decision advances actionSelect through
 * a cycle whose branch at step 1 depends on whether HP has fallen below half. Each action then
 * either fires in place or first repositions, depending on horizontal distance to the target and
 * on the arena bounds. Repositioning sets currentAction and actionStep, and UpdateAction steps
 * these multi-stage moves forward each frame until the attack animation starts. A loss event
 * triggers a victory pose, and death is reported to the partner through DoubleKill.
 */
using UnityEngine;

public class AIHolHorse : AI
{
    [Header("AIHolHorse")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] GunnerVelocityDmg gunnerAttack;
    [SerializeField] GunnerVelocityDmg gunnerMoveAttack;
    [SerializeField] AIHolHorseGunner aIHolHorseGunner;
    [SerializeField] GunnerVelocityDmg gunnerJumpAttack;
    [SerializeField] GunnerVelocityDmg gunnerJumpJump;

    /// <summary>
    /// Counts shots within one jump-jump volley. It is reset before every PlayJumpJump so the
    /// angles start again at 60.
    /// </summary>
    int jumpJumpCounter;
    bool moveToP0;
    /// <summary>
    /// Splits the arena so the boss retreats to the edge point on the opposite half from where it
    /// stands.
    /// </summary>
    private readonly float midPoint = 12.5f;
    /// <summary>
    /// Retreat destinations. When x is above midPoint the boss goes to index 0 at x 2, otherwise to
    /// index 1 at x 23.
    /// </summary>
    readonly Vector2[] edgePoint = new Vector2[] { new Vector2(2, 4), new Vector2(23, 4) };
    /// <summary>
    /// Arena x bounds. Outside them, the boss closes in before attacking instead of firing in
    /// place.
    /// </summary>
    readonly float[] edgePointX = new float[] { 0, 25 };
    float disX;
    [SerializeField] GameObject hangedManGO;
    AIHangedMan hangedMan;

    void Start()
    {
        GetCharID();
        Iam3rdUnit();
        toDoRunAway = true;
    }

    void OnEnable()
    {
        // This subscription is paired with the unsubscribe in OnDisable, so a disabled boss no
        // longer reacts to a loss.
        LevelManager.onLose += Victory;
    }

    void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(7));
        ThirdUpgradeBasic(0.8f);
        SetMoveSpeed(8);
        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1f));
        gunnerMoveAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1f));
        aIHolHorseGunner.InitMoveAttackDmg(Mathf.RoundToInt(thirdArcAtk * 1f));
        gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk * 0.3f));
        gunnerJumpJump.Init(Mathf.RoundToInt(thirdArcAtk * 1f));
        aIHolHorseGunner.InitJumpJumpDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));

        // The partner spawns at a fixed point. Init gives it this boss so it can poll HpLess20 and
        // call DoubleKill.
        hangedMan = Instantiate(hangedManGO, new Vector2(32, 9.5f), Quaternion.identity).GetComponent<AIHangedMan>();
        hangedMan.Init(this);
    }

    public override void AutoDecision()
    {
        // Advancing runAwayStep to 2 makes this block run only once. It comes before the DecAction
        // gate, so it runs even when no decision is due.
        if(runAwayStep == 1)
        {
            runAwayStep = 2;
            // The run-away target is 10 units right of the start position, at the same height.
            deathP = new Vector2(initPosition.x + 10, initPosition.y);
            LookAtVector2(deathP);
            PlayMove();
            StartCoroutine(RunAway(2));


            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            Singleton<DialogueBox>.Instance.StartDialogue(313);
        }

        if (!DecAction) { return; }

        // This is a one-way switch at half HP; from then on, action 2 is part of the cycle.
        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
        }

        // Before half HP the cycle is 0, 1, 3, 0. After it, it is 0, 1, 2, 3, 0, because step 1
        // then leads to 2.
        if (actionSelect == 0)
            actionSelect = 1;
        else if(actionSelect == 1)
        {
            if(currentState == 0)
                actionSelect = 3;
            else
                actionSelect = 2;
        }
        else if(actionSelect == 2)
        {
            actionSelect = 3;
        }
        else
        {
            actionSelect = 0;
        }

        // The distance is stored in a field that action 2 overwrites as a jump offset, so it is
        // only valid for the rest of this decision.
        disX = DistanceAbsX(AlertTarget.transform.position);

        if(actionSelect == 0)
        {
            // Outside the arena bounds, the boss moves first and queues Action.attack, which
            // UpdateAction fires on arrival.
            if (transform.position.x < edgePointX[0] || transform.position.x > edgePointX[1])
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 10f, Target.self, 0f, 0, Action.attack);
            }
            else if (disX < 6)
            {
                PlayMove();
                if (transform.position.x > midPoint)
                    ActionMoveTowardsV2(edgePoint[0], Action.none, edgePoint[0], 0, Action.attack);
                else
                    ActionMoveTowardsV2(edgePoint[1], Action.none, edgePoint[1], 0, Action.attack);
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
        }
        else if(actionSelect == 1)
        {
            // The out-of-bounds case and the under-10 case both dash and queue moveAttack. Only a
            // target 10 or more units away makes the boss fire at once.
            if (transform.position.x < edgePointX[0] || transform.position.x > edgePointX[1])
            {
                PlayDash();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 10f, Target.self, 0f, 0, Action.moveAttack);
                Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
            }
            else if (disX < 10)
            {
                PlayDash();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 10f, Target.self, 0f, 0, Action.moveAttack);
                Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
        }
        else if(actionSelect == 2)
        {
            PlayJump();

            // disX is reused as the jump's horizontal offset. For example, distance 12 gives 3 and
            // distance 5 gives -2.
            if (disX > 9)
                disX = 3;
            else
                disX = -2;
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, disX, Target.self, 5f, 0, Action.jumpAttack);


        }
        else if(actionSelect == 3)
        {
            // For a near target, the boss dashes first and moveToP0 remembers which edge point to
            // reach in step 1. The jump-jump itself starts only after both steps finish.
            if(disX < 10)
            {
                if (transform.position.x > midPoint)
                {
                    moveToP0 = true;
                    LookAtVector2(edgePoint[0]);
                }
                else
                {
                    moveToP0 = false;
                    LookAtVector2(edgePoint[1]);
                }

                PlayDash();
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 10f, Target.self, 0f, 0, Action.jumpJump);
            }
            else
            {
                // A far target gets the volley immediately, with the counter reset so the angles
                // start at 60.
                jumpJumpCounter = 0;
                LookAtTarget(AlertTarget);
                PlayJumpJump();
            }
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            // Attack and moveAttack have only step 0. Arrival within the given tolerance clears
            // the action and fires at the target.
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 1f))
            {
                currentAction = Action.none;

                PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 1.5f))
            {
                currentAction = Action.none;

                PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
        }
        else if(currentAction == Action.jumpAttack)
        {
            // The jump attack has three steps: 0 jumps to the point and fires; 1 slides to an
            // offset of -3, 1 from the boss; 2 jumps to an offset of -1, -6 and lands with
            // PlayGround.
            if(actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1))
                {
                    PlayJumpAttack();

                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, -3f, Target.self, 1f, 1, Action.jumpAttack);
                }     
            }
            else if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 0.4f))
                {
                    PlayJump();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, -1f, Target.self, -6f, 2, Action.jumpAttack);
                }
            }
            else if(actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if(currentAction == Action.jumpJump)
        {
            // The jump-jump has two steps: step 0 ends the dash and queues a move to the
            // remembered edge as step 1, and step 1 fires the volley on arrival.
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1.5f))
                {
                    currentAction = Action.none;
                    PlayMove();

                    if (moveToP0)
                        ActionMoveTowardsV2(edgePoint[0], Action.none, edgePoint[0], 1, Action.jumpJump);
                    else
                        ActionMoveTowardsV2(edgePoint[1], Action.none, edgePoint[1], 1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    jumpJumpCounter = 0;
                    LookAtTarget(AlertTarget);
                    PlayJumpJump();
                }
            }
        }
    }

    protected override void GetDamageAnim()
    {
        // The damage animation plays only while charState is oraora; other hits show no reaction
        // here.
        if(charState == CharState.oraora)
            PlayDamageRandom();
    }

    void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight);
    }

    void AnimMoveAttackFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
        gunnerMoveAttack.Fire(isFacingRight);
    }

    void AnimMoveAttackFire1()
    {
        aIHolHorseGunner.Fire(AlertTarget.transform);
    }

    void AnimJumpAttack()
    {
        // The integer Random.Range gives 300 to 329 degrees for each jump-attack shot.
        gunnerJumpAttack.shootAngle = Random.Range(300, 330);
        gunnerJumpAttack.Fire(isFacingRight);
    }

    void AnimJumpJump()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
        // Each shot drops 10 degrees: 60, 50, 40, and so on through the volley.
        gunnerJumpJump.shootAngle = 60 - (jumpJumpCounter * 10);
        jumpJumpCounter++;
        gunnerJumpJump.Fire(isFacingRight);
    }

    public override void BossIntroEnter()
    {
        PlayIntro();
        // charID, read in Start, picks the intro sound and dialogue. IDs 2 and 3 have their own
        // lines, and every other ID uses the default.
        switch (charID)
        {
            case 2:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
                Singleton<DialogueBox>.Instance.StartDialogue(72);
                break;
            case 3:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[7]);
                Singleton<DialogueBox>.Instance.StartDialogue(316);
                break;
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
                Singleton<DialogueBox>.Instance.StartDialogue(70);
                break;
        }

    }

    void Victory()
    {
        // On a loss, charID 2 gets its own line and every other ID shares one.
        if(charID == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[6]);
            Singleton<DialogueBox>.Instance.StartDialogue(315);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
            Singleton<DialogueBox>.Instance.StartDialogue(314);
        }

        // The current action is cleared so UpdateAction stops steering. The position is then
        // snapped to the starting height so a mid-air boss poses on the ground line.
        currentAction = Action.none;

        LookAtTarget(AlertTarget);
        PlayVictory();
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    public override void Deathrattle()
    {
        // The partner is told of this death before the knockback, so the shared victory count
        // includes this boss.
        hangedMan.DoubleKill();
        KnockbackLookAtMe();
    }

    /// <summary>
    /// This public wrapper lets AIHangedMan wake when this boss falls below the 0.2 threshold.
    /// </summary>
    public bool HpLess20()
    {
        return HpLessThan(0.2f);
    }
}
