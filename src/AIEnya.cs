/*
 * Drives a two-phase boss. AutoDecision rotates three actions, then four once HP first falls below
 * 50%, when a one-time spell starts the tilemap animation and, on the spell's exit event, the eye
 * helper. UpdateAction finishes approach moves before attacks. Animation events fire the
 * move-attack gun and summon at fixed candle points, the second four only in phase 1. A coroutine
 * fires a cloud gun every three seconds at alternating heights. A level loss plays the victory
 * routine, and death clears summons, stops the eye and announces the win.
 */
using System.Collections;
using UnityEngine;

public class AIEnya : AI
{
    #region Basic

    /// <summary>
    /// bossSE is indexed 0 intro, 2 phase change, 3 death and 4 victory. Index 1 is not read here,
    /// but the array needs at least five clips.
    /// </summary>
    [Header("Enya")]
    [SerializeField] private AudioClip[] bossSE;

    [SerializeField] private Damager attackDamager;
    [SerializeField] private GunnerVelocityDmg gunnerMoveAttack;

    [SerializeField] private GunnerSummon gunnerSummon;

    [SerializeField] private Damager jumpJumpDamager;

    [SerializeField] private Animator tilemap;

    /// <summary>
    /// Entries 0 to 3 are summoned on every jump attack, and entries 4 to 7 only from phase 1.
    /// </summary>
    readonly Vector2[] candleV2 = new Vector2[]
    {
        new Vector2(-1,4),
        new Vector2(26,4),
        new Vector2(3,4),
        new Vector2(22,4),
        new Vector2(5,4),
        new Vector2(7,4),
        new Vector2(13,4),
        new Vector2(20,4),
    };

    /// <summary>
    /// The boss faces this point, at x = 30 on the right, before each jump-jump animation.
    /// </summary>
    private Vector2 jumpJumpV2 = new Vector2(30, 4);

    [SerializeField] private AIEye aIEye;
    private readonly WaitForSeconds wfs = new WaitForSeconds(3);

    private void Start()
    {
        StartCoroutine(CloudOn());
    }

    [SerializeField] private GunnerVelocity gunnerCloud;
    private bool cloudDown = true;
    private readonly Vector2[] cloudV2 = new Vector2[]
    {
        new Vector2(30,4),
        new Vector2(30,6.5f)
    };
    /// <summary>
    /// Every 3 seconds, while decisions are allowed, the cloud gun moves to the other height and
    /// fires facing right. cloudDown starts true, so shots go at y = 4, then 6.5, then 4 again. The
    /// wait also runs while DecAction is false, so a pause does not bring the next shot forward.
    /// </summary>
    IEnumerator CloudOn()
    {
        while (true)
        {
            if (DecAction)
            {
                if (cloudDown)
                {
                    gunnerCloud.transform.position = cloudV2[0];
                }
                else
                {
                    gunnerCloud.transform.position = cloudV2[1];
                }
                cloudDown = !cloudDown;
                gunnerCloud.Fire(true);
            }
            yield return wfs;
        }
    }


