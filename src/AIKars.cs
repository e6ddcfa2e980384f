/*
 * Drives a two-phase boss. AutoDecision picks an attack, calls the matching Play* method and, for
 * moving attacks, sets a destination through an ActionMove* call. UpdateAction then advances that
 * movement each frame through currentAction and actionStep until it sets Action.none. The private
 * Anim* methods place markers, fire, dash and teleport, and some of them read positions stored by
 * an earlier one. A guard action turns incoming hits into MP loss through Damageable instead of HP
 * loss, and below half HP the boss moves to state 1, which adds two attacks and a second marker
 * shot.
 */
using UnityEngine;
using static Utils;

public class AIKars : AI
{
    [Header("AIKars")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    [SerializeField] private GameObject attackArt;
    [SerializeField] private AudioClip attackSe;
    [SerializeField] private Damager moveAttackDamager;
    /// <summary>
    /// Set false whenever action 1 starts and true after the first return pass; it decides whether
    /// crossing the target in step 0 leads to step 2 (another pass) or step 1 (the end).
    /// </summary>
    private bool twice = false;
    [SerializeField] private Damager jumpAttackDamager;
    /// <summary>
    /// Limits PlayJumpAttack_1 to one trigger per dive in jumpAttack step 1; reset whenever action
    /// 2 is chosen.
    /// </summary>
    private bool jumpAttackAttack = false;
    [SerializeField] private DamagerTriggerKnockback jumpJumpDamager;
    [SerializeField] private BossMP bossMP;
    /// <summary>
    /// Dash end points for the move attack: x 25 when facing right, x 0 when facing left, both at
    /// height 4.
    /// </summary>
    private readonly Vector2[] moveAttackV2 = { new Vector2(0, 4), new Vector2(25, 4) };
    /// <summary>
    /// Fixed point used by the jump-jump exit; its x of 12.5 is the midpoint of the two dash end
    /// points and also divides the arena for the side tests in AnimJumpJumpMove and
    /// AnimAttackAirBlink.
    /// </summary>
    private readonly Vector2 outP = new (12.5f, 25f);
    /// <summary>
    /// Marker positions kept between an Art call and its Fire call: slot 0 for the first shot, slot
    /// 1 for the second shot in state 1.
    /// </summary>
    private Vector2[] attackV2 = new Vector2[2];
    /// <summary>
    /// MP max is a tenth of MaximumHP, rounded, so 3000 HP gives 300. Most hits deal twice
    /// thirdArcAtk and the jump-jump knockback deals 2.5 times, so thirdArcAtk 40 gives 80 and 100.
    /// </summary>
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(45));
        bossMP.SetMpSlider(Singleton<SliderBoss>.Instance.InitMpSlider());
        GetCharID();
        ThirdUpgradeBasic();
        bossMP.SetMaxMpMax(Mathf.RoundToInt(MaximumHP * 0.1f));
        SetMoveSpeed(8);
        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk * 2));
        moveAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
        jumpAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
        jumpJumpDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));
        wfsSpellCD = new WaitForSeconds(9);
        bossMP.SetMpRegen(5);
    }
    public override void AutoDecision()
    {
        // Nothing is chosen while the base AI withholds a decision.
        if (!DecAction)
        {
            return;
        }
        // The phase change happens once, because state 1 is never set back to 0 here; the sound
        // and dialogue play only on the first decision below half HP.
        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
            Singleton<DialogueBox>.Instance.StartDialogue(194);
        }
        // Cleared on every decision, so a guard absorbs hits only during the action that set it.
        getDamageTrigger = false;
        // The guard outranks the random pick whenever the spell is enabled and MP is above 50;
        // SpellCD is started at the moment of the choice.
        if (spellEnable && bossMP.GetCurrentMP() > 50)
        {
            StartCoroutine(SpellCD());
            actionSelect = 5;
        }
        else if (currentState == 0)
        {
            // Random.Range with int arguments excludes the upper bound, so state 0 picks 0 to 2
            // and state 1 picks 0 to 4.
            actionSelect = Random.Range(0, 3);
        }
        else if (currentState == 1)
        {
            actionSelect = Random.Range(0, 5);
        }

        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            twice = false;
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            // Half the horizontal gap to the target becomes the jump's x offset; for example, a
            // target 8 units away gives 4.
            float offsetX = DistanceAbsX(AlertTarget.transform.position) / 2;
            jumpAttackAttack = false;
            PlayJump();
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, offsetX, Target.self, 5, 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            PlayJump();
            // Arrival at this point is handled in UpdateAction's jumpJump step 0, which plays
            // PlayJumpJump; the teleports follow in AnimJumpJumpMoveOut and AnimJumpJumpMove.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0, Target.self, 4, 0, Action.jumpJump);
        }
        else if (actionSelect == 4)
        {
            PlayAttack_1();
        }
        else if (actionSelect == 5)
        {
            LookAtTarget(AlertTarget);
            SetTriggerGuard();
            // While this is true, Damageable turns each hit into MP loss.
            getDamageTrigger = true;
        }
    }
    /// <summary>
    /// Each branch waits until its mover call returns true, then either ends the action with
    /// Action.none or queues the next step through another ActionMove* call.
    /// </summary>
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
            if (actionStep == 0)
            {
                // Passing within 0.5 units of the target horizontally plays the slash early and
                // starts a 3.5-unit follow-through: a pass without twice set goes to step 2, and a
                // pass with twice set goes to step 1, which ends the action.
                if (DistanceAbsX(AlertTarget.transform.position) < 0.5f)
                {
                    PlayMoveAttack_1();
                    if (twice)
                    {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3.5f, Target.self, 0, 1, Action.moveAttack);
                    }
                    else
                    {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3.5f, Target.self, 0, 2, Action.moveAttack);
                    }
                }
                else if (StraightTowardsV2(actionPoint, 3))
                {
                    currentAction = Action.none;
                    PlayMoveAttack_1();
                }
            }
            else if (actionStep == 1)
            {
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    currentAction = Action.none;
                }
            }
            else if (actionStep == 2)
            {
                // twice is set before PlayMoveAttack_2, so the next crossing ends in step 1.
                if (DecTowardsV2(actionPoint, moveSpeed, 3))
                {
                    currentAction = Action.none;
                    twice = true;
                    LookAtTarget(AlertTarget);
                    PlayMoveAttack_2();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    PlayJumpAttack();
                    // With the target in front, the dive is aimed at it; otherwise the boss drops
                    // 4 ahead of itself. Both dives end 5 lower.
                    if (IsFacingV2(AlertTarget.transform.position))
                    {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, -1, Target.self, -5f, 1, Action.jumpAttack);
                    }
                    else
                    {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 4, Target.self, -5, 1, Action.jumpAttack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                // The strike fires on the first frame the target is within 4 units during the
                // dive, and the movement continues to landing in either case.
                if (!jumpAttackAttack && DistanceXY(AlertTarget.transform.position) < 4)
                {
                    jumpAttackAttack = true;
                    PlayJumpAttack_1();
                }
                if (StraightTowardsV2(actionPoint, 3))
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
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    PlayJumpJump();
                }

            }
        }
    }
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0)
        {
            return false;
        }
        // During a guard, each hit drains MP equal to its damage instead of HP, and the method
        // returns false. Reaching exactly 0 MP drops the guard and plays idle; otherwise the guard
        // animation retriggers toward the target. For example, 120 MP hit for 50 leaves 70 and the
        // guard holds.
        if (DecAction && getDamageTrigger)
        {
            currentAction = Action.none;
            PersistentSingleton<SoundManager>.Instance.PlaySeGuard(transform.position);
            bossMP.UpdataMP(-1 * damage);
            if (bossMP.GetCurrentMP() == 0)
            {
                getDamageTrigger = false;
                PlayIdle();
            }
            else
            {
                LookAtTarget(AlertTarget);
                SetTriggerGuard1();
            }
            CameraShake(0.2f, 0.05f);
            return false;
        }
        else
        {
            return true;
        }
    }
    private void AnimAttackArt()
    {
        // The target's position is stored now so that AnimAttackFire shoots where the marker
        // appeared, not where the target has moved since; this must run before AnimAttackFire.
        attackV2[0] = AlertTarget.transform.position;
        PersistentSingleton<SoundManager>.Instance.PlaySE(attackSe, attackV2[0]);
        Instantiate(attackArt, attackV2[0], Quaternion.identity);
    }
    private void AnimAttackFire()
    {
        gunnerAttack.transform.position = attackV2[0];
        gunnerAttack.Fire(isFacingRight);
    }
    private void AnimAttackArt1()
    {
        // The second marker and shot exist only in state 1.
        if (currentState == 0)
        {
            return;
        }
        attackV2[1] = (AlertTarget.transform.position);
        PersistentSingleton<SoundManager>.Instance.PlaySE(attackSe, attackV2[1]);
        Instantiate(attackArt, attackV2[1], Quaternion.identity);
    }
    private void AnimAttackFire1()
    {
        if (currentState == 0)
        {
            return;
        }
        gunnerAttack.transform.position = attackV2[1];
        gunnerAttack.Fire(isFacingRight);
    }
    private void AnimMoveAttackStart()
    {
        // Dashes toward the arena edge in the facing direction.
        if (isFacingRight)
        {
            ActionMoveTowardsV2(moveAttackV2[1], Action.none, moveAttackV2[1], 0, Action.moveAttack);
        }
        else
        {
            ActionMoveTowardsV2(moveAttackV2[0], Action.none, moveAttackV2[0], 0, Action.moveAttack);
        }
        Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
    }
    private void AnimJumpJumpMoveOut()
    {
        transform.position = outP;
    }
    private void AnimJumpJumpMove()
    {
        // Lands 1 unit toward the arena center from the target, at the starting ground height:
        // target x 20 gives x 19, and target x 5 gives x 6.
        if (AlertTarget.transform.position.x > outP.x)
        {
            transform.position = new Vector2(AlertTarget.transform.position.x - 1, initPosition.y);
        }
        else
        {
            transform.position = new Vector2(AlertTarget.transform.position.x + 1, initPosition.y);
        }
        LookAtTarget(AlertTarget);
    }
    private void AnimAttackAirBlink()
    {
        // Appears 5 units toward the center from the target and 6 above the starting height:
        // target x 4 gives x 9, and target x 20 gives x 15.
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
    public override void BossIntroEnter()
    {
        // charID 7 selects the alternate clip and dialogue.
        if (charID == 7)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(191);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(190);
        }
        PlayIntro();
    }
    public override void Deathrattle()
    {
        if (charID == 7)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        }
        // deathP is set 10 below the starting height before RunAway starts; victory is raised at
        // once, and only if onVictory has a subscriber.
        deathP = new Vector2(transform.position.x, initPosition.y - 10);
        StartCoroutine(RunAway(2f));
        LevelManager.onVictory?.Invoke();
    }
}
