/*
 * Runs a two-phase boss: AutoDecision chooses the moves, UpdateAction moves the boss each frame,
 * and the Anim* hooks, named for animation events, sequence the steps. Phase 0 mixes a grab, a
 * combo and a ranged move attack. Below half HP the boss summons converging axes once. It then
 * loops a leaping jump-attack chain, a side dash, a melee attack and a jump that lays damaging
 * lines, with one extra spell below 20% HP. Arena points are fixed in RogueInitSelf from the
 * boss's position at that moment. Several moves end in the same slam, which reuses the jumpJump
 * landing.
 */
using UnityEngine;

public class AILexnol : AIRogue
{
    [Header("AILexnol")]
    [SerializeField]
    private AudioClip[] bossAction;
    [SerializeField] //0.5
    private Damager damagerAttack;
    [SerializeField]   
    private DamagerTriggerCatch attackCatch;
    [SerializeField] //0.1
    private Damager damagerAttack1;
    [SerializeField]  //1  
    private DamagerTriggerKnockback damagerAttackAir;
    [SerializeField]  //0.5*2
    private GunnerVelocityDmg[] gunnerMoveAttack;
    [SerializeField]  //spell
    private DamagerTriggerCatch spellCatch;
    [SerializeField]  
    private Damager damagerSpell;
    [SerializeField]  
    private DamagerTriggerKnockback spellThrow;

    //axe*2
    [SerializeField]
    private SimpleObjectPooler poolerIntro1Axe;
    private GameObject intro1AxeGo;
    private int intro1AxeDmg;
    private int intro1Times;
    private Vector2 intro1P;
    /// <summary>
    /// Axe layout filled in RogueInitSelf: [0] is the left start x, [1] the centre x, [2] the right
    /// start x and [3] the shared y.
    /// </summary>
    private float[] intro1XXXY;

    [SerializeField] //1.5
    private SimpleObjectPooler poolerJumpJumpLine;
    private GameObject lineGo;
    private int lineDmg;
    private Vector2 jumpJumpV2;
    private float lineX;
    private float lineY;

    [SerializeField] //0.5
    private GunnerVelocityList gunnerJumpAttack;
    /// <summary>
    /// Counts the jump attacks in the current action-5 chain. It is reset in AutoDecision, and the
    /// fourth attack ends in a slam.
    /// </summary>
    private int action5Time;

    [SerializeField] //1.5
    private DamagerTriggerKnockback damagerDash; 
    [SerializeField] //1
    private GunnerVelocityDmg gunnerDash;
    private Vector2[] dashV2;
    private bool dashLeft;

    [SerializeField] //2
    private GunnerVelocityDmg gunnerSpell1;
    private bool action8Spell;

    [SerializeField] //2
    private DamagerTriggerKnockback slamDamager;
    private Vector2 outP;

    /// <summary>
    /// Flips each time phase 0 picks a plain attack. It starts false, so the first pick is the move
    /// attack (1), then the attack (0).
    /// </summary>
    private bool aORma;

