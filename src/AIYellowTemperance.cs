/*
 * Runs a boss that alternates a jumping shot with a close-range dash attack. Below half HP a
 * second phase starts with a shielded spell, during which damage drains an MP bar instead of HP,
 * and adds a periodic sweep across the arena. Liquid projectiles report hits through
 * YellowTemperanceLiquid.onBomb, which this class subscribes to only while enabled and answers by
 * placing a pooled explosion. AutoDecision chooses actionSelect, UpdateAction advances movement
 * step by step, and animation events fire the guns.
 */
using UnityEngine;
using System.Collections;//boss AI

public class AIYellowTemperance : AI
{
    [Header("YellowTemperance")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private BossMP bossMP;
    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    [SerializeField] private DamagerTriggerKnockback moveAttackDamager;
    [SerializeField] private GunnerVelocityDmg gunnerJumpAttack;
    [SerializeField] private SimpleObjectPooler poolerJumpAttack;
    [SerializeField] private GunnerVelocityDmg gunnerSpell;
    [SerializeField] private SimpleObjectPooler poolerSpell;
    /// <summary>
    /// The sweep teleports to index 0, moves straight to 1, then jumps to 2.
    /// </summary>
    private readonly Vector2[] jumpAttackTransform = new Vector2[] { new Vector2(-2f, 10f), new Vector2(27f, 10f), new Vector2(23f, 4f)};
    private GameObject bombGo;
    private int liquidDmg;
    private void OnEnable()
    {
        YellowTemperanceLiquid.onBomb += OnBomb;
    }
    private void OnDisable()
    {
        YellowTemperanceLiquid.onBomb -= OnBomb;
    }
    public void OnBomb(Vector2 v2, int type)
    {
        // Type 0 takes from the jump-attack pool and sets its damage to liquidDmg; any other type
        // uses the spell pool with whatever damage its object already has.
        if (type == 0)
        {
            bombGo = poolerJumpAttack.GetPooledGameObject();
            bombGo.GetComponent<Damager>().SetDmg(liquidDmg);
        }
        else
        {
            bombGo = poolerSpell.GetPooledGameObject();
        }
        // y is rounded to a whole unit, e.g. 3.4 becomes 3, while x is kept.
        bombGo.transform.position = new Vector2(v2.x, Mathf.Round(v2.y));
        bombGo.SetActive(true);
    }
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(6));
        bossMP.SetMpSlider(Singleton<SliderBoss>.Instance.InitMpSlider());
        GetCharID();
        ThirdUpgradeBasic(0.8f);
        // MP holds 20% of max HP, e.g. 500 HP gives 100 MP.
        bossMP.SetMaxMpMax(Mathf.RoundToInt(MaximumHP * .2f)); 
        SetMoveSpeed(8);
        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk));
        moveAttackDamager.InitKnockback4(this, Mathf.RoundToInt(thirdArcAtk * 2));
        gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk));
        // wfsSpellCD waits 15 seconds.
        wfsSpellCD = new WaitForSeconds(15f);
        gunnerSpell.Init(Mathf.RoundToInt(thirdArcAtk));
        liquidDmg = Mathf.RoundToInt(thirdArcAtk);
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // The phase switch runs once: sound, dialogue, the spell (4) and float state 1.
        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(40);
            actionSelect = 4;
            SetFloatState(1f);
        }
        else if (currentState == 1 && spellEnable)
        {
            // When spellEnable is set, the SpellCD coroutine starts and the sweep (2) is chosen.
            StartCoroutine(SpellCD());
            actionSelect = 2;
        }
        else if (actionSelect == 0)
        {
            // Otherwise the choice alternates between 0 and 1.
            actionSelect = 1;
        }
        else
        {
            actionSelect = 0;
        }
        if (actionSelect == 0)
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 3f, Target.self, 6f, 0, Action.attack); //attack
        }
        else if (actionSelect == 1)
        {
            // Within 3 units the dash attack plays at once; otherwise the boss runs and
            // UpdateAction plays it on arrival.
            if (DistanceAbsX(AlertTarget.transform.position) < 3f)
            {
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0f, Target.self, 0f, 0, Action.moveAttack); //moveAttack
            }
        }
        else if (actionSelect == 2)
        {
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0f, Target.self, 15f, 0, Action.jumpAttack); //jumpAttack
        }
        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            PlaySpell();
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                // The shot fires from the top of the jump through the AnimAttack event, then step
                // 1 jumps back down.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    PlayAttack();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 3f, Target.self, -6f, 1, Action.attack); //attack
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (DashTowardsPlayer(-1, 1f))
            {
                currentAction = Action.none;
                PlayMoveAttack();
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                // After the rising jump the boss teleports to the sweep start, and the jump-attack
                // animation's AnimJumpAttack event fires while it moves.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    transform.position = jumpAttackTransform[0];
                    PlayJumpAttack();
                    ActionMoveTowardsV2(jumpAttackTransform[1], Action.none, jumpAttackTransform[1], 1, Action.jumpAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    PlayJump();
                    ActionMoveTowardsV2(jumpAttackTransform[2], Action.none, jumpAttackTransform[2], 2, Action.jumpAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
    }
    public override void GetDamage(Vector2 attackerV2, int dmg, int floatNumberType, int getDamageSE, bool flicker)
    {
        // While the shield is up, damage lowers MP instead of HP: 30 damage on 100 MP leaves 70.
        if (getDamageTrigger)
        {
            GetDamageSE(getDamageSE);
            bossMP.UpdataMP(-1 * dmg);
            FloatNumber(floatNumberType, dmg);
            StartCoroutine(FlickerOneTime());
            // When GetCurrentMP returns 0 the shield ends, the boss idles, and later hits go to
            // HP.
            if (bossMP.GetCurrentMP() == 0)
            {
                getDamageTrigger = false;
                PlayIdle();
            }
        }
        else
        {
            base.GetDamage(attackerV2, dmg, floatNumberType, getDamageSE, flicker);
        }
    }
    //attack anim event
    void AnimAttack()
    {
        gunnerAttack.Fire(isFacingRight);
    }
    //attack anim event
    void AnimJumpAttack()
    {
        gunnerJumpAttack.Fire(isFacingRight);
    }
    void AnimSpellEnter()
    {
        // The shield goes up as the spell animation starts.
        getDamageTrigger = true;
    }
    void AnimSpell()
    {
        // Nearer targets get steeper shots: at 5 units the angle is 70 to 79, since the integer
        // Random.Range excludes its maximum.
        float absX = DistanceAbsX(AlertTarget.transform.position);
        if (absX < 4f)
        {
            gunnerSpell.shootAngle = Random.Range(80, 90);
        }
        else if (absX < 7f)
        {
            gunnerSpell.shootAngle = Random.Range(70, 80);
        }
        else if (absX < 10f)
        {
            gunnerSpell.shootAngle = Random.Range(50, 70);
        }
        else
        {
            gunnerSpell.shootAngle = Random.Range(40, 50);
        }
        // The direction follows the target's side, not the way the boss faces.
        gunnerSpell.Fire(AlertTarget.transform.position.x > transform.position.x);
    }
    public override void BossIntroEnter()
    {
        // charID 0 selects a different sound and dialogue; the boss only idles here.
        if (charID == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(42);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        }
        PlayIdle();
    }
    public override void Deathrattle()
    {
        // Victory is raised before the sound and the y reset.
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
}
