/*
 * Drives the second form of the Kars boss. In state 0, AutoDecision picks one of three attacks at
 * random; below half HP it plays a one-time cutscene and then cycles a fixed order of five
 * attacks. As in AIKars, AutoDecision starts an action and UpdateAction advances it through
 * currentAction and actionStep. The private Anim* methods place markers, fire, summon and
 * teleport, using counters that AutoDecision resets before each attack. The cutscene's last stage
 * starts StoneManager's launchers, and the fish attack goes through AIKarsFishSummon, which calls
 * JumpAttackFishFire back.
 */
using TMPro;
using UnityEngine;
using static Utils;

public class AIKarsULF : AI
{
    [Header("AIKarsULF")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    [SerializeField] private GameObject attackArt;
    [SerializeField] private AudioClip attackSe;
    /// <summary>
    /// Markers placed and shots fired in the current attack; both index attackV2 and are reset
    /// together when action 0 or 4 starts.
    /// </summary>
    private int attackArtTimes = 0;
    private int attackFireTimes = 0;
    [SerializeField] private GunnerVelocityDmg gunnerMoveAttack;
    [SerializeField] private DamagerTriggerKnockback moveAttackDamager;
    /// <summary>
    /// Selects the angle of each AnimMoveAttackFire shot; reset when action 1 starts.
    /// </summary>
    private int moveAttackFireTimes = 0;
    [SerializeField] private GameObject fishSummon;
    /// <summary>
    /// Created on the first fish attack and reused afterwards.
    /// </summary>
    private AIKarsFishSummon aiKarsFishSummon;
    [SerializeField] private GunnerVelocityDmg gunnerJumpAttackFish;
    [SerializeField] private SimpleObjectPooler whiskersPooler;
    private GameObject whiskersGO;
    private int whiskersDmg;
    /// <summary>
    /// Counts the completed diagonal jump-jump passes; the third pass is followed by the final
    /// drop.
    /// </summary>
    private int jumpJumpTimes = 0;
    [SerializeField] private Animator animGrid;
    [SerializeField] private Animator animBg;
    [SerializeField] private GameObject[] intro1Art;
    [SerializeField] private StoneManager stoneManager;
    /// <summary>
    /// Up to four marker positions, written by AnimAttackArt and read in the same order by
    /// AnimAttackFire.
    /// </summary>
    private Vector2[] attackV2 = new Vector2[4];
    /// <summary>
    /// Destination of AnimMoveOut and target of AnimMoveAttackFireExit's facing; its x of 12.5 also
    /// divides the arena for AnimAttackAirBlink.
    /// </summary>
    private readonly Vector2 outP = new (12.5f, 35f);
    private Vector2[] jumpJumpV2 = new Vector2[2];
    /// <summary>
    /// Start and end heights of a diagonal pass: from 15 down to -2.
    /// </summary>
    private readonly int[] jumpJumpY = { 15, -2 };
    private Vector2[] intro1ArtV2 = { new Vector2(3,8), new Vector2(22,8) };
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(46));
        ThirdUpgradeBasic();
        SetMoveSpeed(8);
        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk * 2));
        gunnerMoveAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        moveAttackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2));
        gunnerJumpAttackFish.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        whiskersDmg = Mathf.RoundToInt(thirdArcAtk * 1.5f);
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // Crossing half HP takes effect once and makes the cutscene the next action instead of a
        // random pick.
        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            actionSelect = 5;
        }
        else if (currentState == 0)
        {
            actionSelect = Random.Range(0, 3);
        }
        else if (currentState == 1)
        {
            // State 1 follows the fixed order 0, 2, 1, 4, 3 and back to 0; after the cutscene (5),
            // the else branch starts the cycle at 0.
            if (actionSelect==0)
            {
                actionSelect = 2;
            }
            else if (actionSelect == 2)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 1)
            {
                actionSelect = 4;
            }
            else if (actionSelect == 4)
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
            attackArtTimes = 0;
            attackFireTimes = 0;
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            moveAttackFireTimes = 0;
            PlayMoveAttack();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1, Target.self, 6, 0, Action.moveAttack);
        }
        else if (actionSelect == 2)
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1, Target.self, 5, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            jumpJumpTimes = 0;
            PlayMoveAttack();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0, Target.self, 15, 0, Action.jumpJump);
        }
        else if (actionSelect == 4)
        {
            attackArtTimes = 0;
            attackFireTimes = 0;
            PlayAttack_1();
        }
        else if (actionSelect == 5)
        {
            // The cutscene's stages continue in AnimIntro1Break and AnimIntro1Exit.
            PlayerBeTheWorld(5);
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(221);
            PlayIntro1();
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
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            // Step 0 reaches the firing point. Steps 1 and 2 carry the exit queued by
            // AnimMoveAttackFireExit and end in PlayMoveAttack_2. Step 3 is the approach started
            // by AnimMoveAttackDashStart, and step 4 is the dive that lands.
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint,1))
                {
                    currentAction = Action.none;
                    PlayMoveAttack_1();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint,2))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 10, Target.self, 1, 2, Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint,2))
                {
                    currentAction = Action.none;
                    PlayMoveAttack_2();
                }
            }
            else if (actionStep == 3)
            {
                if (StraightTowardsV2(actionPoint, 0.5f))
                {
                    // With the target in front, the dive is aimed at it; otherwise the boss drops
                    // 7 ahead of itself. Both dives go 7 down.
                    if (IsFacingV2(AlertTarget.transform.position))
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 0, Target.self, -7, 4, Action.moveAttack);
                    }
                    else
                    {
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 7, Target.self, -7, 4, Action.moveAttack);
                    }
                }
            }
            else if (actionStep == 4)
            {
                if (StraightTowardsV2(actionPoint, 3))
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
                    currentAction = Action.none;
                    PlayJumpAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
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
                if (StraightTowardsV2(actionPoint,2))
                {
                    currentAction = Action.none;
                    PlayJumpJump();
                    float playerX = AlertTarget.transform.position.x;
                    // The first pass spans 30 units: from 15 right of the player at height 15 to
                    // 15 left of the player at height -2.
                    jumpJumpV2[0] = new Vector2(playerX + 15, jumpJumpY[0]);
                    jumpJumpV2[1] = new Vector2(playerX - 15, jumpJumpY[1]);
                    transform.position = jumpJumpV2[0];
                    ActionMoveTowardsV2(jumpJumpV2[1], Action.none, jumpJumpV2[1], 1, Action.jumpJump);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 3))
                {
                    // Tracing with the player's x as P, read fresh each time: pass 1 goes from
                    // P+15 to P-15, pass 2 from P-10 to P+5, and pass 3 from P+5 to P-5. After
                    // that comes a vertical drop onto P down to the starting ground height, which
                    // step 2 lands.
                    jumpJumpTimes++;
                    float playerX;
                    if (jumpJumpTimes == 3)
                    {
                        currentAction = Action.none;
                        playerX = AlertTarget.transform.position.x;
                        jumpJumpV2[0] = new Vector2(playerX, jumpJumpY[0]);
                        jumpJumpV2[1] = new Vector2(playerX, initPosition.y);
                        transform.position = jumpJumpV2[0];
                        ActionMoveTowardsV2(jumpJumpV2[1], Action.none, jumpJumpV2[1], 2, Action.jumpJump);

                    }
                    else
                    {
                        currentAction = Action.none;
                        playerX = AlertTarget.transform.position.x;
                        switch (jumpJumpTimes)
                        {
                            case 1:
                                jumpJumpV2[0] = new Vector2(playerX - 10, jumpJumpY[0]);
                                jumpJumpV2[1] = new Vector2(playerX + 5, jumpJumpY[1]);
                                break;
                                case 2:
                                jumpJumpV2[0] = new Vector2(playerX + 5, jumpJumpY[0]);
                                jumpJumpV2[1] = new Vector2(playerX - 5, jumpJumpY[1]);
                                break;
                        }
                        // Resets the damager's ignored list before each new pass.
                        moveAttackDamager.ClearIgnoredList();
                        transform.position = jumpJumpV2[0];
                        ActionMoveTowardsV2(jumpJumpV2[1], Action.none, jumpJumpV2[1], 1, Action.jumpJump);
                    }
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 3))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
    }
    public override void GetDamageDash()
    {
        DashDamage(moveAttackDamager);
    }
    private void AnimMoveOut()
    {
        transform.position = outP;
    }
    private void AnimAttackArt()
    {
        // In state 0, at most two markers are placed and two shots fired. In state 1 this method
        // sets no cap, so the count follows the animation within the four slots of attackV2.
        if (currentState == 0 && attackArtTimes > 1)
        {
            return;
        }
        attackV2[attackArtTimes] = (AlertTarget.transform.position);
        PersistentSingleton<SoundManager>.Instance.PlaySE(attackSe, attackV2[attackArtTimes]);
        Instantiate(attackArt, attackV2[attackArtTimes], Quaternion.identity);
        attackArtTimes++;
    }
    private void AnimAttackFire()
    {
        if (currentState == 0 && attackFireTimes > 1)
        {
            return;
        }
        gunnerAttack.transform.position = attackV2[attackFireTimes];
        gunnerAttack.Fire(isFacingRight);
        attackFireTimes++;
    }
    private void AnimMoveAttackFire()
    {
        // Shots 0 to 3 sweep from 345 down to 300 degrees in 15-degree steps; any later shot keeps
        // the last angle set.
        switch(moveAttackFireTimes)
        {
            case 0:
                gunnerMoveAttack.shootAngle = 345;
                break;
                case 1:
                gunnerMoveAttack.shootAngle = 330;
                break;
                case 2:
                gunnerMoveAttack.shootAngle = 315;
                break;
                case 3:
                gunnerMoveAttack.shootAngle = 300;
                break;
        }
        gunnerMoveAttack.Fire(isFacingRight);
        moveAttackFireTimes++;
    }
    private void AnimMoveAttackFireExit()
    {
        // Queues step 1, which UpdateAction chains into step 2.
        LookAtVector2(outP);
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 10, Target.self, -1, 1, Action.moveAttack);
    }
    private void AnimMoveAttackDashStart()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1, Target.self, 1, 3, Action.moveAttack);
    }
    private void AnimJumpAttackFish()
    {
        // The summon is instantiated only once, and later attacks repeat StartFish on the same
        // instance.
        if (aiKarsFishSummon == null)
        {
            aiKarsFishSummon = Instantiate(fishSummon).GetComponent<AIKarsFishSummon>();
        }
        aiKarsFishSummon.StartFish(this);
    }
    public void JumpAttackFishFire()
    {
        // Random.Range(0, 2) yields 0 or 1, so each side has an even chance. The shot starts
        // either 10 right of the player firing left or 10 left firing right, at height -1.
        if (Random.Range(0, 2) == 0)
        {
            gunnerJumpAttackFish.transform.position = new Vector2(AlertTarget.transform.position.x + 10, -1);
            gunnerJumpAttackFish.Fire(false);
        }
        else
        {
            gunnerJumpAttackFish.transform.position = new Vector2(AlertTarget.transform.position.x - 10, -1);
            gunnerJumpAttackFish.Fire(true);
        }
    }
    private void AnimJumpAttackWhiskers()
    {
        // Whiskers appear only in state 1. Their x is initPosition.x plus an integer from -18 to
        // 2, because the int overload excludes 3, and they sit 4 below the starting height; their
        // damage is set before activation.
        if (currentState == 0)
        {
            return;
        }
        whiskersGO = whiskersPooler.GetPooledGameObject();
        whiskersGO.transform.position = new Vector2(initPosition.x + Random.Range(-18, 3), initPosition.y - 4);
        whiskersGO.GetComponent<DamagerSetDmg>().SetDmg(whiskersDmg);
        whiskersGO.SetActive(true);
    }
    private void AnimJumpAttackMove()
    {
        // Queues step 1, the descent that lands with PlayGround.
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1, Target.self, -5, 1, Action.jumpAttack);
    }
    private void AnimAttackAirBlink()
    {
        // Appears 5 units toward the center from the target and 6 above the starting height:
        // target x 4 gives x 9.
        if (AlertTarget.transform.position.x < outP.x)
        {
            transform.position = new Vector2(AlertTarget.transform.position.x + 5, initPosition.y + 6);
        }
        else
        {
            transform.position = new Vector2(AlertTarget.transform.position.x - 5, initPosition.y + 6);
        }
        LookAtTarget(AlertTarget);
    }
    private void AnimAttackAirMove()
    {
        // Starts the dive that UpdateAction's attack step 0 finishes with PlayGround.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -6, 0, Action.attack);
    }
    private void AnimIntro1Break()
    {
        // Pauses the music, spawns the two intro art pieces at fixed positions and starts the grid
        // animation; AnimIntro1Exit later resumes with a new track.
        CameraShake(3, 0.2f);
        PersistentSingleton<SoundManager>.Instance.PauseBGM();
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[4], transform.position);
        Instantiate(intro1Art[0], intro1ArtV2[0], Quaternion.identity);
        Instantiate(intro1Art[1], intro1ArtV2[1], Quaternion.identity);
        animGrid.SetTrigger("Move");
    }
    private void AnimIntro1Exit()
    {
        animBg.SetTrigger("Move");
        PersistentSingleton<SoundManager>.Instance.PlayBGM("その血の運命");
        // Starting the stones here keeps StoneManager idle until the cutscene's last stage.
        stoneManager.StartFire();
    }
    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        Singleton<DialogueBox>.Instance.StartDialogue(222);
        PlayIntro();
    }
    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(223);
        // deathP is set 20 above the starting height before RunAway starts; victory is raised at
        // once, and only if onVictory has a subscriber.
        deathP = new Vector2(transform.position.x, initPosition.y + 20);
        StartCoroutine(RunAway(2f));
        LevelManager.onVictory?.Invoke();
    }
}
