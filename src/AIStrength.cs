/*
 * Runs a boss that cycles four attacks and, once below half health, revives a separate hanger AI.
 * AutoDecision advances actionSelect 0, 1, 2, 3, 0; in phase 1 the opening jump is swapped for a
 * teleporting attack. UpdateAction steps through each jump sequence. The Anim methods teleport the
 * boss, launch a reusable fan bullet or rope, and call Rebirth on the hanger. Summoned objects are
 * parented under summons, so Deathrattle can hide all of them at once.
 */
using UnityEngine;

public class AIStrength : AI
{
    [Header("Strength")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private DamagerTriggerKnockback attackDamager;
    [SerializeField] private GameObject aiStrengthBullet;
    /// <summary>
    /// Created on first use and reactivated on later summons instead of being instantiated again.
    /// </summary>
    private AIStrengthFan strengthFan;
    /// <summary>
    /// Start and end of the fan's first leg: 3 above and 6 below the boss at summon time.
    /// </summary>
    private Vector2[] jumpAttackP = new Vector2[2];
    private int jumpAttackDmg;
    /// <summary>
    /// Only index 0 is used. It holds the warning spot where the rope later appears.
    /// </summary>
    private Vector2[] jumpJumpV2 = new Vector2[2];
    public GameObject[] jumpJumpGO;
    /// <summary>
    /// Created once by AnimJumpJumpSummon and reused afterwards, so the damage set at creation
    /// stays the same.
    /// </summary>
    private GameObject rope;
    public AI hanger;
    public GameObject summons;
    /// <summary>
    /// Arena middle on x. AnimAttack1Move compares the player's x against it to pick a side.
    /// </summary>
    private float midPx = 12.5f;

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(4));
        ThirdUpgradeBasic(0.8f);
        SetMoveSpeed(8);
        // The cast truncates instead of rounding: thirdArcAtk 7 gives 10 from 10.5, and the fan
        // and rope use the same value.
        attackDamager.InitKnockback1(this, (int)(thirdArcAtk * 1.5f));
        jumpAttackDmg = (int)(thirdArcAtk * 1.5f);
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;
        if (currentState == 0 && HpLessThan(0.5f))
        {
            // Forces the summon spell once. On the next call, 4 reaches the else branch and wraps
            // to 0.
            currentState = 1;
            actionSelect = 4;
        }
        else if (actionSelect == 0)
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

        if (actionSelect == 0)
        {
            // Phase 0 opens with a jump as attack step 0. Phase 1 instead plays PlayAttack_1,
            // whose AnimAttack1Move and AnimAttack1Exit teleport the boss and then queue attack
            // step 1.
            if (currentState == 0)
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 3, Target.self, 6, 0, Action.attack);
            }
            else if (currentState == 1)
            {
                PlayAttack_1();
            }
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -3, Target.self, 6, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        else if (actionSelect == 4)
        {
            SoundManager.Instance.PlayBossSE(bossSE[1]);
            PlaySpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // If the boss faces the target after the jump, it attacks and drops as step 1:
                    // offset 5 from itself when within 3 units on x, otherwise to the target's x.
                    // Facing away, it only comes down as step 2 without attacking.
                    if (IsFacingV2(AlertTarget.transform.position))
                    {
                        PlayAttack();
                        if (Mathf.Abs(transform.position.x - AlertTarget.transform.position.x) < 3)
                        {
                            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, -6, 1, Action.attack);
                        }
                        else
                        {
                            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, 0, Target.self, -6, 1, Action.attack);
                        }
                    }
                    else
                    {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3, Target.self, -6, 2, Action.attack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    // The top of the move attack leads into a second arc with offsets 10 and -2,
                    // and landing ends the action.
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 10, Target.self, -2, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 2))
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
                if (JumpTowardsV2(actionPoint))
                {
                    PlayJumpAttack();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -3, Target.self, -6, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
    }

    public override void GetDamageDash()
    {
        DashDamage(attackDamager);
    }

    private void AnimAttack1Move()
    {
        float playerPositionX = AlertTarget.transform.position.x;
        if (playerPositionX > midPx)
        {
            // Places the boss 8 units from the player toward the arena middle and 6 above its
            // starting height. A player at x 20 puts it at x 12.
            transform.position = new Vector2(playerPositionX - 8, initPosition.y + 6);
        }
        else
        {
            transform.position = new Vector2(playerPositionX + 8, initPosition.y + 6);
        }
        LookAtTarget(AlertTarget);
    }

    private void AnimAttack1Exit()
    {
        PlayAttack();
        // Dives at the player as attack step 1, so UpdateAction's attack branch finishes the
        // landing.
        ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, -6, 1, Action.attack);
    }

    private void AnimMoveAttack()
    {
        // Queues step 0 of the move attack; on arrival, UpdateAction queues step 1.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 10, Target.self, 2, 0, Action.moveAttack);
    }

    private void AnimJumpAttackSummon()
    {
        jumpAttackP[0] = new Vector2(transform.position.x, transform.position.y + 3);
        jumpAttackP[1] = new Vector2(transform.position.x, transform.position.y - 6);
        // The first call instantiates the fan under summons. Later calls reposition and reactivate
        // the same instance, which hides itself after its run.
        if (strengthFan == null)
        {
            strengthFan = Instantiate(aiStrengthBullet, jumpAttackP[0], Quaternion.identity).GetComponent<AIStrengthFan>();
            strengthFan.transform.parent = summons.transform;
        }
        else
        {
            strengthFan.gameObject.transform.position = jumpAttackP[0];
            strengthFan.gameObject.SetActive(true);
        }
        strengthFan.StartMove(jumpAttackP[1], AlertTarget.transform, jumpAttackDmg);
    }

    private void AnimJumpJumpWarning()
    {
        Vector2 playerPosition = AlertTarget.transform.position;
        // The player's x is read once here at the boss's starting height, so the rope appears
        // where the player stood at warning time.
        jumpJumpV2[0] = new Vector2(playerPosition.x, initPosition.y);
        Instantiate(jumpJumpGO[0], jumpJumpV2[0], Quaternion.identity);
    }

    private void AnimJumpJumpSummon()
    {
        if (rope == null)
        {
            rope = Instantiate(jumpJumpGO[1], jumpJumpV2[0], Quaternion.identity);
            rope.GetComponent<DamagerSetDmg>().SetDmg(jumpAttackDmg);
            rope.transform.parent = summons.transform;
        }
        else
        {
            rope.gameObject.transform.position = jumpJumpV2[0];
            rope.SetActive(true);
        }
    }

    private void AnimSpell()
    {
        // Brings the hanger back.
        hanger.Rebirth();
    }

    public override void BossIntroEnter()
    {
        SoundManager.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(30);
        PlayIntro();
    }

    public override void Deathrattle()
    {
        // Hiding the summons parent removes the fan, the rope and anything else parented there,
        // and the boss is moved back to its starting height.
        summons.SetActive(false);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        LevelManager.onVictory?.Invoke();
    }
}
