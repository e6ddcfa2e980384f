/*
 * Runs a multi-phase boss. AutoDecision picks an action from HP thresholds and a rotating index,
 * then starts it through the base-class move helpers. UpdateAction advances that action step by
 * step until an animation plays. The fight opens in a dormant state 0 that ends on the first
 * damage, when the boss crosses the arena and takes the puppet's place. Below 80% HP a four-shot
 * jump volley runs, and below 50% a single oil spell follows; both are gated by jumpJumpTimes,
 * which animation events and the spell's last step raise. A level loss makes the boss play its
 * victory animation.
 */
using UnityEngine;

public class AIEbonyDevil : AI
{
    #region Basic

    /// <summary>
    /// bossSE is indexed 0 intro, 1 death, 2 jump attack, 3 spell and 4 victory, so it needs at
    /// least five clips.
    /// </summary>
    [Header("EbonyDevil")]
    [SerializeField] private AudioClip[] bossSE;

    /// <summary>
    /// Must be set before the move action ends, because its position is copied onto the boss and
    /// the object is then destroyed.
    /// </summary>
    public GameObject puppet;
    [SerializeField] private Damager attackDamager;
    [SerializeField] private Damager moveAttackDamager;
    [SerializeField] private Damager jumpAttackDamager;

    [SerializeField] private GunnerVelocityDmg jumpJumpGunner;
    /// <summary>
    /// Counts volley shots and the spell, and the shown code only increases it. Values 0 to 3
    /// choose each shot's direction, reaching 4 ends the volley, and the spell raises it to 5,
    /// which stops further spells.
    /// </summary>
    private int jumpJumpTimes;

    [SerializeField] private SimpleObjectPooler spellPooler;

    private readonly Vector2 midV2 = new Vector2(12.5f, 4);
    private readonly float midPX=12.5f;
    /// <summary>
    /// The two side points lie 17.5 units either side of midPX: 12.5 - 17.5 = -5 and 12.5 + 17.5 =
    /// 30.
    /// </summary>
    private Vector2[] sideP = new Vector2[]
    {
        new Vector2(-5,4),
        new Vector2(12.5f+17.5f,4)
    };

    private void Start()
    {
        wfsSpellCD = new WaitForSeconds(10);
    }

