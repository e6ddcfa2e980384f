/*
 * Runs a boss that mixes a close attack, a dash attack and a jump attack, adding a spell once
 * health falls below half. AutoDecision uses the close attack when the target is within 3.5 units
 * and spellEnable allows it; otherwise it alternates dash and jump through MAorJA. UpdateAction
 * walks each action through its numbered steps, and the Anim methods queue further steps or fire
 * the spell gunner. While enabled, the boss listens to LevelManager.onLose and plays a victory
 * pose.
 */
using UnityEngine;

public class AIPolnareff : AI
{
    [Header("Polnareff")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private Damager attackDamager;
    [SerializeField] private Damager jumpAttackDamager;
    [SerializeField] private GunnerVelocityDmg gunnerSpell;
    private readonly Vector2[] spellPoint = { new Vector2(30, 10), new Vector2(28, 24), new Vector2(28, 4)};
    /// <summary>
    /// Flipped after every dash-or-jump pick so the two alternate. While it is true, the next pick
    /// is the dash (1).
    /// </summary>
    private bool MAorJA = true;

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled boss does not react to onLose.
        LevelManager.onLose += Victory;
    }

    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }

    protected override void Upgrade()
    {
        Iam3rdUnit();
        GetCharID();
        // Two-second wait stored in wfsSpellCD, set here before the first SpellCD coroutine
        // starts.
        wfsSpellCD = new WaitForSeconds(2);
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(2));
        ThirdUpgradeBasic(1f);
        SetMoveSpeed(8);
        // For thirdArcAtk 10, the close attack deals 5, the jump attack deals 15 and each spell
        // shot deals 10.
        attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        jumpAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        gunnerSpell.Init(Mathf.RoundToInt(thirdArcAtk * 1f));
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;
        if (currentState == 0 && HpLessThan(0.5f))
        {
            // Half health switches the phase once and forces the spell. currentState 1 also
            // lengthens the ground dash of the jump attack.
            currentState = 1;
            actionSelect = 4;
        }
        else if (DistanceAbsX(AlertTarget.transform.position) < 3.5f && spellEnable)
        {
            // The close attack needs the target within 3.5 units on x and spellEnable set. SpellCD
            // is started first, so the next close attack has to wait for it.
            StartCoroutine(SpellCD());
            actionSelect = 0;
        }
        else
        {
            if (MAorJA) actionSelect = 1;
            else actionSelect = 2;
            MAorJA = !MAorJA;
        }

        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
            // Bulwark stays on for the whole dash and is cleared in UpdateAction when either dash
            // step ends.
            Bulwark = true;
        }
        else if (actionSelect == 2)
        {
            PlayJump();
            // Queues step 0 of the jump attack. The later steps are chained from UpdateAction.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 2, Target.self, 3, 0, Action.jumpAttack);
        }
        else if (actionSelect == 4)
        {
            SoundManager.Instance.PlayBossSE(bossSE[3]);
            PlaySpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                // Step 0 comes from AnimMoveAttack when the boss faces the target, and step 1 when
                // it does not. Both end the same way: Bulwark dropped and the follow-up played.
                if (DashTowardsPlayer(-1, 1.5f))
                {
                    currentAction = Action.none;
                    Bulwark = false;
                    PlayMoveAttack_1();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    currentAction = Action.none;
                    Bulwark = false;
                    PlayMoveAttack_1();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    // Landing plays the slash and queues a ground dash with offset 8, or 12 in
                    // phase 1, as step 1. Step 1 then queues a jump as step 2, which ends on
                    // landing.
                    PlayJumpAttack();
                    if (currentState == 0)
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 8, Target.self, 0, 1, Action.jumpAttack);
                    else
                        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 12, Target.self, 0, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    PlayJump();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, -3, 2, Action.jumpAttack);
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
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    currentAction = Action.none;
                    // Snaps the boss to (28, 24) before the second spell animation. AnimSpell_1
                    // later drops it to (28, 4).
                    transform.position = spellPoint[1];
                    LookAtTarget(AlertTarget);
                    PlaySpell_1();
                    SoundManager.Instance.PlayBossSE(bossSE[4]);
                }
            }
        }
    }

    protected override void GetDamageAnim()
    {
        // Only the oraora state plays a hurt animation here; hits in other states show none.
        if (charState == CharState.oraora)
            PlayDamageRandom();
    }

    private void AnimAttack()
    {
        attackDamager.ClearIgnoreList();
    }

    private void AnimMoveAttack()
    {
        // Facing the target, the boss dashes relative to the target as step 0. Facing away, it
        // dashes with offset 4 from itself as step 1.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 2, Target.self, 0, 0, Action.moveAttack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4, Target.self, 0, 1, Action.moveAttack);
        }
        CommonEffectGunner.Instance.Dash(transform.position, isFacingRight);
    }

    private void AnimSpellMove()
    {
        ActionMoveTowardsV2(spellPoint[0], Action.none, spellPoint[0], 0, Action.spell);
    }

    private void AnimSpell_1()
    {
        // Ends the spell by placing the boss at (28, 4) and clearing currentAction.
        transform.position = spellPoint[2];
        currentAction = Action.none;
        PlayIdle();
    }

    private void AnimSpellFire(int i)
    {
        // Each shot starts i units above a point 20 below the boss. With the boss at y 24 and i =
        // 5, the shot starts at y 9.
        gunnerSpell.transform.position = new Vector2(transform.position.x, transform.position.y + i - 20);
        gunnerSpell.Fire(isFacingRight);
    }

    public override void BossIntroEnter()
    {
        switch (charID)
        {
            case 3:
                SoundManager.Instance.PlayBossSE(bossSE[1]);
                Singleton<DialogueBox>.Instance.StartDialogue(67);
                break;
            case 9:
                SoundManager.Instance.PlayBossSE(bossSE[5]);
                Singleton<DialogueBox>.Instance.StartDialogue(68);
                break;
            default:
                SoundManager.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(65);
                break;
        }
        PlayIntro();
    }

    private void Victory()
    {
        // Clearing currentAction stops UpdateAction from moving the boss during the victory pose.
        currentAction = Action.none;
        SoundManager.Instance.PlayBossSE(bossSE[4]);
        PlayVictory();
    }

    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
        SoundManager.Instance.PlayBossSE(bossSE[2]);
        KnockbackLookAtMe();
    }
}