    private void OnEnable()
    {
        LevelManager.onLose += Victory;
    }

    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(9));
        ThirdUpgradeBasic(0.8f);
        SetMoveSpeed(8);
        attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        gunnerMoveAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1f));
        // The multipliers are 1.5, 1 and 2 of thirdArcAtk, so a thirdArcAtk of 12 gives jump-jump
        // damage of 24.
        jumpJumpDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2f));
    }

    #endregion

    #region AI

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }

        // The phase change happens once, because currentState leaves 0. It overrides the rotation
        // so the spell, action 4, runs at once, and on the next call the else branch turns 4 into
        // 0.
        if (currentState==0&&HpLessThan(0.5f))
        {
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(116);
            actionSelect = 4;
        }
        else if(currentState == 0)
        {
            // Phase 0 rotates 0 → 1 → 2 → 0, and phase 1 adds action 3 to give 0 → 1 → 2 → 3 → 0.
            if (actionSelect == 0)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 1)
            {
                actionSelect = 2;
            }
            else
            {
                actionSelect = 0;
            }
        }
        else if (currentState==1)
        {
            if (actionSelect == 0)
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
        }

        if (actionSelect == 0)
        {
            // Within 3 units horizontally the attack plays at once. Farther away the boss walks
            // in, and UpdateAction dashes to offset -2 before attacking.
            if (DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
                return;
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(
                Target.alertTarget, Action.none,
                Target.alertTarget, 1,
                Target.self, 0,
                0, Action.attack);
            }

        }
        else if(actionSelect==1)
        {
            // More than 10 units away the jump uses offset +3 and starts at step 0; otherwise it
            // uses -3 and starts at step 1. Each of those steps fires the move attack and descends
            // with the same sign, and both land through step 2.
            if (DistanceAbsX(AlertTarget.transform.position) > 10)
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(
                    Target.alertTarget, Action.none,
                    Target.self, 3,
                    Target.self, 4,
                    0, Action.moveAttack);
            }
            else
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(
                    Target.alertTarget, Action.none,
                    Target.self, -3,
                    Target.self, 4,
                    1, Action.moveAttack);
            }
            
        }
        else if (actionSelect == 2)
        {
            PlayJumpAttack();
        }
        else if (actionSelect == 3)
        {

            // Close in, the boss faces jumpJumpV2 and jumps at once. Otherwise it approaches, and
            // UpdateAction does the same after DashTowardsPlayer with offset 1.
            if (DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                LookAtVector2(jumpJumpV2);
                PlayJumpJump();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(
                    Target.alertTarget, Action.none,
                    Target.alertTarget, 0,
                    Target.self, 0,
                    0, Action.jumpJump);
            }

            
        }
        else if (actionSelect == 4)
        {
            // The tilemap's On animation starts with the spell, while the eye begins only when the
            // spell animation exits.
            tilemap.Play("On");
            PlaySpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction==Action.attack)
        {
            if(DashTowardsPlayer(-2, 1))
            {
                currentAction = Action.none;
                PlayAttack();
            }
        }
        else if (currentAction==Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    PlayMoveAttack();
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.none, Action.none,
                        Target.self, 3,
                        Target.self, -4,
                        2, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    PlayMoveAttack();
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.none, Action.none,
                        Target.self, -3,
                        Target.self, -4,
                        2, Action.moveAttack);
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
        else if(currentAction==Action.jumpJump)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(1, 1))
                {
                    currentAction = Action.none;
                    LookAtVector2(jumpJumpV2);
                    PlayJumpJump();                    
                }
            }
        }
    }

    void AnimMoveAttack()
    {
        // Fires in the current facing, passing the alert target's transform.
        gunnerMoveAttack.Fire(isFacingRight,AlertTarget.transform);
    }


    private void AnimJumpAttackSummon()
    {
        // One gunner is moved before each Fire, so a single call summons from four candle points.
        gunnerSummon.transform.position = candleV2[0];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = candleV2[1];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = candleV2[2];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = candleV2[3];
        gunnerSummon.Fire();
    }
    private void AnimJumpAttackSummon1()
    {
        // Skipped in phase 0, so candles 4 to 7 join only after HP first falls below 50%.
        if (currentState < 1)
        {
            return;
        }
        gunnerSummon.transform.position = candleV2[4];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = candleV2[5];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = candleV2[6];
        gunnerSummon.Fire();
        gunnerSummon.transform.position = candleV2[7];
        gunnerSummon.Fire();
    }


    private void AnimSpellExit()
    {
        aIEye.StartWork();
    }
    #endregion

    #region Common

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);

        Singleton<DialogueBox>.Instance.StartDialogue(115);

        PlayIntro();
    }
    void Victory()
    {

        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);

        Singleton<DialogueBox>.Instance.StartDialogue(117);

        currentAction = Action.none;
        PlayVictory();
        // Keeps x but returns the boss to its starting height for the victory animation.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);

        // Resets to the starting height first, then clears summons and stops the eye, and
        // announces the win last.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        gunnerSummon.ListActiveFalse();
        aIEye.StopWork();
        LevelManager.onVictory?.Invoke();
    }

    #endregion
}
