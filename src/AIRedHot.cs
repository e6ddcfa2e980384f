/*
 * Three-phase boss whose phases follow its health. AutoDecision picks an actionSelect on each call
 * and either starts an animation or starts a multi-step action. UpdateAction then advances that
 * action through actionStep until it sets currentAction back to none. Crossing 75% and 40% health
 * swaps the BGM and plays an intro first, and the third phase also spawns two electric hazards.
 * Animation events fire bullets, teleport the boss for the big jump and end actions, so the
 * animator clips and this code must stay in step.
 */
using UnityEngine;

public class AIRedHot : AI
{
    [Header("AIRedHot")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private AudioClip[] bossAttack;
    [SerializeField] private AudioClip[] bossJumpJump;
    [SerializeField] private AudioClip[] bossAction;
    [SerializeField] private Damager dashDamager;
    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    [SerializeField] private GameObject jumpJumpArt;
    [SerializeField] private DamagerTriggerKnockback jumpJumpDamager;
    [SerializeField] private DamagerTriggerKnockback spellDamager;
    [SerializeField] private GameObject elec;

    /// <summary>
    /// Jump waypoints: indices 0 and 2 are the left-side targets, 1 and 3 the right-side ones, and
    /// index 4 is the middle point where every jump ends.
    /// </summary>
    private readonly Vector2[] jumpPoints = {
        new Vector2(-3.5f, 4f),
        new Vector2(28.5f, 4f),
        new Vector2(-1.5f, 9f),
        new Vector2(26.5f, 9f),
        new Vector2(12.5f, 4f)
    };
    private Vector2[] jumpV2s = new Vector2[2];     //第一段与第二段跳跃的目的地
    /// <summary>
    /// Spell route points: 0 to 2 are used when the player is to the right, 3 to 5 otherwise, and
    /// are copied into the first three slots of spellV2.
    /// </summary>
    private readonly Vector2[] spellPoint = {
        new Vector2(-1f,7f),
        new Vector2(26f,10f),
        new Vector2(8f,15f),
        new Vector2(26f,7f),
        new Vector2(-1f,10f),
        new Vector2(17f,15f)
    };
    /// <summary>
    /// Slot 3 is filled only at spell step 2, with the player's x at ground height.
    /// </summary>
    private Vector2[] spellV2 = new Vector2[4];     //施法的目的地
    private readonly Vector2[] elecP = {
        new Vector2(1.5f,8f),
        new Vector2(23.5f,8f)
    };
    private int action1Times;   //记录第一状态中，做出选择1之前做出选择0的次数
    private int elecDmg;
    private bool jumpToLeft;    //是飞向左边的平台还是右边的平台
    private Vector2 jumpJumpArtV2;      //大跳的目标坐标

    /// <summary>
    /// Gives this boss a 15-second WaitForSeconds in wfsSpellCD; AIRideArmor sets its own to 5
    /// seconds in Upgrade.
    /// </summary>
    private void Start()
    {
        wfsSpellCD = new WaitForSeconds(15);
    }

    /// <summary>
    /// Damage values are multiples of thirdArcAtk rounded by Mathf.RoundToInt, which rounds halves
    /// to even. With thirdArcAtk 3 the 1.5x hits give 4 and the spell gives 9; with 5 they give 8
    /// and 15.
    /// </summary>
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(30));
        ThirdUpgradeBasic(1f);

        SetMoveSpeed(15);

        dashDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));

        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));

        jumpJumpDamager.InitKnockback3(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));

        spellDamager.InitKnockback0(this, Mathf.RoundToInt(thirdArcAtk * 3f));

        elecDmg = Mathf.RoundToInt(thirdArcAtk * 1.5f);
    }

    public override void AutoDecision()
    {
        //剧情期间无法操作
        if (!DecAction)
        {
            return;
        }

        //血量低于75%进入二阶段
        if (currentState == 0 && HpLessThan(0.75f))
        {
            // Entering a phase sets actionSelect to -2, so this same call plays the intro instead
            // of an attack. Because of the else-if, one call moves at most one phase: a drop from
            // phase one straight below 40% reaches phase three only on the next call.
            PersistentSingleton<SoundManager>.Instance.PlayBGM("エレキなギタリスト1");
            currentState = 1;
            actionSelect = -2;
        }
        //血量低于40%进入三阶段
        else if (currentState == 1 && HpLessThan(0.4f))
        {
            PersistentSingleton<SoundManager>.Instance.PlayBGM("エレキなギタリスト2");
            currentState = 2;
            actionSelect = -2;
            // The hazards are spawned once, at the fixed elecP points, with the damage computed in
            // Upgrade.
            Instantiate(elec, elecP[0], Quaternion.identity).GetComponent<DamagerSetDmg>().SetDmg(elecDmg);
            Instantiate(elec, elecP[1], Quaternion.identity).GetComponent<DamagerSetDmg>().SetDmg(elecDmg);
        }

        if (actionSelect == -2)
        {
            // -2 is only a marker; turning it into 6 keeps every phase branch below from running
            // on this call.
            actionSelect = 6;
        }
        //第一阶段
        else if (currentState == 0)
        {
            // action1Times counts 1, 2 and 3 with a move each time, then resets and picks the
            // jump, so phase one repeats three moves and one jump.
            if (action1Times == 3)
            {
                action1Times = 0;
                actionSelect = 1;
            }
            else
            {
                action1Times++;
                actionSelect = 0;
            }
        }
        //第二阶段
        else if (currentState == 1)
        {
            // The integer Random.Range excludes its upper bound, so this picks only 2 or 3.
            actionSelect = Random.Range(2, 4);
        }
        //第三阶段
        else if (currentState == 2)
        {
            //放法术，让CD开始计时
            if (spellEnable)
            {
                // A ready spell overrides the cycle for one call.
                StartCoroutine(SpellCD());
                actionSelect = 5;
            }
            else
            {
                if (actionSelect == 2)
                {
                    actionSelect = 3;
                }
                else if (actionSelect == 3)
                {
                    actionSelect = 4;
                }
                else
                {
                    // Any other earlier value, including 5 after a spell or 6 after the intro,
                    // restarts the 2, 3, 4 cycle here.
                    actionSelect = 2;
                }
            }
        }

        if (actionSelect == 0)
        {
            PlayMove();
            // Step 0 with offset 5 starts the move action that UpdateAction walks through steps 0
            // to 2.
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0f, 0, Action.move);
        }
        else if (actionSelect == 1)
        {
            // A boss standing right of the player picks the left-side points 0 and 2; otherwise it
            // picks the right-side points 1 and 3.
            jumpToLeft = transform.position.x > AlertTarget.transform.position.x;
            if (jumpToLeft)
            {
                jumpV2s[0] = jumpPoints[0];
                jumpV2s[1] = jumpPoints[2];
            }
            else
            {
                jumpV2s[0] = jumpPoints[1];
                jumpV2s[1] = jumpPoints[3];
            }
            LookAtVector2(jumpV2s[0]);
            PlayJump();
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3, Target.self, 0f, 0, Action.jump);
        }
        else if (actionSelect == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAttack[Random.Range(0, bossAttack.Length)]);
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if (actionSelect == 4)
        {
            // Clip 0 marks the start of the big jump; AnimJumpJump later plays one of the
            // remaining clips.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossJumpJump[0]);
            PlayJumpJump();
        }
        else if (actionSelect == 5)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
            // A positive difference means the player is to the right, which selects route points 0
            // to 2.
            if (AlertTarget.transform.position.x - transform.position.x > 0)
            {
                spellV2[0] = spellPoint[0];
                spellV2[1] = spellPoint[1];
                spellV2[2] = spellPoint[2];
            }
            else
            {
                spellV2[0] = spellPoint[3];
                spellV2[1] = spellPoint[4];
                spellV2[2] = spellPoint[5];
            }
            PlaySpell();
            // The first leg targets spellV2[0]; UpdateAction chains the legs to slots 1 and 2,
            // then a final dash to the player's ground position.
            ActionMoveTowardsV2(spellV2[0], Action.none, spellV2[0], 0, Action.spell);
        }
        else if (actionSelect == 6)
        {
            PlayIntro1();
        }
    }

    /// <summary>
    /// Each branch waits for its movement helper to return true, then either queues the next step
    /// with a new target or ends the action by setting currentAction to none.
    /// </summary>
    public override void UpdateAction()
    {
        //移动行为
        if (currentAction == Action.move)
        {
            //步骤0：行动到目的地
            if (actionStep == 0)
            {
                if (DecTowardsV2(actionPoint, 5f, moveSpeed))
                {
                    //面向玩家
                    if (IsFacingV2(AlertTarget.transform.position))
                    {
                        //如果自身距离目标坐标大于2，则进入一段跳跃移动
                        if (DistanceAbsX(AlertTarget.transform.position) > 2)
                        {
                            // Both this path, via DashTowardsPlayer in step 1, and the direct dash
                            // finish in step 2.
                            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1, Target.self, 0f, 1, Action.move);
                        }
                        //否则直接进入冲刺行为
                        else
                        {
                            PlayMove_1();
                            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0f, 2, Action.move);
                        }
                    }
                    //不面向玩家，则直接冲刺
                    else
                    {
                        PlayMove_1();
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0f, 2, Action.move);
                    }
                }
            }
            //步骤1：进入一段跳跃
            else if (actionStep == 1)
            {
                if (DashTowardsPlayer(0, 1f))
                {
                    PlayMove_1();
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0f, 2, Action.move);
                }
            }
            //步骤2：行动移动到目的地并转向结束，切换到Idle行为
            else if (actionStep == 2)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3f))
                {
                    // Facing is flipped on arrival, in the same way as the jump's last step.
                    isFacingRight = !isFacingRight;
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        //跳跃开始
        else if (currentAction == Action.jump)
        {
            //步骤0：行动到目的地
            if (actionStep == 0)
            {
                if (DecTowardsV2(actionPoint, 3f, moveSpeed))
                {
                    // The jump goes from step 0 directly to step 2; this action has no step 1.
                    ActionMoveTowardsV2(jumpV2s[0], Action.none, jumpV2s[0], 2, Action.jump);
                }
            }
            //步骤2：第一次跳跃
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsV2(jumpV2s[1], Action.none, jumpV2s[1], 3, Action.jump);
                }
            }
            //步骤3：第二次跳跃
            else if (actionStep == 3)
            {
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    // Every jump lands on the middle point jumpPoints[4], whichever side it
                    // started on.
                    ActionMoveTowardsV2(jumpPoints[4], Action.none, jumpPoints[4], 4, Action.jump);
                }
            }
            //步骤4：第三次跳跃
            else if (actionStep == 4)
            {
                if (JumpTowardsV2(jumpPoints[4], 1))
                {
                    PlayMove_1();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 7, Target.self, 0f, 5, Action.jump);
                }
            }
            //步骤5：结束跳跃，切换Idle行为
            else if (actionStep == 5)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3f))
                {
                    isFacingRight = !isFacingRight;
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        //远程攻击结束
        else if (currentAction == Action.moveAttack)
        {
            if (StraightTowardsV2(actionPoint, 2f))
            {
                currentAction = Action.none;
                PlayMoveAttack_1();
            }
        }
        //大跳
        else if (currentAction == Action.jumpJump)
        {
            // There is no arrival check here; the boss keeps moving toward the marker placed by
            // AnimJumpJump until AnimJumpJumpGround sets currentAction to none.
            LinearTowardsV2(jumpJumpArtV2, 2);
        }
        //施法
        else if (currentAction == Action.spell)
        {
            //步骤0：移动到位置2
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 3f))
                {
                    ActionMoveTowardsV2(spellV2[1], Action.none, spellV2[1], 1, Action.spell);
                }
            }
            //步骤1：移动到位置3
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 3f))
                {
                    ActionMoveTowardsV2(spellV2[2], Action.none, spellV2[2], 2, Action.spell);
                }
            }
            //步骤2：移动到玩家横坐标的地面位置
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 3f))
                {
                    // The final target is read at the end of leg 2, so it uses the player's latest
                    // x but the ground y stored in initPosition.
                    spellV2[3] = new Vector2(AlertTarget.transform.position.x, initPosition.y);
                    PlaySpell_1();
                    ActionMoveTowardsV2(spellV2[3], Action.none, spellV2[3], 3, Action.spell);
                }
            }
            //步骤3：到达后结束施法
            else if (actionStep == 3)
            {
                if (StraightTowardsV2(actionPoint, 3f))
                {
                    currentAction = Action.none;
                    PlaySpell_2();
                }
            }
        }
    }

    public override void GetDamageDash()
    {
        DashDamage(dashDamager);
    }

    #region AnimEvent
    // ReSharper disable once UnusedMember.Local
    private void AnimAttack()
    {
        // Both attack events fire the same gunner, forward here and backward in AnimAttack1.
        gunnerAttack.Fire(isFacingRight);
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimAttack1()
    {
        gunnerAttack.Fire(!isFacingRight);
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimMoveAttack()
    {
        // Starts the move-attack dash; UpdateAction ends it on arrival with PlayMoveAttack_1.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 3, Target.self, 0f, 0, Action.moveAttack);
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimJumpJump()
    {
        // Starting at index 1 skips the clip played when the jump was chosen, so bossJumpJump
        // needs at least two clips.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossJumpJump[Random.Range(1, bossJumpJump.Length)]);
        jumpJumpArtV2 = new Vector2(AlertTarget.transform.position.x, initPosition.y);
        Instantiate(jumpJumpArt, jumpJumpArtV2, Quaternion.identity);
        // The boss is placed six units below ground under the player and then moves up toward the
        // marker at ground height in UpdateAction.
        transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y - 6);
        currentAction = Action.jumpJump;
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimJumpJumpGround()
    {
        currentAction = Action.none;
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimSpellGroundSE()
    {
        // bossSE holds the intro clip at index 0, the death clip at 1 and this landing sound at 2.
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
    }
    #endregion

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(130);
        PlayIntro();
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        // Snaps to ground height so that a boss dying in the air or below ground ends on the
        // floor.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        LevelManager.onVictory?.Invoke();
    }
}
