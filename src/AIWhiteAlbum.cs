/*
 * Runs a two-phase boss whose decisions cycle through a jump approach, a frozen-gas move attack,
 * jump attacks and dashes between the sides, switching to phase 1 below half HP. AutoDecision
 * picks actionSelect and starts an animation or movement, UpdateAction advances movement by
 * actionStep, and the animation functions spawn gas, ice waves and the shield and chain further
 * steps. attackV2, jumpJumpNum and junpJumpAct are shared by these paths, so the animation
 * functions depend on AutoDecision having set them first.
 */
using UnityEngine;

public class AIWhiteAlbum : AI {
    [Header("AIWhiteAlbum")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] AudioClip[] bossAction;

    [SerializeField] Damager dashDamager;
    Vector2 attackV2;

    [SerializeField] GunnerVelocity[] gunnerfrozenGas;

    [SerializeField] DamagerTriggerFreeze moveAttackDmg;
    [SerializeField] WhiteAlbumShield whiteAlbumShield;

    [SerializeField] SimpleObjectPooler iceWavePooler;
    GameObject iceWaveGo;
    int iceWaveDmg;

    private void Start() {
        GetCharID();
        // Caches a 20-second WaitForSeconds in the inherited wfsSpellCD field.
        wfsSpellCD = new WaitForSeconds(20);
    }

