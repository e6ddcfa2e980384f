/*
 * Runs a two-phase boss that cycles through a knife jump, a trap placement, a corner jump attack
 * and, in the second phase, a JumpJump attack, with a spell on a cooldown taking over the cycle.
 * AutoDecision picks the next action and starts it. UpdateAction then advances multi-leg moves
 * each frame through currentAction and actionStep. The Anim methods take projectiles from the
 * poolers, most with damage computed in Upgrade. Traps report back through the static
 * AIMariahTrap.onBomb event, which OnBomb turns into a damaging explosion effect.
 */
using UnityEngine;
using System;

public class AIMariah : AI
{
    [Header("AIMariah")]
    #region MyVar
    [SerializeField] AudioClip[] bossSE;

    //Knife
    [SerializeField] SimpleObjectPooler poolerKnife;
    GameObject knifeGo;
    /// <summary>
    /// Records which x-offset sign the opening jump of the knife attack used, so the return leg in
    /// UpdateAction uses the same sign.
    /// </summary>
    bool attackDisLess5;
    int knifeDmg;

    //Trap
    [SerializeField] SimpleObjectPooler poolerTrap;
    GameObject trapGo;

    //Canned
    [SerializeField] SimpleObjectPooler poolerCanned;
    GameObject cannedGo;
    int cannedDmg;
    
    //Bicycle
    [SerializeField] SimpleObjectPooler poolerBicycle;
    GameObject bicycleGO;
    int bicycleDmg;

    //JumpJump
    [SerializeField] SimpleObjectPooler poolerJumpJump;
    GameObject jumpJumpGO;

    //Spell
    [SerializeField] SimpleObjectPooler poolerSpell;
    int spellDmg;
    GameObject spellGO;

    // 炸弹
    [SerializeField] AudioClip seBomb;
    [SerializeField] SimpleObjectPooler effectBomb;
    GameObject bombGo;
    int bombDmg;
    #endregion

    #region Unity Func
    /// <summary>
    /// onBomb is static, so every enabled instance hears every trap's bomb. Unsubscribing in
    /// OnDisable stops a disabled boss from reacting.
    /// </summary>
    void OnEnable() => AIMariahTrap.onBomb += OnBomb;
    void OnDisable() => AIMariahTrap.onBomb -= OnBomb;
    #endregion

