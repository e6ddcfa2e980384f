/*
 * Runs a boss that cycles through four actions and adds a charged shot once its health drops below
 * half. AutoDecision advances actionSelect 0, 1, 2, 3, 0, or sets 4 once phase 1 is reached and
 * spellEnable holds. UpdateAction steps each movement action: every finished step arms the next
 * actionStep through ActionMoveTowardsTargetOffsetBoss, until a landing clears currentAction. The
 * Anim* methods fire the gun or launch a pooled emerald. Victory runs on LevelManager.onLose, and
 * Deathrattle raises onVictory.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class AIKakyoin : AI
{
    [Header("Kakyoin")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] GunnerVelocityDmg gunnerBullet;
    /// <summary>
    /// pollerEmerald supplies the emeralds and its transform is their spawn point; pollerBullet is
    /// handed to each emerald.
    /// </summary>
    [SerializeField] SimpleObjectPooler pollerEmerald;
    [SerializeField] SimpleObjectPooler pollerBullet;

    /// <summary>
    /// The starting 5 is replaced in Upgrade by half of thirdArcAtk.
    /// </summary>
    int jumpJumpDmg = 5;        //跳跳宝石伤害

    /// <summary>
    /// Holds the emerald last taken from the pool in AnimJumpJump.
    /// </summary>
    private GameObject go;

    void OnEnable()
    {
        LevelManager.onLose += Victory;
    }
    void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(1));
        Iam3rdUnit();

        ThirdUpgradeBasic(0.8f);
        SetMoveSpeed(8);

        gunnerBullet.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        // Bullet and emerald both get half of thirdArcAtk: with 30 each deals 15.
        jumpJumpDmg = Mathf.RoundToInt(thirdArcAtk * 0.5f);

        wfsSpellCD = new WaitForSeconds(20f);
    }

    public override void AutoDecision()
    {
        if (!DecAction)     //判断此角色可否动作
        {
            return;
        }

        if (HpLessThan(0.5f))                                           //若生命值低于50%
        {
            // The phase only moves from 0 to 1 here, so later decisions stay in phase 1 even if
            // health rises again.
            if(currentState == 0)
            {
                currentState = 1;
            }
        }

        // Starting from actionSelect 0 the order is 1, 2, 3, 0, 1, ...; after a spell (4) the else
        // branch resets to 0, so the rotation restarts with the ranged shot.
        if (currentState == 1 && spellEnable)                           //开启必杀条件
        {
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else if(actionSelect == 0)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 2;
        }
        else if (actionSelect == 2)
        {
            actionSelect = 3;
        }
        else
        {
            actionSelect = 0;
        }

        if (actionSelect == 0)                  //远程射击
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)     //移动攻击
        {
            PlayMove();
            // Runs straight to a point 5 units out; UpdateAction then jumps up 3, plays the jump
            // attack, and drops 3 back before landing.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 5f, Target.self, 0f, 0, Action.moveAttack);
        }
        else if (actionSelect == 2)   //跳墙攻击
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 1f, Target.self, 1.5f, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)   //跳墙跳
        {
            PlayMove();
            // Runs 7 units out; UpdateAction then jumps up 3, plays PlayJumpJump at the top, and
            // comes down 3.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 7f, Target.self, 0f, 0, Action.jumpJump);
        }
        else if (actionSelect == 4)   //充能弹射击
        {
            LookAtTarget(AlertTarget);
            // The sound starts together with PlaySpell; the shots themselves come from AnimSpell.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            PlaySpell();
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.moveAttack)        //移动攻击
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0f))
                {
                    PlayJump();
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1f, Target.self, 3f, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    PlayJumpAttack();        //向目标行动
                    // The return leg passes Target.none and a -3 offset, the reverse of the +3
                    // rise.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -1f, Target.self, -3f, 2, Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)    //跳墙射击
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    PlayJumpAttack();        
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 1f, Target.self, -1.5f, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    PlayMove();
                    // After the return jump the boss runs 5 units with StraightTowardsV2 and
                    // finishes in PlayIdle rather than PlayGround.
                    ActionMoveTowardsTargetOffsetBoss(Target.reAlertTarget, Action.none, Target.self, 5f, Target.self, 0f, 2, Action.jumpAttack);
                }
            }
            else if (actionStep == 2)//向目标行动
            {
                if (StraightTowardsV2(actionPoint, 1, 0f))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        else if (currentAction == Action.jumpJump)   //跳墙跳
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0f))
                {
                    PlayJump();        //向目标行动
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0f, Target.self, 3f, 1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    PlayJumpJump();        //向目标行动
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, -3f, 2, Action.jumpJump);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
    }
    protected override void GetDamageAnim()
    {
        // Only the oraora state plays a hit animation; in any other state damage is taken without
        // one.
        if (charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }
    //=动画调取===============================================
    void AnimFire()
    {
        // Reset to 0 because AnimSpell leaves a random angle on the same gunner.
        gunnerBullet.shootAngle = 0;
        gunnerBullet.Fire(isFacingRight);           //射击
    }
    void AnimJumpJump()
    {
        go = pollerEmerald.GetPooledGameObject();   //创建宝石
        go.transform.position = pollerEmerald.transform.position;
        // The emerald gets its bullet pooler and the current damage before SetActive, so it is
        // fully set up when it becomes active.
        go.GetComponent<KakyoinEmerald>().SetPooler(pollerBullet);
        go.GetComponent<KakyoinEmerald>().SetDmg(jumpJumpDmg);
        go.SetActive(true);
    }
    void AnimSpell()
    {
        // The int overload of Random.Range excludes the upper bound, so the angle is one of -1, 0,
        // 1, 2, 3 or 4.
        gunnerBullet.shootAngle = Random.Range(-1, 5);
        gunnerBullet.Fire(isFacingRight);     //射击
    }
    //===========================================================
    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(50);
        PlayIntro();
    }
    void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(53);
        // Clearing currentAction stops any running step, and the y reset puts the boss back at its
        // starting height if the loss came mid-jump.
        currentAction = Action.none;
        PlayVictory();
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
    public override void Deathrattle()
    {
        // onVictory is raised before the death sound and dialogue 52 start.
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(52);
        KnockbackLookAtMe();        //被击飞时朝Knockback的反方向
    }
    //===========================================================
}