    /// <summary>
    /// Damage values scale from thirdArcAtk; for thirdArcAtk 10 the dash deals 15, the move attack
    /// 10, each ice wave 20 and the shield shots 5.
    /// </summary>
    protected override void Upgrade() {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(44));
        ThirdUpgradeBasic(0.8f);
        SetMoveSpeed(10);
        dashDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        moveAttackDmg.InitFreeze(4f, Mathf.RoundToInt(thirdArcAtk));
        iceWaveDmg = Mathf.RoundToInt(thirdArcAtk * 2f);
    }

    public override void AutoDecision() {
        if (!DecAction) {
            return;
        }

        //进入二阶段
        if (HpLessThan(0.5f) && currentState == 0) {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(142);
            currentState = 1;
            actionSelect = -1;
            speedm = 3f;
            moveAttackDmg.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(8f, 1f);
            moveAttackDmg.transform.localPosition = new Vector2(4f, 0f);
        }
        //二阶段技能
        else if (currentState == 1 && spellEnable) {
            StartCoroutine(SpellCD());
            actionSelect = 2;//堕入无边地狱
        }
        else {
            // Rotation: 0 or 4 leads to 6, 6 to 1, 1 to 3 (in phase 1, 3 with chance 1/3 and 5
            // with 2/3), and anything else, including 2, 3, 5 and -1, to 0 (in phase 1, 0 with 1/3
            // and 4 with 2/3).
            if (actionSelect == 0 || actionSelect == 4) {
                actionSelect = 6;//跳跃逼近
            }
            else if (actionSelect == 6) {
                actionSelect = 1;
            }
            else if (actionSelect == 1) {
                if (currentState == 0) {
                    actionSelect = 3;//跳跃攻击
                }
                else {
                    int rd = UnityEngine.Random.Range(0, 3);
                    switch (rd) {
                        case 0:
                            actionSelect = 3;//跳跃攻击
                            break;
                        case 1:
                            actionSelect = 5;//跳跃三连
                            break;
                        case 2:
                            actionSelect = 5;//跳跃三连
                            break;
                    }
                }
            }
            else {
                if (currentState == 0) {
                    actionSelect = 0;//普通攻击
                }
                else {
                    int rd = UnityEngine.Random.Range(0, 3);
                    switch (rd) {
                        case 0:
                            actionSelect = 0;//普通攻击
                            break;
                        case 1:
                            actionSelect = 4;//跳跃普通攻击
                            break;
                        case 2:
                            actionSelect = 4;//跳跃普通攻击
                            break;
                    }
                }
                
            }
        }

        //执行动作
        if (actionSelect == 0) {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1) {
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if (actionSelect == 2) {
            PlayJumpAttack();
        }
        else if (actionSelect == 3) {
            LookAtTarget(AlertTarget);
            // jumpJumpNum restarts at 1 so the first ice wave lands one unit from the boss.
            jumpJumpNum = 1;
            PlayJumpJump();
        }
        else if (actionSelect == 4) {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 5) {
            LookAtTarget(AlertTarget);
            jumpJumpNum = 1;
            // Only action 5 resets junpJumpAct, which lets AnimJumpJumpExit chain two more jump
            // animations in phase 1.
            junpJumpAct = 0;
            PlayJumpJump();
        }
        else if (actionSelect == 6) {
            PlayJump();
            // On arrival, jump step 0 queues step 1 to come back down, and step 1 ends the action
            // with PlayIdle.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 3, Target.self, 3, 0, Action.jump);
        }
    }

    public override void UpdateAction() {
        if (currentAction == Action.jump) {
            if (actionStep == 0) {
                if (JumpTowardsV2(actionPoint)) {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 3, Target.self, -3, 1, Action.jump);
                }
            }
            else if (actionStep == 1) {
                if (JumpTowardsV2(actionPoint)) {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        else if (currentAction == Action.attack) {
            // Step 10 comes from AnimAttack for action 0 and hands over to step 0 toward attackV2
            // once DecTowardsV2 reports arrival.
            if (actionStep == 10) {
                if (DecTowardsV2(actionPoint, moveSpeed * 0.5f, moveSpeed * 2)) {
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 0, Action.attack);
                }
            }
            else if (actionStep == 0) {
                // On reaching the side the boss is placed at that side's x (leftX -3 or rightX 28)
                // at height 7 and jumps back toward the target; steps 1 and 2 then land it and
                // slow it to a stop.
                if (StraightTowardsV2(actionPoint, speedm, 0)) {
                    if (isFacingRight) {
                        transform.position = new Vector2(rightX, 7);
                    }
                    else {
                        transform.position = new Vector2(leftX, 7);
                    }
                    PlayJump();
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 5, Target.self, -3, 1, Action.attack);
                }
            }
            else if (actionStep == 1) {
                if (JumpTowardsV2(actionPoint)) {
                    PlayMove_1();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5, Target.self, 0, 2, Action.attack);
                }
            }
            else if (actionStep == 2) {
                if (DecTowardsV2(actionPoint, moveSpeed, 2)) {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
            else if (actionStep == 3) {
                // Steps 3, 4 and 5 come from action 4: each arrival turns toward the target and
                // re-picks attackV2 from the new facing, so with the target in between the boss
                // runs side to side through steps 3, 4, 5 and 0, and step 0 ends the chain with
                // the jump back.
                if (StraightTowardsV2(actionPoint, speedm, 0)) {
                    LookAtTarget(AlertTarget);
                    SetAttackPoint();
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 4, Action.attack);
                }
            }
            else if (actionStep == 4) {
                if (StraightTowardsV2(actionPoint, speedm, 0)) {
                    LookAtTarget(AlertTarget);
                    SetAttackPoint();
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 5, Action.attack);
                }
            }
            else if (actionStep == 5) {
                if (StraightTowardsV2(actionPoint, speedm, 0)) {
                    LookAtTarget(AlertTarget);
                    SetAttackPoint();
                    ActionMoveTowardsV2(attackV2, Action.none, attackV2, 0, Action.attack);
                }
            }
        }
    }

    /// <summary>
    /// speedm is the straight-line speed of the side runs, 2 in phase 0 and 3 after the switch;
    /// leftX and rightX are the x positions used for attackV2 and for the placement in step 0.
    /// </summary>
    float speedm = 2f;
    int jumpJumpNum = 1;
    readonly float leftX = -3f, rightX = 28f;

    public override void GetDamageDash() {
        DashDamage(dashDamager);
    }

    //↓-----------------------[动画函数]-----------------------↓
    void AnimAttack() {
        SetAttackPoint();
        PlayMove();
        if (actionSelect == 0) {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 4, Target.self, 0, 10, Action.attack);
        }
        else if (actionSelect == 4) {
            ActionMoveTowardsV2(attackV2, Action.none, attackV2, 3, Action.attack);
        }
    }
    void SetAttackPoint() {
        if (isFacingRight) {
            attackV2 = new Vector2(rightX, 4);
        } else {
            attackV2 = new Vector2(leftX, 4);
        }
    }

    void AnimMoveAttackSE() {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[0], transform.position);
    }
    /// <summary>
    /// The angle comes from the animation; phase 0 fires gunnerfrozenGas[0] and phase 1 fires
    /// gunnerfrozenGas[1] in the facing direction.
    /// </summary>
    void AnimMoveAttack(int angle) {
        if (currentState == 0) {
            gunnerfrozenGas[0].shootAngle = angle;
            gunnerfrozenGas[0].Fire(isFacingRight);
        }
        else if (currentState == 1) {
            gunnerfrozenGas[1].shootAngle = angle;
            gunnerfrozenGas[1].Fire(isFacingRight);
        }
    }
    /// <summary>
    /// Shield shots deal half of thirdArcAtk, rounded, and aim at the alert target; Bulwark is set
    /// true at the same moment.
    /// </summary>
    void AnimJumpAttack() {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[1], transform.position);
        whiteAlbumShield.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f), AlertTarget.transform);
        whiteAlbumShield.gameObject.SetActive(true);
        Bulwark = true;
    }
    /// <summary>
    /// Each call places a wave jumpJumpNum units ahead in the facing direction and then increments
    /// it, so successive waves land 1, 2, 3 units out.
    /// </summary>
    void AnimJumpJump() {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[2], transform.position);
        iceWaveGo = iceWavePooler.GetPooledGameObject();
        iceWaveGo.transform.position = new Vector2(transform.position.x + jumpJumpNum * (isFacingRight ? 1 : -1), transform.position.y);
        iceWaveGo.GetComponent<DamagerSetDmg>().SetDmg(iceWaveDmg);
        iceWaveGo.SetActive(true);
        ++jumpJumpNum;
    }
    /// <summary>
    /// Same spacing as AnimJumpJump but two waves at a time, mirrored to both sides, e.g. +1 and
    /// -1, then +2 and -2.
    /// </summary>
    void AnimJumpJumpB() {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[2], transform.position);
        iceWaveGo = iceWavePooler.GetPooledGameObject();
        iceWaveGo.transform.position = new Vector2(transform.position.x + jumpJumpNum, transform.position.y);
        iceWaveGo.GetComponent<DamagerSetDmg>().SetDmg(iceWaveDmg);
        iceWaveGo.SetActive(true);
        iceWaveGo = iceWavePooler.GetPooledGameObject();
        iceWaveGo.transform.position = new Vector2(transform.position.x + jumpJumpNum * -1, transform.position.y);
        iceWaveGo.GetComponent<DamagerSetDmg>().SetDmg(iceWaveDmg);
        iceWaveGo.SetActive(true);
        ++jumpJumpNum;
    }

    int junpJumpAct;
    /// <summary>
    /// Only in phase 1: with junpJumpAct 0 it plays JumpJump_1, with 1 it turns and replays
    /// JumpJump, each time restarting jumpJumpNum; at 2 or more nothing is chained.
    /// </summary>
    void AnimJumpJumpExit() {
        if (currentState == 1) {
            if (junpJumpAct == 0) {
                jumpJumpNum = 1;
                PlayJumpJump_1();
                ++junpJumpAct;
            }
            else if (junpJumpAct == 1) {
                LookAtTarget(AlertTarget);
                jumpJumpNum = 1;
                PlayJumpJump();
                ++junpJumpAct;
            }
        }
    }
    //↑-----------------------[动画函数]-----------------------↑

    public override void BossIntroEnter() {
        if (charID == 9) {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(137);
        }
        else {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(140);
        }
        PlayIntro();
    }

    /// <summary>
    /// Hides the shield, drops the boss back to its starting height, plays the sound and raises the
    /// victory event.
    /// </summary>
    public override void Deathrattle() {
        whiteAlbumShield.gameObject.SetActive(false);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        LevelManager.onVictory?.Invoke();
    }
}