    #region Myfunc
    /// <summary>
    /// The explosion is placed at the trap's reported position, but the sound plays at the boss
    /// position. bombDmg stays 0 until Upgrade assigns it.
    /// </summary>
    public void OnBomb(Vector2 v2)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(seBomb, transform.position);
        bombGo = effectBomb.GetPooledGameObject();
        bombGo.transform.position = v2;
        var dmger = bombGo.GetComponent<Damager>();
        dmger.SetDmg(bombDmg);
        bombGo.SetActive(true);
    }

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(15));
        GetCharID();
        ThirdUpgradeBasic(1);

        SetMoveSpeed(8);

        // Mathf.RoundToInt rounds halves to even. With thirdArcAtk 5: knife 2.5 rounds to 2, bomb
        // 12.5 to 12, canned 2, bicycle 10, and spell 1.5 rounds to 2.
        knifeDmg = Mathf.RoundToInt(thirdArcAtk * 0.5f);
        bombDmg = Mathf.RoundToInt(thirdArcAtk * 2.5f);
        cannedDmg = Mathf.RoundToInt(thirdArcAtk * 0.5f);
        bicycleDmg = Mathf.RoundToInt(thirdArcAtk * 2f);
        spellDmg = Mathf.RoundToInt(thirdArcAtk * 0.3f);

        wfsSpellCD = new WaitForSeconds(25);
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;

        // 二階段
        if (HpLessThan(0.5f) && currentState == State.first)
        {
            // The phase change only goes one way. Nothing here sets the state back to first.
            currentState = State.second;
        }

        if (currentState == State.second && spellEnable)
        {
            // The cooldown coroutine starts when the spell is chosen, and the spell replaces the
            // normal rotation for this decision.
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else
        {
            // The first phase repeats 0, 1, 2. The second phase repeats 0, 1, 2, 3. After a spell
            // (4) the last else resumes at 0. Example: in the second phase, 2 becomes 3, and the
            // next call gives 0.
            if (actionSelect == 0) actionSelect = 1;
            else if (actionSelect == 1) actionSelect = 2;
            else if (actionSelect == 2)
            {
                if (currentState == 0) actionSelect = 0;
                else actionSelect = 3;
            }
            else actionSelect = 0;
        }

        if (actionSelect == 0)
        {
            PlayJump();

            // If the target is within 5 x-units, the jump uses self-offset -2, otherwise +2. The
            // second offset of 4 is reversed on the return leg.
            if (DistanceAbsX(AlertTarget.transform.position) < 5)
            {
                attackDisLess5 = true;
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2,
                    Target.self, 4, 0, Action.attack);
            }
            else
            {
                attackDisLess5 = false;
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 2,
                    Target.self, 4, 0, Action.attack);
            }
        }
        else if (actionSelect == 1)
        {
            // A close target gets the move attack in place. A far one is first approached, and
            // UpdateAction's moveAttack branch dashes in before playing it.
            if (DistanceAbsX(AlertTarget.transform.position) < 5)
            {
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 2,
                    Target.self, 0, 0, Action.moveAttack);
            }
        }
        else if (actionSelect == 2)    // jumAttack
        {
            PlayMove();
            // The boss heads to the start point on its own side of midX: (-4,4) when its x is
            // below 12.5, otherwise (29,4).
            if (transform.position.x < midX) ActionMoveTowardsV2(jumpAttackP[0], Action.none, jumpAttackP[0], 0, Action.jumpAttack);
            else ActionMoveTowardsV2(jumpAttackP[3], Action.none, jumpAttackP[3], 0, Action.jumpAttack);
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        else if (actionSelect == 4)
        {
            // Only the first spell plays bossSE[5] and dialogue 124. Every later spell plays
            // bossSE[6].
            if (firstSpell)
            {
                firstSpell = false;
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
                Singleton<DialogueBox>.Instance.StartDialogue(124);
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[6]);
            }
            LookAtTarget(AlertTarget);
            PlaySpell();
        }
    }

    public override void UpdateAction()
    {
        switch (currentAction)
        {
            case Action.attack:
                if (actionStep == 0)
                {
                    // When the jump reaches actionPoint, the attack plays and a step-1 leg is
                    // queued. That leg keeps the stored offset sign and flips the second offset
                    // from 4 to -4.
                    if (JumpTowardsV2(actionPoint))
                    {
                        PlayAttack();

                        //接著
                        if (attackDisLess5) ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2,
                            Target.self, -4, 1, Action.attack);
                        else ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2,
                            Target.self, -4, 1, Action.attack);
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
                break;
            case Action.moveAttack:
                if (actionStep == 0)
                {
                    // The action clears and the move attack plays only once DashTowardsPlayer(-3)
                    // reports arrival.
                    if (DashTowardsPlayer(-3))
                    {
                        currentAction = Action.none;
                        PlayMoveAttack();
                    }
                }
                break;
            case Action.jumpAttack:
                if (actionStep == 0)
                {
                    if (StraightTowardsV2(actionPoint, 1.5f))
                    {
                        currentAction = Action.none;
                        // The boss reappears on the side away from the target. A target below x
                        // 12.5 sends it to (27,13), which then jumps to (23.5,10). Otherwise it
                        // goes to (-2,13), then (3.5,10).
                        if (AlertTarget.transform.position.x < midX)
                        {
                            transform.position = jumpAttackP[4];
                            ActionMoveTowardsV2(jumpAttackP[5], Action.none, jumpAttackP[5], 1, Action.jumpAttack);
                        }
                        else
                        {
                            transform.position = jumpAttackP[1];
                            ActionMoveTowardsV2(jumpAttackP[2], Action.none, jumpAttackP[2], 1, Action.jumpAttack);
                        }
                    }
                }
                else if (actionStep == 1)
                {
                    // Landing plays the jump attack. AnimJumpAttackExit later queues step 2, which
                    // the branch below finishes.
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
                break;
        }
    }

    // 甩刀
    void AnimAttackFire()
    {
        // Each pooled projectile is placed at its pooler's transform and initialised toward the
        // alert target with its damage before it is activated.
        knifeGo = poolerKnife.GetPooledGameObject();
        knifeGo.transform.position = poolerKnife.transform.position;
        var temp = knifeGo.GetComponent<BulletLinearTowards>();
        temp.Init(10, AlertTarget.transform, knifeDmg);
        knifeGo.SetActive(true);
    }

    // 放置地雷
    void AnimMoveAttack()
    {
        trapGo = poolerTrap.GetPooledGameObject();
        trapGo.transform.position = poolerTrap.transform.position;
        trapGo.SetActive(true);
    }

    // 拿可樂罐
    void AnimJumpAttack()
    {
        cannedGo = poolerCanned.GetPooledGameObject();
        cannedGo.transform.position = poolerCanned.transform.position;
        var temp = cannedGo.GetComponent<BulletLinearTowards>();
        temp.Init(5, AlertTarget.transform, cannedDmg);
        cannedGo.SetActive(true);
    }

    void AnimJumpAttackExit()
    {
        PlayJump();
        // Queues step 2 with offsets 5 and -6 from the current position, ended by the actionStep 2
        // branch with PlayGround.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5,
                            Target.self, -6, 2, Action.jumpAttack);
    }

    // 腳踏車
    void AnimBicycle()
    {
        // The bicycle spawns only in the second phase. First-phase calls return without taking
        // from the pool.
        if (currentState == State.first) return;

        bicycleGO = poolerBicycle.GetPooledGameObject();
        bicycleGO.transform.position = poolerBicycle.transform.position;
        var temp = bicycleGO.GetComponent<BulletLinearTowards>();
        temp.Init(10, AlertTarget.transform, bicycleDmg);
        bicycleGO.SetActive(true);
    }

    // 跳跳
    void AnimJumpJump()
    {
        jumpJumpGO = poolerJumpJump.GetPooledGameObject();
        jumpJumpGO.transform.position = poolerJumpJump.transform.position;
        var temp = jumpJumpGO.GetComponent<BulletLinearTowards>();
        // Passes 0 damage, so this projectile deals none of its own.
        temp.Init(3, AlertTarget.transform, 0);
        jumpJumpGO.SetActive(true);
    }

    // 鏡面謎團
    void AnimSpellFire()
    {
        spellGO = poolerSpell.GetPooledGameObject();
        spellGO.transform.position = poolerSpell.transform.position;
        var temp = spellGO.GetComponent<BulletLinearTowards>();
        temp.Init(10, AlertTarget.transform, spellDmg);
        spellGO.SetActive(true);
    }
    #endregion

    #region 盛來師父
    public override void BossIntroEnter()
    {
        // charID 4 and 7 each get their own sound and dialogue, 0 to 3 share one, and any other ID
        // falls to the default.
        if (charID == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(128);
        }
        else if (charID == 7)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(129);
        }
        else if (charID == 0 || charID == 1 || charID == 2 || charID == 3)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            Singleton<DialogueBox>.Instance.StartDialogue(126);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(125);
        }
        PlayIntro();
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        // Keeps x but puts y back at initPosition.y before victory is invoked.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        LevelManager.onVictory?.Invoke();
    }
    #endregion

    /// <summary>
    /// The x value that splits the arena for jumpAttackP.
    /// </summary>
    [NonSerialized] readonly float midX = 12.5f;
    /// <summary>
    /// Indices 0 to 2 lie below midX and 3 to 5 above it. Each side holds a start, a reappear and a
    /// landing point.
    /// </summary>
    readonly Vector2[] jumpAttackP = { new Vector2(-4, 4), new Vector2(-2, 13), new Vector2(3.5f, 10),
        new Vector2(29, 4), new Vector2(27, 13), new Vector2(23.5f, 10), };

    bool firstSpell = true;
}
