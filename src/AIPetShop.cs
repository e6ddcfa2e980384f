/*
 * Drives a boss that teleports to fixed arena coordinates and runs scripted attack patterns.
 * AutoDecision picks the next pattern in a fixed rotation: three patterns while health is at or
 * above half, then four. It places the boss at a start point and queues a move toward a second
 * point. UpdateAction advances that move on each call and starts the attack animation when the
 * boss arrives. The Anim methods then spawn art, fire gunners, release pooled hazards or queue the
 * exit move, reading fields such as points and jumpJumpGunnerV2 that earlier steps filled.
 */
using UnityEngine;

public class AIPetShop : AI
{
    [Header("PetShop")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    [SerializeField] private GameObject attackArt;
    [SerializeField] private GunnerPosition gunnerEffect;
    [SerializeField] private GunnerVelocityDmg gunnerBullet;
    [SerializeField] private GunnerVelocityDmg gunnerBulletAngle;
    [SerializeField] private Transform[] moveAttackShootPoint;
    /// <summary>
    /// Index 0 is where the boss appears for the plain attack, index 1 is where it walks before
    /// attacking, and index 2 is where AnimAttackSE spawns the attack art.
    /// </summary>
    private readonly Vector2[] attackV2 = { new Vector2(30, 5), new Vector2(-3, 16), new Vector2(3, 10)};
    /// <summary>
    /// Two triples of start, firing stop and exit points for the move attack. AutoDecision copies
    /// indexes 0 to 2 into points when the target is right of x 12.5, otherwise indexes 3 to 5.
    /// </summary>
    private readonly Vector2[] moveAttack = { new Vector2(-3, 8), new Vector2(5, 5), new Vector2(24, 17), new Vector2(28, 8), new Vector2(20, 5), new Vector2(1, 17)};
    /// <summary>
    /// Holds the triple chosen for the current move attack, so AnimMoveAttackExit can still reach
    /// the matching exit point after AutoDecision has returned.
    /// </summary>
    private Vector2[] points = new Vector2[3];
    /// <summary>
    /// Phase 0 enters at index 0 and runs to 1. Phase 1 enters at index 2, passes 0, and then runs
    /// to 1.
    /// </summary>
    private readonly Vector2[] jumpAttackV2 = { new Vector2(-5, 10), new Vector2(32, 4), new Vector2(30, 14)};
    /// <summary>
    /// Boss position captured by AnimJumpAttack, so AnimJumpAttackFire shoots from that same spot
    /// even if the boss has moved since.
    /// </summary>
    private Vector2 jumpAttackGunnerV2;
    [SerializeField] private GameObject jumpJumpArt;
    private readonly Vector2[] jumpJumpV2 = { new Vector2(-4, 7), new Vector2(35, 4)};
    [SerializeField] private SimpleObjectPooler jumpJumpPooler;
    /// <summary>
    /// Filled with three random positions by AnimJumpJumpArt. AnimJumpJumpFire reuses them, so each
    /// pooled hazard appears where its warning art was drawn.
    /// </summary>
    private Vector2[] jumpJumpGunnerV2 = new Vector2[3];
    private GameObject jumpJumpGO;
    private int jumpJumpDmg;
    /// <summary>
    /// Index 0 is the spell start and the end of the intro, index 1 is the middle stop (its x,
    /// 12.5, also splits the move attack sides), and index 2 is the exit after the spell.
    /// </summary>
    private readonly Vector2[] spellV2 = { new Vector2(-2, 7), new Vector2(12.5f, 4), new Vector2(31, 9)};
    [SerializeField] private GameObject spellTilemap;

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(16));
        PlayMove();
        ThirdUpgradeBasic(1f);
        SetMoveSpeed(8);
        // Damage is scaled from thirdArcAtk and rounded. For thirdArcAtk 10, the attack shot deals
        // 25, each bullet deals 5 and each pooled hazard deals 15.
        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk * 2.5f));
        gunnerBullet.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        gunnerBulletAngle.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        jumpJumpDmg = Mathf.RoundToInt(thirdArcAtk * 1.5f);
    }

    public override void AutoDecision()
    {
        // Nothing is chosen until DecAction is on, which BossIntroEnter sets.
        if (!DecAction) return;
        //最後選的
        if (currentState == 0 && HpLessThan(0.5f))
        {
            // Dropping below half health switches to phase 1 once and forces the spell pattern
            // (4). On the next call, 4 falls into the phase 1 else branch and wraps to 0.
            currentState = 1;
            actionSelect = 4;
        }
        else if (currentState == 0)
        {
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
        else if (currentState == 1)
        {
            // Phase 1 cycles 0, 1, 2, 3, adding the jumpJump pattern. After the forced spell, the
            // picks run 0, 1, 2, 3, 0 and so on.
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
        //已經選的
        if (actionSelect == 0)
        {
            // Each pattern teleports the boss to its start point and walks it to a second point,
            // passing the pattern's action so that UpdateAction starts the attack on arrival.
            transform.position = attackV2[0];
            PlayMove();
            ActionMoveTowardsV2(attackV2[1], Action.none, attackV2[1], 0, Action.attack);
        }
        else if (actionSelect == 1)
        {
            // The target's side of the arena middle (x 12.5) picks which end the boss enters from.
            // A target at x 20 gets start (-3, 8), stop (5, 5) and exit (24, 17).
            if (AlertTarget.transform.position.x > spellV2[1].x)
            {
                points[0] = moveAttack[0];
                points[1] = moveAttack[1];
                points[2] = moveAttack[2];
            }
            else
            {
                points[0] = moveAttack[3];
                points[1] = moveAttack[4];
                points[2] = moveAttack[5];
            }
            transform.position = points[0];
            PlayMove();
            ActionMoveTowardsV2(points[1], Action.none, points[1], 0, Action.moveAttack);
        }
        else if (actionSelect == 2)
        {
            PlayJumpAttack();

            // Phase 1 enters from (30, 14) and makes an extra step-0 run to (-5, 10) before the
            // run to (32, 4). Phase 0 starts at (-5, 10) and goes straight to step 1.
            if (currentState == 1)
            {
                transform.position = jumpAttackV2[2];
                ActionMoveTowardsV2(jumpAttackV2[0], Action.none, jumpAttackV2[0], 0, Action.jumpAttack);
            }
            else
            {
                transform.position = jumpAttackV2[0];
                ActionMoveTowardsV2(jumpAttackV2[1], Action.none, jumpAttackV2[1], 1, Action.jumpAttack);
            }
        }
        else if (actionSelect == 3)
        {
            // Only one move is queued here; the hazards come later from AnimJumpJumpArt and
            // AnimJumpJumpFire.
            transform.position = jumpJumpV2[0];
            PlayJumpJump();
            ActionMoveTowardsV2(jumpJumpV2[1], Action.none, jumpJumpV2[1], 0, Action.jumpJump);
        }
        else if (actionSelect == 4)
        {
            transform.position = spellV2[0];
            PlayMove();
            ActionMoveTowardsV2(spellV2[1], Action.none, spellV2[1], 0, Action.spell);
        }
    }

    public override void UpdateAction()
    {
        // Each branch waits until StraightTowardsV2 reports arrival at actionPoint. It then either
        // queues the next step or clears currentAction, so the branch stops running until a new
        // move is queued.
        if (currentAction == Action.intro)
        {
            if (actionStep == 0)
            {
                // The intro walks to the arena middle, then to the spell start point, then idles.
                if (StraightTowardsV2(actionPoint))
                {
                    ActionMoveTowardsV2(spellV2[0], Action.none, spellV2[0], 1, Action.intro);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    // Clearing currentAction before playing the animation keeps later calls from
                    // restarting the attack.
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    if (currentState == 0) PlayAttack();
                    else PlayAttack_1();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    // Step 1, the exit to points[2], is not queued here but by AnimMoveAttackExit.
                    PlayMoveAttack();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    // This step is reached only in phase 1, whose run starts at step 0. It chains
                    // into the same final run that phase 0 starts directly.
                    ActionMoveTowardsV2(jumpAttackV2[1], Action.none, jumpAttackV2[1], 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint))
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
                if (StraightTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    // Step 1 of the spell is queued by AnimSpell once the tilemap exists.
                    SoundManager.Instance.PlayBossSE(bossSE[2]);
                    currentAction = Action.none;
                    PlaySpell();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
    }

    private void AnimAttackSE()
    {
        SoundManager.Instance.PlayBossSE(bossSE[3]);
        // The art is always spawned at the fixed point (3, 10), wherever the boss stands.
        Instantiate(attackArt, attackV2[2], Quaternion.identity);
    }

    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
    }

    private void AnimMoveAttack(int i)
    {
        // The single gunnerEffect is moved to the shoot point chosen by i before firing, so i has
        // to be a valid index into moveAttackShootPoint.
        gunnerEffect.transform.position = moveAttackShootPoint[i].position;
        gunnerEffect.Fire(isFacingRight);
    }

    private void AnimMoveAttackFire(int i)
    {
        // A target more than 5 units away on x gets the aimed bullet. A closer target gets the
        // angled bullet, which is fired without a target transform.
        if (DistanceAbsX(AlertTarget.transform.position) > 5)
        {
            gunnerBullet.transform.position = moveAttackShootPoint[i].position;
            gunnerBullet.Fire(isFacingRight, AlertTarget.transform);
        }
        else
        {
            gunnerBulletAngle.transform.position = moveAttackShootPoint[i].position;
            gunnerBulletAngle.Fire(isFacingRight);
        }
    }

    private void AnimMoveAttackExit()
    {
        // Uses points[2] stored by AutoDecision, so the boss exits on the side opposite its entry.
        ActionMoveTowardsV2(points[2], Action.none, points[2], 1, Action.moveAttack);
    }

    private void AnimJumpAttack()
    {
        jumpAttackGunnerV2 = transform.position;
        gunnerEffect.transform.position = jumpAttackGunnerV2;
        gunnerEffect.Fire(isFacingRight);
    }

    private void AnimJumpAttackFire()
    {
        gunnerBullet.transform.position = jumpAttackGunnerV2;
        gunnerBullet.Fire(isFacingRight, AlertTarget.transform);
    }

    private void AnimJumpJumpArt()
    {
        // Integer Random.Range excludes the upper bound, so the x values fall in 1 to 6, 9 to 14
        // and 17 to 23, one per third of the arena, all at height 3.5.
        jumpJumpGunnerV2[0] = new Vector2(UnityEngine.Random.Range(1, 7), 3.5f);
        Instantiate(jumpJumpArt, jumpJumpGunnerV2[0], Quaternion.identity);
        jumpJumpGunnerV2[1] = new Vector2(UnityEngine.Random.Range(9, 15), 3.5f);
        Instantiate(jumpJumpArt, jumpJumpGunnerV2[1], Quaternion.identity);
        jumpJumpGunnerV2[2] = new Vector2(UnityEngine.Random.Range(17, 24), 3.5f);
        Instantiate(jumpJumpArt, jumpJumpGunnerV2[2], Quaternion.identity);
    }

    private void AnimJumpJumpFire()
    {
        SoundManager.Instance.PlaySE(bossSE[4], transform.position);
        // Takes three pooled objects in a row. Each one is positioned and given damage before
        // SetActive(true), so it starts at its warned spot with jumpJumpDmg.
        for (int i = 0; i < 3; i++)
        {
            jumpJumpGO = jumpJumpPooler.GetPooledGameObject();
            jumpJumpGO.transform.position = jumpJumpGunnerV2[i];
            jumpJumpGO.GetComponent<DamagerSetDmg>().SetDmg(jumpJumpDmg);
            jumpJumpGO.SetActive(true);
        }
    }

    private void AnimSpell()
    {
        // Spawns the tilemap at the origin, then queues spell step 1 toward the exit point.
        Instantiate(spellTilemap, Vector2.zero, Quaternion.identity);
        ActionMoveTowardsV2(spellV2[2], Action.none, spellV2[2], 1, Action.spell);
    }

    public override void BossIntroEnter()
    {
        SoundManager.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(135);
        // Turns on AutoDecision and starts the intro walk toward the arena middle.
        DecAction = true;
        ActionMoveTowardsV2(spellV2[1], Action.none, spellV2[1], 0, Action.intro);
    }

    public override void Deathrattle()
    {
        // Raises onVictory only if something has subscribed to it.
        LevelManager.onVictory?.Invoke();
        SoundManager.Instance.PlayBossSE(bossSE[1]);
    }
}
