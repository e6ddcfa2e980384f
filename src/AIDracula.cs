/*
 * A boss built around pooled projectiles and effects. In phase 0 it picks actions at random. Below
 * half HP it cycles through four actions and casts a spell every time the cooldown allows. While
 * enabled it listens to KillerQueenBomb.onBomb and spawns an explosion wherever a bomb goes off.
 * AutoDecision measures the target's distance once, then acts on the spot or queues a move whose
 * action and step UpdateAction advances. Animation events spawn knives, bats and summoned
 * projectiles from the poolers. Upgrade fixes damage and caches two teleport points from the
 * boss's position at that moment.
 */
using UnityEngine;

public class AIDracula : AI
{
    [Header("AIDracula")]
    [SerializeField]
    private AudioClip[] bossSE;//0死 1刀 2投射物 3飛出

    [SerializeField]
    private GunnerVelocityDmg gunnerAttack;//直彈
    [SerializeField]
    private GunnerVelocityDmg gunnerAttackM;//散彈

    [SerializeField]
    private SimpleObjectPooler poolerKnife;
    GameObject knifeGo;
    int knifeDmg;

    [SerializeField]
    private GunnerVelocity gunnerJumpAttack;//地雷
    [SerializeField]
    private SimpleObjectPooler effectBomb;
    GameObject bombGo;
    int bombDmg;

    [SerializeField]
    private SimpleObjectPooler poolerEffect;
    [SerializeField]
    private SimpleObjectPooler poolerCanned;
    GameObject cannedGo;
    int cannedDmg;

    Vector2 outP, enterP, batV2;

    [SerializeField]
    private GunnerVelocityDmg gunnerSpell;

    int spellTimes;

    float disX;

    void OnEnable()
    {
        // The subscription lives only while the object is enabled, so a disabled boss spawns no
        // explosions.
        KillerQueenBomb.onBomb += OnBomb;
    }

    void OnDisable()
    {
        KillerQueenBomb.onBomb -= OnBomb;
    }