    protected override void RogueInitSelf()
    {
        BossIntro(55);
        damagerAttack.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        attackCatch.InitCatch(this, Mathf.RoundToInt(thirdArcAtk * 0.5f), 1.5f);
        damagerAttack1.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.1f));
        damagerAttackAir.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1));
        gunnerMoveAttack[0].Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        gunnerMoveAttack[1].Init(Mathf.RoundToInt(thirdArcAtk * 1f));
        // Multiplying by 0 makes the grab itself deal no damage; this move's damage is set on
        // damagerSpell and spellThrow.
        spellCatch.InitCatch(this, Mathf.RoundToInt(thirdArcAtk * 0), 2.5f);
        damagerSpell.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.1f));
        spellThrow.InitKnockback5(this, Mathf.RoundToInt(thirdArcAtk * 1));

        
        intro1AxeDmg = Mathf.RoundToInt(thirdArcAtk * 2);
        lineDmg = Mathf.RoundToInt(thirdArcAtk * 1.5f);

        gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        damagerDash.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
        gunnerDash.Init(Mathf.RoundToInt(thirdArcAtk * 1));
        slamDamager.InitKnockback6(this, Mathf.RoundToInt(thirdArcAtk * 2));
        gunnerSpell1.Init(Mathf.RoundToInt(thirdArcAtk * 2));


        // The points are taken from where the boss stands when this runs, so they move with its
        // starting spot. With the boss at (30, 0), intro1P is (22.5, 8), the dash spots are at x
        // 11 and 34, and outP is (30, 20).
        intro1P = new Vector2(transform.position.x - 7.5f, transform.position.y + 8);

        // With the boss at x 30 and y 0, the left start is 10.5, the centre 22.5, the right start
        // 34.5 and the axe y -3.
        intro1XXXY = new float[] { transform.position.x - 21f + 1.5f, transform.position.x - 7.5f, transform.position.x + 6f - 1.5f, transform.position.y - 3 };
        jumpJumpV2 = new Vector2(transform.position.x - 7.5f, transform.position.y);
        lineY = transform.position.y + 3;

        dashV2 = new Vector2[] { new Vector2(transform.position.x - 19, transform.position.y), new Vector2(transform.position.x + 4, transform.position.y) };

        outP = new Vector2(transform.position.x, transform.position.y+20);

        
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;

        if (currentState == 0)
        {
            if (HpLessThan(0.5f))
            {
                // Crossing half HP switches the phase once and opens phase 1 with the axe summon.
                currentState = 1;
                actionSelect = 3;
            }
            else if (DistanceAbsX(AlertTarget.transform.position) < 8 && Random.Range(0, 3) < 1)
            {
                // Range(0, 3) yields 0, 1 or 2, so within 8 units the grab is picked one time in
                // three.
                actionSelect = 2;
            }
            else 
            {
                if (aORma)
                {
                    actionSelect = 0;
                }
                else 
                {
                    actionSelect = 1;
                }
                aORma = !aORma;
            } 
        }
        else if (currentState == 1)
        {
            // The 20% spell happens once, guarded by action8Spell. Otherwise phase 1 loops 5, 6,
            // 0, 4, and any other previous choice (3, 4 or 8) restarts the loop at 5.
            if (!action8Spell && HpLessThan(0.2f))
            {
                action8Spell = true;
                actionSelect = 8;
            }
            else if(actionSelect == 5)
            {
                actionSelect = 6;
            }
            else if(actionSelect == 6)
            {
                actionSelect = 0;
            }
            else if(actionSelect == 0)
            {
                actionSelect = 4;
            }
            else
            {
                actionSelect = 5;
            }
        }


        //choose action
        if (actionSelect == 0)
        {
            // Out of reach, the boss walks to the target, and the attack branch of UpdateAction
            // dashes in before striking.
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
            else 
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0, AI.Target.self, 0, 0, AI.Action.attack);
            }
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            LookAtTarget(AlertTarget);
            PlaySpell_2();
        }
        else if (actionSelect == 3)
        {
            // AnimIntro1 reads intro1Times to place each volley, so it must start from 0 for every
            // summon.
            intro1Times = 0;
            PlayJump();
            ActionMoveTowardsV2(intro1P, AI.Action.none, intro1P, 0, AI.Action.intro1);
        }
        else if (actionSelect == 4)
        {
            PlayJumpJump();
        }
        else if (actionSelect == 5)
        {
            action5Time= 0;
            // Actions 5, 6 and 8 share this animation. AnimMoveIn and AnimMoveAct branch on
            // actionSelect, so it must not change until they have run.
            PlayMove_1();
        }
        else if (actionSelect == 6)
        {
            PlayMove_1();
        }
        else if (actionSelect == 8)
        {
            PlayMove_1();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == AI.Action.attack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-1, 1))
                {
                    currentAction = AI.Action.none;
                    PlayAttack();
                }
            }
        }
        else if (currentAction == AI.Action.spell)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-1, 2))
                {
                    currentAction = AI.Action.none;
                    PlaySpell_1();
                }
            }
        }
        else if (currentAction == AI.Action.intro1)
        {
            if (actionStep == 0)    //move to top
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = AI.Action.none;
                    PlayIntro1();
                }
            }
        }
        else if(currentAction == AI.Action.jumpJump)
        {
            if(actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    // This landing ends both the jump-jump and every slam, since AnimSlamDown also
                    // starts a jumpJump move.
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[3]);
                    currentAction = AI.Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == AI.Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(0, 1))
                {
                    currentAction = AI.Action.none;
                    PlayJumpAttack_1();
                }
            }
            else if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = AI.Action.none;
                    PlayJumpAttack_1();
                }
            }
        }
        else if(currentAction == AI.Action.moveAttack)
        {
            if(actionStep == 0)
            {
                // The side dash ends in a slam once DashTowardsPlayer reports arrival.
                if (DashTowardsPlayer(0, 2))
                {
                    currentAction = AI.Action.none;
                    PlaySlam();
                }
            }
        }
       
        
    }

    //0 attack
    private void AnimAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[4]);
    }
    private void AnimAttackCheck()
    {
        // The follow-up combo plays only if the grab hitbox caught a unit.
        if (attackCatch.GetLastUnit() != null)
        {
            PlayAttack_1();
        }
    }

    //1
    private void AnimMoveAttackFire(int i)
    {
        // The event passes the shot index. Indexes 0 and 1 fire the half-strength gunner; 2 and up
        // fire the full-strength one.
        if (i < 2)
        {
            gunnerMoveAttack[0].Fire(isFacingRight);
        }
        else
        {
            gunnerMoveAttack[1].Fire(isFacingRight);
        }
    }

    //2
    private void AnimSpell_2()
    {
        // Facing the target and within 2 units, the boss grabs at once. Facing but farther, it
        // moves 5 units ahead and UpdateAction dashes in. With the target behind, it grabs without
        // turning.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 2)
            {
                PlaySpell_1();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 5, AI.Target.self, 0, 0, AI.Action.spell);
            }
        }
        else   //move towards
        {
            PlaySpell_1();
        }
    }
    private void AnimSpellCheck()
    {
        // The throw follows only if spellCatch caught a unit.
        if (spellCatch.GetLastUnit() != null)
        {
            PlaySpell();
        }
    }

    //3
    private void AnimIntro1()   //summon axes
    {
        // Events 0–2 and 4–6 drop a pair of axes that close in by 4 units per event from each
        // side. Event 3 drops one axe where the pairs meet, event 7 plays a cue and sets the float
        // state, and event 8 slams. With the boss at x 30, event 0 lands at 10.5 and 34.5, event 1
        // at 14.5 and 30.5, and event 3 at 22.5; from event 4 on, the pairs pass each other.
        if (intro1Times == 7) 
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
            SetFloatState(1);
        }
        else if (intro1Times == 8)
        {
            PlaySlam();
        }
        else if (intro1Times == 3)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);
            intro1AxeGo = poolerIntro1Axe.GetPooledGameObject();
            intro1AxeGo.transform.position = new Vector2(intro1XXXY[1], intro1XXXY[3]);
            intro1AxeGo.GetComponent<DamagerSetDmg>().SetDmg(intro1AxeDmg);
            intro1AxeGo.SetActive(true);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);
            intro1AxeGo = poolerIntro1Axe.GetPooledGameObject();
            intro1AxeGo.transform.position = new Vector2(intro1XXXY[0] + intro1Times * 4, intro1XXXY[3]);
            intro1AxeGo.GetComponent<DamagerSetDmg>().SetDmg(intro1AxeDmg);
            intro1AxeGo.SetActive(true);
            intro1AxeGo = poolerIntro1Axe.GetPooledGameObject();
            intro1AxeGo.transform.position = new Vector2(intro1XXXY[2] - intro1Times * 4, intro1XXXY[3]);
            intro1AxeGo.GetComponent<DamagerSetDmg>().SetDmg(intro1AxeDmg);
            intro1AxeGo.SetActive(true);
        }
        intro1Times++;
    }

    //4
    private void AnimInstantiateLine()
    {
        // Lays eight lines starting 19 units left of initPosition, each 2 to 5 units after the
        // last, since the integer range excludes 6. The last line therefore falls between 5 units
        // left and 16 units right of initPosition.
        lineX = initPosition.x - 19f;
        for (int i = 0; i < 8; i++)
        {
            lineGo = poolerJumpJumpLine.GetPooledGameObject();
            lineGo.transform.position = new Vector2(lineX, lineY);
            lineGo.GetComponent<DamagerSetDmg>().SetDmg(lineDmg);
            lineGo.SetActive(true);
            lineX += Random.Range(2, 6);
        }
    }
    private void AnimJumpJumpExit()
    {
        // Teleports the boss to the fixed spot 7.5 units left of its start position.
        transform.position = jumpJumpV2;        
    }

    //5
    private void AnimJumpAttackFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[5]);
        gunnerJumpAttack.Fire(isFacingRight);
    }
    private void AnimJumpAttackExit()
    {
        action5Time++;
        // The fourth exit ends the chain in a slam, and earlier exits leap again through
        // AnimMoveAct, so action 5 makes four jump attacks.
        if(action5Time == 4)
        {
            PlaySlam();            
        }
        else
        {
            AnimMoveAct();            
        }
    }

    //6
    private void AnimDashFire()
    {
        // Fires opposite the facing direction, behind the dashing boss.
        gunnerDash.Fire(!isFacingRight);
        
    }

    //7
    private void AnimSpell1Fire()
    {
        gunnerSpell1.Fire(isFacingRight, AlertTarget.transform);
    }
    private void AnimSpell1Exit()
    {
        PlaySlam();
    }

    //anim
    private void AnimMoveOut()
    {
        // Parks the boss 20 units above its start position between the move-out and move-in
        // events.
        transform.position = outP;
    }
    private void AnimMoveIn()   //jump 0 move // 6 dash move //8 spell
    {
        // Sets the entry point for each action. Action 5 drops in 8 units above the floor at the
        // target's x, action 6 picks one of the two side spots at random, and action 8 appears at
        // intro1P.
        if (actionSelect == 5)  
        {
            transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 8);
        }
        else if (actionSelect == 6)
        {
            int i = Random.Range(0, 2);
            dashLeft = i == 0;
            if (dashLeft)
            {
                transform.position = dashV2[0];
            }
            else
            {
                transform.position = dashV2[1];
            }
        }
        else if (actionSelect == 8)
        {
            transform.position = intro1P;
        }

    }
    private void AnimMoveAct()
    {
        if (actionSelect == 5)
        {
            PlayJumpAttack();
            if (DistanceAbsX(AlertTarget.transform.position) < 3)
            {
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 2, AI.Target.self, 0, 1, AI.Action.jumpAttack);                
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 0, AI.Target.self, 0, 0, AI.Action.jumpAttack);
            }
        }
        else if (actionSelect == 6)
        {
            LookAtTarget(AlertTarget);
            PlayDash();
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.alertTarget, 1, AI.Target.self, 0, 0, AI.Action.moveAttack);
        }
        else if (actionSelect == 8) 
        {
            PlaySpell1();
        }
    }
    private void AnimSlamMove()
    {
        // The slam windup lifts the boss to 8 units above the floor over the target. AnimSlamDown
        // then moves it 8 units down, and the jumpJump landing finishes the slam.
        transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 8);
    }
    private void AnimSlamDown()
    {
        ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0, AI.Target.self, -8, 0, AI.Action.jumpJump);
    }





    public override void BossIntroEnter()
    {
        PlayIntro();
    }
    public override void Deathrattle()
    {
        base.Deathrattle();
        // Puts the boss back at floor height, since several moves leave it 8 or 20 units up.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
}