    private void OnEnable()
    {
        // The handler is added only while enabled and removed in OnDisable, so a disabled boss
        // does not react to a level loss.
        LevelManager.onLose += Victory;
    }
    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(5));
        ThirdUpgradeBasic(0.8f);
        // Mathf.RoundToInt rounds halves to even, so a thirdArcAtk of 7 gives 7 × 1.5 = 10.5 and a
        // damage of 10, not 11.
        attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        moveAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        jumpAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));

        jumpJumpGunner.Init(Mathf.RoundToInt(thirdArcAtk * 1f));
    }

    #endregion

    #region AI

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }

        // At full HP no phase changes. Below it only one branch runs per call, so the state rises
        // at most one step per decision.
        if (CurrentHP != MaximumHP)
        {
            if (currentState == 0 && CurrentHP < MaximumHP)
            {
                // The first damage in the dormant state selects action 5. currentState stays 0, so
                // the rotation below is skipped on this call.
                actionSelect = 5;
            }
            else if (currentState == 1 && HpLessThan(0.8f))
            {
                currentState = 2;
            }
            else if (currentState == 2 && HpLessThan(0.5f))
            {
                currentState = 3;
            }
        }

        if (currentState > 0)
        {
            // Entering state 2 selects the volley until four shots are counted. In state 3, with 4
            // counted, the spell runs when spellEnable allows it, starts its cooldown coroutine
            // and later raises the count to 5. Otherwise the index rotates 0 → 2 → 1 → 0, that is
            // attack, jump attack, move attack, and any other value such as 3, 4 or 5 restarts at
            // 0.
            if (currentState >= 2 && jumpJumpTimes < 4)
            {
                actionSelect = 3;
            }
            else if (currentState == 3 && jumpJumpTimes < 5 && spellEnable)
            {
                StartCoroutine(SpellCD());
                actionSelect = 4;
            }
            else if (actionSelect == 0)
            {
                actionSelect = 2;
            }
            else if (actionSelect == 2)
            {
                actionSelect = 1;
            }
            else
            {
                actionSelect = 0;
            }
        }


        // Actions 0 to 2 each start with a jump leg. The integer before the action is the step
        // that the matching actionStep branch in UpdateAction continues from.
        if (actionSelect == 0)
        {
            ActionMoveTowardsTargetOffsetBoss(
                Target.alertTarget, Action.jump,
                Target.self, 2,
                Target.self, 2,
                0, Action.attack);
        }
        else if (actionSelect == 1)
        {
            ActionMoveTowardsTargetOffsetBoss(
                Target.alertTarget, Action.jump,
                Target.self, -1,
                Target.self, 2,
                0, Action.moveAttack);
        }
        else if (actionSelect == 2)
        {
            ActionMoveTowardsTargetOffsetBoss(
                Target.alertTarget, Action.jump,
                Target.self, 2,
                Target.self, 4,
                0, Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            // When more than 2 units from the centre horizontally, the boss dashes there first and
            // the jumpJump action starts the volley on arrival. Within 2 units the volley starts
            // at once.
            if (DistanceAbsX(midV2) > 2)
            {
                PlayDash();
                ActionMoveTowardsV2(
                    midV2, Action.none,
                    midV2, 0, Action.jumpJump);

                Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
            }
            else
            {
                PlayJumpJump();
            }
            
        }
        else if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            {
                // The boss jumps toward the farther side. At x = 20, which is above 12.5, it faces
                // sideP[0] at -5 and uses offset -4.
                if (transform.position.x > midPX)
                {
                    LookAtVector2(sideP[0]);
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.self, Action.jump,
                        Target.self, -4,
                        Target.self, 4,
                        0, Action.spell);
                }
                else
                {
                    LookAtVector2(sideP[1]);
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.self, Action.jump,
                        Target.self, 4,
                        Target.self, 4,
                        0, Action.spell);
                }
            }
        }
        else if (actionSelect == 5)
        {
            // The target is sideP[1] at x = 30, and arrival is handled by the move branch of
            // UpdateAction.
            ActionMoveTowardsV2(
                sideP[0], Action.move,
                sideP[1], 0, Action.move);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            // Arrival ends the dormant phase for good: the float state is set, the boss takes the
            // puppet's place, currentState becomes 1 so action 5 is never chosen again, and the
            // rise animation plays.
            if (StraightTowardsV2(actionPoint, 1,0))
            {
                SetFloatState(1);
                transform.position = puppet.transform.position;
                Destroy(puppet);
                currentState = 1;
                Iam3rdUnit();
                currentAction = Action.none;
                PlayRise();
            }
        }
        else if (currentAction == Action.attack)
        {
            // The attack uses two jump legs, the second offset 2 and -2 from the boss, after which
            // the attack animation plays.
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.none, Action.none,
                        Target.self, 2,
                        Target.self, -2,
                        1, Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep==0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.none, Action.none,
                        Target.self, -1,
                        Target.self, -2,
                        1, Action.moveAttack);
                }
            }
            else if (actionStep==1)
            {
                // After the second hop the move-attack animation starts, and the boss travels
                // straight at speed 1.5 toward a point offset 15 from itself, landing in step 2.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    PlayMoveAttack();
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.none, Action.none,
                        Target.self, 15,
                        Target.self, 0,
                        2, Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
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
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.none, Action.none,
                        Target.self, 1,
                        Target.self, -1,
                        1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // The jump effect is spawned where this third leg starts.
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.alertTarget, Action.none,
                        Target.self, 4,
                        Target.self, 4,
                        2, Action.jumpAttack);

                    Singleton<CommonEffectGunner>.Instance.Jump(transform.position);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // Plays the jump-attack sound and animation, then moves straight at speed 1.5
                    // to offsets 0 and -7, and step 3 lands with PlayGround.
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);

                    PlayJumpAttack();
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.alertTarget, Action.none,
                        Target.self, 0,
                        Target.self,-7,
                        3, Action.jumpAttack);
                }
            }
            else if (actionStep == 3)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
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
                // This step is reached only after the dash from action 3, and the volley starts on
                // arrival.
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    currentAction = Action.none;
                    PlayJumpJump();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep==0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // Each spell leg re-checks which half of the arena the boss is in and faces
                    // the opposite side, so the offset signs (±6 here, ±4 next) follow that side.
                    if (transform.position.x > midPX)
                    {
                        LookAtVector2(sideP[0]);
                        ActionMoveTowardsTargetOffsetBoss(
                            Target.self, Action.none,
                            Target.self, -6,
                            Target.self, 7,
                            1, Action.spell);
                    }
                    else
                    {
                        LookAtVector2(sideP[1]);
                        ActionMoveTowardsTargetOffsetBoss(
                            Target.self, Action.none,
                            Target.self, 6,
                            Target.self, 7,
                            1, Action.spell);
                    }
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // The spell animation starts at the top of the second leg, and the third leg
                    // drops by the -11 offset.
                    PlaySpell();
                    if (transform.position.x > midPX)
                    {
                        LookAtVector2(sideP[0]);
                        ActionMoveTowardsTargetOffsetBoss(
                            Target.self, Action.none,
                            Target.self, -4,
                            Target.self, -11,
                            2, Action.spell);
                    }
                    else
                    {
                        LookAtVector2(sideP[1]);
                        ActionMoveTowardsTargetOffsetBoss(
                            Target.self, Action.none,
                            Target.self, 4,
                            Target.self, -11,
                            2, Action.spell);
                    }
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // Spawns one pooled spell object at each AIEbonyDevilOil in the scene, with
                    // damage of thirdArcAtk × 0.3 rounded (100 gives 30). With no oil objects
                    // nothing spawns, but the count still rises, from 4 to 5.
                    foreach (AIEbonyDevilOil aIEbonyDevilOil in FindObjectsOfType<AIEbonyDevilOil>())
                    {
                        GameObject obj = spellPooler.GetPooledGameObject();
                        obj.transform.position = aIEbonyDevilOil.transform.position;
                        obj.GetComponent<Damager>().SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.3f));
                        obj.SetActive(true);
                    }
                    jumpJumpTimes++;
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
    }

    #endregion

    #region AnimationEvent

    protected override void GetDamageAnim()
    {
        // Damage animations play only when thirdDmg is set and the boss is in the oraora state.
        if (!thirdDmg)
        {
            return;
        }

        if (charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }

    private void AnimJumpJumpLookAt()
    {
        // Reads the shot count before AnimJumpJumpFire raises it. Shots 0 and 1 face sideP[0] at
        // angles 40 then 80, and shots 2 and 3 face sideP[1] in the same way. From 4 on, the last
        // facing and angle are kept.
        if (jumpJumpTimes == 0)
        {
            LookAtVector2(sideP[0]);
            jumpJumpGunner.shootAngle = 40;
        }
        else if (jumpJumpTimes == 1)
        {
            LookAtVector2(sideP[0]);
            jumpJumpGunner.shootAngle = 80;
        }
        else if (jumpJumpTimes == 2)
        {
            LookAtVector2(sideP[1]);
            jumpJumpGunner.shootAngle = 40;
        }
        else if (jumpJumpTimes == 3)
        {
            LookAtVector2(sideP[1]);
            jumpJumpGunner.shootAngle = 80;
        }
    }
    private void AnimJumpJumpFire()
    {
        jumpJumpGunner.Fire(isFacingRight, null);
        jumpJumpTimes++;
    }
    private void AnimJumpJumpExit()
    {
        // Replays the volley animation until four shots are counted, so one action 3 yields the
        // whole volley.
        if (jumpJumpTimes<4)
        {
            PlayJumpJump();
        }
    }

    #endregion

    #region Common

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);

        Singleton<DialogueBox>.Instance.StartDialogue(35);

        PlayIntro();
    }
    void Victory()
    {
        // Clearing the action means no branch of UpdateAction moves the boss during the victory
        // animation.
        currentAction = Action.none;
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        PlayVictory();
    }

    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();

        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);

        KnockbackLookAtMe();
    }

    #endregion
}