    //地雷炸開
    public void OnBomb(Vector2 v2)
    {
        // The pooled explosion gets its position and knockback damage before it is activated.
        bombGo = effectBomb.GetPooledGameObject();
        bombGo.transform.position = v2;
        bombGo.GetComponent<DamagerTriggerKnockback>().InitKnockback3(this, bombDmg);//knockbackSec
        bombGo.SetActive(true);
    }

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(52));
        ThirdUpgradeBasic(1);
        SetMoveSpeed(8);

        // With thirdArcAtk 10, this gives 4 for direct shots, 16 for the spread, 5 for knives, 20
        // for bombs, 10 for summoned projectiles and 5 for the spell.
        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk * 0.4f));
        gunnerAttackM.Init(Mathf.RoundToInt(thirdArcAtk * 1.6f));

        knifeDmg = Mathf.RoundToInt(thirdArcAtk * 0.5f);//12吸血鬼輕度
        bombDmg = Mathf.RoundToInt(thirdArcAtk * 2);//19吸血鬼中度
        cannedDmg = Mathf.RoundToInt(thirdArcAtk);//19吸血鬼重度

        // These are relative to wherever the boss stands when Upgrade runs. outP is 10 units above
        // it, and enterP is 7 units left and 2 units below.
        outP = new Vector2(transform.position.x, transform.position.y + 10);
        enterP = new Vector2(transform.position.x - 7, transform.position.y - 2);

        gunnerSpell.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));

        wfsSpellCD = new WaitForSeconds(20);
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;

        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            // Mine accuracy is raised once, when phase 1 begins.
            gunnerJumpAttack.SetRaycastAccurate(5);
        }

        // Unlike the phase 0 random pick, this branch casts the spell whenever it is off cooldown.
        // After the spell, actionSelect 4 falls to the final else and the cycle restarts at 0.
        if (currentState == 1 && spellEnable)
        {
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else
        {
            if (currentState == 0)
            {
                // The integer overload excludes the maximum, so this yields only 0, 1 or 2, and
                // the jump-jump never happens in phase 0.
                actionSelect = Random.Range(0, 3);
            }
            else if (currentState == 1)
            {
                // In phase 1 the order is 0, 1, 2, 3, then back to 0. On the first phase 1 call
                // the cycle continues from whatever phase 0 last picked.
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
        }

        // The distance is sampled once here, so both the attack and move-attack branches judge
        // closeness from the same value.
        disX = DistanceAbsX(AlertTarget.transform.position);

        if (actionSelect == 0)
        {
            // A target closer than 5 units makes the boss hop twice first, with steps 0 and 1 in
            // UpdateAction, and attack after landing. A farther target is attacked at once. The
            // phase picks which attack animation plays.
            if (disX < 5)
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(
                Target.alertTarget, Action.none,
                Target.self, -2,
                Target.self, 1, 0,
                Action.attack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                if (currentState == 0)
                    PlayAttack();
                else
                    PlayAttack_1();
            }
        }
        else if (actionSelect == 1)
        {
            // Closeness works the same way here. A target within 5 units sends the boss walking
            // off to a new spot before it throws the knife.
            if (disX < 5)
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(
                Target.alertTarget, Action.none,
                Target.self, 10,
                Target.self, 0, 0,
                Action.moveAttack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
        }
        else if (actionSelect == 2)
        {
            PlayJump();

            ActionMoveTowardsTargetOffsetBoss(
            Target.alertTarget, Action.none,
            Target.self, 2,
            Target.self, 6, 0,
            Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            PlayJump();

            ActionMoveTowardsTargetOffsetBoss(
            Target.alertTarget, Action.none,
            Target.self, -2,
            Target.self, 4, 0,
            Action.jumpJump);
        }
        else if (actionSelect == 4)
        {
            spellTimes = 0;
            LookAtTarget(AlertTarget);
            PlaySpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.intro)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                }
            }
        }
        else if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(
                    Target.none, Action.none,
                    Target.self, -2,
                    Target.self, -1, 1,
                    Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;

                    if (currentState == 0)
                        PlayAttack();
                    else
                        PlayAttack_1();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    PlayMoveAttack();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // After the approach jump, a target within 8 units gets the jump attack
                    // immediately. A farther one triggers a dash that stops 3 units short and then
                    // plays the second jump attack.
                    if (DistanceAbsX(AlertTarget.transform.position) < 8)
                    {
                        currentAction = Action.none;
                        PlayJumpAttack();
                    }
                    else
                    {
                        PlayMove_1();

                        ActionMoveTowardsTargetOffsetBoss(
                        Target.alertTarget, Action.none,
                        Target.self, 10,
                        Target.self, 0, 2,
                        Action.jumpAttack);
                    }
                }
            }
            else if (actionStep == 1)
            {
                // Step 1 is queued by AnimJumpAttackExit. It ends with the fall landing and
                // PlayGround.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
            else if (actionStep == 2)
            {
                if (DashTowardsPlayer(-3, 1))
                {
                    currentAction = Action.none;
                    PlayJumpAttack_1();
                }
            }
        }
        else if (currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                // Landing from the approach jump starts the jump-jump animation. The animation
                // events then hide the boss at outP, spawn bats and summoned projectiles, and drop
                // it back in from enterP as step 1.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayJumpJump_1();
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
    }

    //=================Animation================

    #region Anim
    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight);
    }

    private void AnimAttackFireM()
    {
        gunnerAttackM.Fire(isFacingRight);
    }

    //MoveAttack=============
    private void AnimMoveAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
    }

    private void AnimMoveAttackFire()
    {
        knifeGo = poolerKnife.GetPooledGameObject();
        knifeGo.transform.position = poolerKnife.transform.position;
        // Knives start at the pooler's own transform and are set up with the target and knifeDmg
        // before activation.
        knifeGo.GetComponent<BulletLinearTowards>().Init(8, AlertTarget.transform, knifeDmg);
        knifeGo.SetActive(true);
    }

    //JumpAttack=============
    private void AnimJumpAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
    }


    private void AnimJumpAttackFire()
    {
        gunnerJumpAttack.Fire(isFacingRight);
    }

    private void AnimJumpAttackExit()
    {
        PlayFall();

        ActionMoveTowardsTargetOffsetBoss(
        Target.alertTarget, Action.none,
        Target.self, 0,
        Target.self, -6, 1,
        Action.jumpAttack);
    }

    //JumpJump==============
    private void AnimJumpJumpMoveOut()
    {
        transform.position = outP;
    }

    private void AnimJumpJumpEffect()
    {
        cannedGo = poolerEffect.GetPooledGameObject();
        // The integer Random.Range excludes its maximum, so the offset runs from -10 to 9 in x and
        // from -2 to 1 in y around enterP.
        batV2 = new Vector2(
            enterP.x + UnityEngine.Random.Range(-10, 10),
            enterP.y + UnityEngine.Random.Range(-2, 2));
        cannedGo.transform.position = batV2;
        cannedGo.SetActive(true);
    }

    private void AnimJumpJumpSummon()
    {
        cannedGo = poolerCanned.GetPooledGameObject();
        // This reuses batV2 from the last AnimJumpJumpEffect, so the summoned projectile appears
        // where the bat effect did. The Effect event must come before this one.
        cannedGo.transform.position = batV2;
        cannedGo.GetComponent<BulletLinearTowards>().Init(5, AlertTarget.transform, cannedDmg);
        cannedGo.SetActive(true);
    }

    private void AnimJumpJumpEnter()
    {
        // The boss reappears at enterP and falls as jump-jump step 1, landing with PlayGround.
        transform.position = enterP;

        ActionMoveTowardsTargetOffsetBoss(
        Target.none, Action.none,
        Target.self, 0,
        Target.self, -6, 1,
        Action.jumpJump);
    }

    //Spell
    private void AnimSpellFire()
    {
        // spellTimes is reset to 0 when the spell is chosen, so successive fires within one cast
        // use 5, 8, 11 and so on.
        gunnerSpell.SetRaycastAccurate(5 + spellTimes * 3);
        gunnerSpell.Fire(isFacingRight);
        spellTimes++;
    }
    #endregion

    public override void BossIntroEnter()
    {
        PlayIntro();
        SetFloatState(1);

        // The intro walk is handled by the intro branch of UpdateAction. Setting DecAction here
        // lets AutoDecision start choosing actions.
        ActionMoveTowardsTargetOffsetBoss(
        Target.none, Action.none,
        Target.self, 0,
        Target.self, -8, 0,
        Action.intro);

        DecAction = true;
    }

    public override void Deathrattle()
    {
        // Death raises the victory event and plays the death sound only. Unlike the other bosses,
        // there is no dialogue or movement.
        LevelManager.onVictory?.Invoke();

        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);//死亡
    }
}
