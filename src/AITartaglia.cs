/*
 * Drives a boss that cycles through eight moves in a fixed order, one per AutoDecision call,
 * wrapping from 7 back to 0. Some moves are single animations whose animation events fire gunners.
 * Others are move chains that UpdateAction advances once each jump, straight move or dash returns
 * true, and the animation events AnimJumpAttackExit and AnimMoveAttackMove re-enter those chains
 * partway through an animation. Upgrade sets the damage for every gunner and hitbox from
 * thirdArcAtk. On onLose the boss stops, plays its victory animation and returns to its starting
 * height.
 */
using UnityEngine;


public class AITartaglia : AI
{
    [Header("AIScaryMonsters")]
    private GameObject go;
    [SerializeField] private SimpleObjectPooler poolerMoveEffect;
    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    [SerializeField] private GunnerVelocityDmg gunnerAttack1;
    [SerializeField] private DamagerTriggerKnockback moveAttackDamager;
    [SerializeField] private GunnerVelocityDmg gunnerJumpAttack;
    [SerializeField] private DamagerTriggerKnockback jumpJumpDamager;
    [SerializeField] private GunnerVelocityDmg gunnerSpell;
    [SerializeField] private GameObject spell1Bullet;
    [SerializeField] private DamagerTriggerKnockback spell1Damager;
    private void Start()
    {
        Iam3rdUnit();
        // Stores a 15-second wait in the inherited wfsSpellCD; no code in this file reads it.
        wfsSpellCD = new WaitForSeconds(15);
    }
    private void OnEnable()
    {
        LevelManager.onLose += Victory;
    }
    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }
    #region override
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(23));
        ThirdUpgradeBasic();
        SetMoveSpeed(8);
        // With thirdArcAtk 10, the attack gunner deals 5, the attack1, jump attack and spell
        // gunners deal 10, the moveAttack and spell1 knockbacks deal 15, and the jumpJump
        // knockback deals 30.
        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        gunnerAttack1.Init(Mathf.RoundToInt(thirdArcAtk));
        moveAttackDamager.InitKnockback1(this,Mathf.RoundToInt(thirdArcAtk * 1.5f));
        gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk));
        jumpJumpDamager.InitKnockback0(this, Mathf.RoundToInt(thirdArcAtk * 3));
        gunnerSpell.Init(Mathf.RoundToInt(thirdArcAtk));
        spell1Damager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }

        if (HpLessThan(0.5f) && currentState == 0)
        {
            currentState = 1;
        }

        // Steps actionSelect through 0 to 7 and then back to 0, so the order of moves never
        // varies.
        if (actionSelect == 7)
        {
            actionSelect = 0;
        }
        else
        {
            actionSelect++;
        }

        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
            return;
        }
        if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            PlayAttack_1();
            return;
        }
        if (actionSelect == 2)
        {
            PlayJump();
            // In the jump chain, step 0 jumps to offsets 0 and 5 from the boss and step 1 to 0 and
            // -2, then PlayJumpAttack runs. AnimJumpAttackExit adds step 2 at 0 and -3 to land.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0, Target.self, 5, 0, Action.jumpAttack);
            return;
        }
        if (actionSelect == 3)
        {
            PlayMove();
            // Moves to a point offset 10 from the boss, and UpdateAction's move branch switches to
            // idle on arrival.
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 10, Target.self, 0, 0, Action.move);
            return;
        }
        if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            // No movement starts here; AnimMoveAttackMove sets moveAttack with an offset of 15
            // during the animation.
            PlayMoveAttack();
            return;
        }
        if (actionSelect == 5)
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        if (actionSelect == 6)
        {
            LookAtTarget(AlertTarget);
            PlaySpell();
            return;
        }
        if (actionSelect == 7)
        {
            LookAtTarget(AlertTarget);
            PlaySpell1();
            // spell1Bullet is a single object, moved to the boss and reactivated every eighth
            // decision.
            spell1Bullet.transform.position = transform.position;
            spell1Bullet.SetActive(true);
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 2, 0))
            {
                currentAction = Action.none;
                PlayIdle();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            // This branch ignores actionStep and finishes as soon as DashTowardsPlayer(-1, 2)
            // returns true.
            if (DashTowardsPlayer(-1, 2))
            {
                currentAction = Action.none;
                PlayMoveAttack_1();
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0, Target.self, -2, 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint))
                {
                    currentAction = Action.none;
                    PlayJumpAttack();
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
    }
    protected override void GetDamageAnim()
    {
        if (charState == CharState.oraora)
        {
            PlayDamageRandom();
        }
    }
    #endregion
    #region anim
    private void AnimMoveEffect()
    {
        go = poolerMoveEffect.GetPooledGameObject();
        // The effect spawns at the pooler's own transform rather than at the boss's.
        go.transform.position = poolerMoveEffect.transform.position;
        go.SetActive(true);
    }
    /// <summary>
    /// Each gunner fires in the facing direction with no target; only AnimSpellFire passes the
    /// AlertTarget transform.
    /// </summary>
    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight, null);
    }
    private void AnimAttack1Fire()
    {
        gunnerAttack1.Fire(isFacingRight, null);
    }
    private void AnimJumpAttackFire()
    {
        gunnerJumpAttack.Fire(isFacingRight, null);
    }
    private void AnimJumpAttackExit()
    {
        PlayJump();
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0, Target.self, -3, 2, Action.jumpAttack);
    }
    private void AnimMoveAttackMove()
    {
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 15, Target.self, 0, 0, Action.moveAttack);
    }
    private void AnimJumpJumpShake()
    {
        CameraShake(1);
    }
    private void AnimSpellFire()
    {
        gunnerSpell.Fire(isFacingRight, AlertTarget.transform);
    }
    #endregion
    #region dialogue
    public override void BossIntroEnter()
    {
        PlayIntro();
    }
    private void Victory()
    {
        currentAction = Action.none;
        PlayVictory();
        // Snaps y back to initPosition.y, so a boss caught mid-jump stands at its starting height.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
        KnockbackLookAtMe();
    }
    #endregion
}
