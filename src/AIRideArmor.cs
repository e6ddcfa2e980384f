/*
 * Two-phase vehicle boss. It drives in for its intro, then AutoDecision picks among a melee
 * charge, a ranged move attack, a jump attack that drops a can aimed at the player, and a strike
 * made by a separate AIRideArmorCross object. UpdateAction ends each drive on arrival. Below half
 * health it enters phase two, where it summons from two fixed points whenever the spell cooldown
 * allows. WheelMove, WheelMove1 and WheelIdle keep the wheel animator and the looping engine audio
 * in step.
 */
using UnityEngine;

public class AIRideArmor : AI
{
    [Header("AIRideArmor")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private GunnerVelocity gunnerIntro;
    /// <summary>
    /// Found by name in Upgrade and hidden when the intro fires.
    /// </summary>
    private GameObject bucket;
    [SerializeField] private DamagerTriggerKnockback attackDamager;
    [SerializeField] private GunnerVelocityDmg gunnerMoveAttack;
    [SerializeField] private SimpleObjectPooler poolerCanned;
    private GameObject cannedGo;
    private int cannedDmg;
    [SerializeField] private Transform startT;
    [SerializeField] private GameObject aiRideArmorCrossGO;
    /// <summary>
    /// A single AIRideArmorCross instance that is reused; its active flag also blocks choice 3
    /// while it is out.
    /// </summary>
    private AIRideArmorCross aIRideArmorCross;
    private int jumpJumpDmg;
    [SerializeField] private GunnerSummon gunnerSummon;
    [SerializeField] private GameObject spellFlag;
    private GameObject spellFlagGO;
    [SerializeField] private GunnerVelocity gunnerSmoke;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private Animator wheel;

    private readonly Vector2[] summonV2 = {
        new Vector2(-2,4),
        new Vector2(27,4)
    };
    /// <summary>
    /// midV2.x 12.5 splits the arena for choice 2, and zeroV2 is the point faced when the jump
    /// attack fires.
    /// </summary>
    private readonly Vector2 midV2 = new Vector2(12.5f, 5);
    private readonly Vector2 zeroV2 = new Vector2(0, 5);

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(35));
        ThirdUpgradeBasic(1);

        SetMoveSpeed(5);

        // Engine loop volume follows the SfxVolume option scaled by 0.1, so an option value of 5
        // plays at 0.5.
        audioSource.volume = OptionsSL.GetOptions("SfxVolume") * 0.1f;

        // GameObject.Find returns only active objects, so an active object named bucket must exist
        // at this point for AnimIntro to hide it.
        bucket = GameObject.Find("bucket");

        attackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));
        gunnerMoveAttack.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        cannedDmg = Mathf.RoundToInt(thirdArcAtk * 0.5f);
        jumpJumpDmg = Mathf.RoundToInt(thirdArcAtk * 1.5f);

        wfsSpellCD = new WaitForSeconds(5f);
    }

    public override void AutoDecision()
    {
        //剧情期间无法操作
        if (!DecAction)
        {
            return;
        }

        //二阶段法术冷却结束则放法术
        if (currentState == 1 && spellEnable)
        {
            // Phase-two summons happen on top of whatever action is chosen below, and they restart
            // the cooldown.
            StartCoroutine(SpellCD());
            SpellSummon();
        }

        //血量低于50%进入二阶段
        if (currentState == 0 && HpLessThan(0.5f))
        {
            // Entering phase two starts the cooldown and forces the spell, which summons once. The
            // spellEnable check above ran while the state was still 0, so this call does not
            // summon twice.
            StartCoroutine(SpellCD());
            currentState = 1;
            actionSelect = 4;
        }
        else
        {
            // The integer Random.Range excludes 4, so choice 4 is reached only through the phase
            // change.
            actionSelect = Random.Range(0, 4);
        }

        //近战攻击
        if (actionSelect == 0)
        {
            // Within 3 units on x it attacks in place; otherwise it drives to the player, and
            // UpdateAction attacks after DashTowardsPlayer.
            if (DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
            else
            {
                WheelMove();
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, 0f, 0, Action.attack);
            }
        }
        //近战远程组合攻击
        else if (actionSelect == 1)
        {
            //如果距离过近
            if (DistanceAbsX(AlertTarget.transform.position) < 4)
            {
                // Under 4 units it backs off with offset -6 and the Move_1 wheel clip. Over 6
                // units it closes in with offset 6. From 4 to 6 inclusive it fires where it
                // stands.
                WheelMove1();
                PlayMoveAttack();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -6, Target.self, 0f, 0, Action.moveAttack);
            }
            //如果距离过远
            else if (DistanceAbsX(AlertTarget.transform.position) > 6)
            {
                WheelMove();
                PlayMoveAttack();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 6, Target.self, 0f, 0, Action.moveAttack);
            }
            //如果距离适中，直接攻击
            else
            {
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
        }
        //跳到天空然后掉落
        else if (actionSelect == 2)
        {
            // Right of the middle it fires at once, facing zeroV2; otherwise it first drives
            // forward by offset 5 and fires on arrival from UpdateAction.
            if (transform.position.x > midV2.x)
            {
                LookAtVector2(zeroV2);
                PlayJumpAttack();
            }
            else
            {
                WheelMove();
                LookAtVector2(midV2);
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5, Target.self, 0f, 0, Action.jumpAttack);
            }
        }
        //跳墙砸
        else if (actionSelect == 3)
        {
            //如果己方单位还在，则丢弃本选择
            if (aIRideArmorCross != null && aIRideArmorCross.gameObject.activeSelf)
            {
            }
            else
            {
                // Reached only when no cross exists yet or the cross has deactivated itself after
                // returning.
                LookAtTarget(AlertTarget);
                PlayJumpJump();
            }
        }
        //放法术
        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            PlaySpell();
            SpellSummon();

            // The flag is created on the first spell and only reactivated after that.
            if (spellFlagGO == null)
            {
                spellFlagGO = Instantiate(spellFlag, new Vector2(12.5f, 7), Quaternion.identity);
            }
            else
            {
                spellFlagGO.SetActive(true);
            }
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.intro)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    // initPosition is captured after the drive-in, so the death run-away point is
                    // based on the arrival position.
                    SetInitPosition();
                    currentAction = Action.none;
                    WheelIdle();

                    PlayIntro();
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-1, 1f))
                {
                    currentAction = Action.none;
                    WheelIdle();
                    PlayAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    WheelIdle();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    WheelIdle();
                    LookAtVector2(zeroV2);
                    PlayJumpAttack();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    WheelIdle();
                    PlayIdle();
                }
            }
        }
    }

    /// <summary>
    /// Each wheel helper pairs the engine sound with a wheel clip: the moving helpers start the
    /// loop and WheelIdle stops it.
    /// </summary>
    private void WheelMove()
    {
        audioSource.Play();
        wheel.Play("Move");
    }
    private void WheelMove1()
    {
        audioSource.Play();
        wheel.Play("Move_1");
    }
    private void WheelIdle()
    {
        audioSource.Stop();
        wheel.Play("Idle");
    }

    #region AnimEvent
    // ReSharper disable once UnusedMember.Local
    private void AnimIntro()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
        bucket.SetActive(false);
        gunnerIntro.Fire(isFacingRight);
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimMoveAttackFire()
    {
        gunnerMoveAttack.Fire(isFacingRight);
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimMoveAttackExit()
    {
        // The move attack can end here from its animation as well as on arrival in UpdateAction.
        currentAction = Action.none;
        WheelIdle();
        PlayIdle();
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimJumpAttackFire()
    {
        // A pooled can is placed at the pooler, initialised with the target and damage, and only
        // then activated.
        cannedGo = poolerCanned.GetPooledGameObject();
        cannedGo.transform.position = poolerCanned.transform.position;
        cannedGo.GetComponent<BulletLinearTowards>().Init(8, AlertTarget.transform, cannedDmg);
        cannedGo.SetActive(true);
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimJumpJumpFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
        if (aIRideArmorCross == null)
        {
            // The cross is instantiated on first use; after that it is moved back to startT and
            // reactivated.
            aIRideArmorCross = Instantiate(aiRideArmorCrossGO, startT.position, Quaternion.identity).GetComponent<AIRideArmorCross>();
        }
        else
        {
            aIRideArmorCross.gameObject.transform.position = startT.position;
            aIRideArmorCross.gameObject.SetActive(true);
        }
        // The turn point is 3 units past the player in the facing direction, at height 1. For
        // example, facing right with the player at x 10 gives (13, 1).
        aIRideArmorCross.StartMove(new Vector2(AlertTarget.transform.position.x + (isFacingRight ? 3 : -3), 1), startT, jumpJumpDmg);
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimJumpJumpMove()
    {
        WheelMove();
        PlayMove();
        // Drives forward by offset 10 as the jumpJump action, which UpdateAction ends in idle on
        // arrival.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 10, Target.self, 0f, 0, Action.jumpJump);
    }
    #endregion

    private void SpellSummon()
    {
        // One gunner fires from both points in turn, moved to each point before its Fire call.
        gunnerSummon.transform.position = summonV2[0];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = summonV2[1];
        gunnerSummon.Fire();
    }

    // ReSharper disable once UnusedMember.Local
    private void AnimDeathSmoke()
    {
        // Each puff gets a random local offset, with x from -1.2 to 1.2 and y from 0.4 to 1.4.
        gunnerSmoke.transform.localPosition = new Vector2(Random.Range(-1.2f, 1.2f), Random.Range(0.4f, 1.4f));
        gunnerSmoke.Fire(isFacingRight);
    }

    public override void BossIntroEnter()
    {
        PlayMove();
        WheelMove();
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 10, Target.self, 0f, 0, Action.intro);
        // DecAction is enabled here, so AutoDecision may run while the intro drive is still under
        // way.
        DecAction = true;
    }

    public override void Deathrattle()
    {
        // Victory is signalled first and summons are cleared; then the boss drives toward a point
        // 10 units right of initPosition.
        LevelManager.onVictory?.Invoke();
        gunnerSummon.ListActiveFalse();
        deathP = new Vector2(initPosition.x + 10, initPosition.y);
        LookAtVector2(deathP);
        WheelMove();
        StartCoroutine(RunAway(1));
    }
}
