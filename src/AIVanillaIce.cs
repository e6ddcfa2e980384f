/*
 * Runs a boss that alternates a close-range attack with either a dash-and-hop combo or a high leap
 * that drops onto the target. Below half HP it switches to a second phase that opens with a
 * scripted route across fixed points and adds a double-jump move. AutoDecision picks the next
 * actionSelect and starts an animation or movement. UpdateAction then advances the movement held
 * in currentAction and actionStep each frame until a point is reached, and animation events
 * (AnimMove1, AnimMove2, AnimMoveAttack) chain into the next step. These events read actionSelect,
 * so their meaning depends on which choice is active, and during the route bricks are removed in a
 * fixed order tracked by curBrick.
 */
using UnityEngine;

public class AIVanillaIce : AI
{
    //boss AI
	[Header("VanillaIce")]
    [SerializeField] private AudioClip[] bossSE; //0登场 1击杀 2叛变 3(23)医官被杀
    [SerializeField] private GameObject[] artistic; //0脉冲 1葡萄酒瓶
    [SerializeField] private DamagerTriggerKnockback attackDamager;
    [SerializeField] private Damager spellDamager;
    public GameObject[] brick;
    public GameObject death2Effect;
    /// <summary>
    /// Waypoints of the second-phase route, used in index order: 0 is where the route starts by
    /// teleport, 2 and 7 are teleport spots reached after straight legs, and every other index is
    /// the goal of a movement step.
    /// </summary>
    private readonly Vector2[] spellPoint = new Vector2[] { new Vector2(28f, 10.5f), new Vector2(-3f, 10.5f), new Vector2(4.5f, -5f),
        new Vector2(4.5f, 0f), new Vector2(12.5f, 9.5f), new Vector2(20.5f, 0f),
        new Vector2(20.5f, -5f), new Vector2(12.5f, -3.5f), new Vector2(12.5f, 20.5f), new Vector2(12.5f, 4f) };
    /// <summary>
    /// Positions of the brick objects with the same index; a brick is removed when the boss passes
    /// within 1 unit of its position while curBrick equals that index, so bricks go in order 0 to
    /// 5.
    /// </summary>
    private readonly Vector2[] brickV2 = new Vector2[] { new Vector2(24.5f, 10.5f), new Vector2(0.5f, 10.5f), new Vector2(5f, 0.5f),
    new Vector2(19.5f, 2.5f), new Vector2(12.5f, 0.5f), new Vector2(12.5f, 13.5f) };
    /// <summary>
    /// Index of the next brick that may be removed; reset to 0 when the route starts and raised by
    /// BrickFalse.
    /// </summary>
    private int curBrick = 0;
    /// <summary>
    /// Flips on every choice between the combo (1) and the leap (2), so the two alternate; starting
    /// false makes the leap come first.
    /// </summary>
    private bool moveAttackOrJumpAttack = false;
    private void Start()
    {
        GetCharID();
    }
    protected override void Upgrade()
    {
        // Damage comes from thirdArcAtk: with 10, attackDamager deals 20 and spellDamager deals
        // 25.
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(17));
        ThirdUpgradeBasic(1f);
        SetMoveSpeed(8);
        attackDamager.InitKnockback4(this, Mathf.RoundToInt(thirdArcAtk * 2.0f));
        spellDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2.5f));
    }
    public override void AutoDecision()
    {
        // With DecAction false no choice is made; BossIntroEnter sets it true.
        if (!DecAction)
        {
            return;
        }
        // The phase switch happens once; setting actionSelect to -1 makes the next branch choose
        // the route (4) whatever came before.
        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            actionSelect = -1;
        }
        // Phase 0 cycles 0, then 1 or 2, then 0 again.
        if (currentState == 0)
        {
            if (actionSelect == 0)
            {
                if (moveAttackOrJumpAttack)
                {
                    actionSelect = 1;
                }
                else
                {
                    actionSelect = 2;
                }
                moveAttackOrJumpAttack = !moveAttackOrJumpAttack;
            }
            else
            {
                actionSelect = 0;
            }
        }
        else if (currentState == 1)
        {
            if (actionSelect == -1)
            {
                actionSelect = 4;
            }
            else if (actionSelect == 0)
            {
                actionSelect = 3;
            }
            else if (actionSelect == 3)
            {
                if (moveAttackOrJumpAttack)
                {
                    actionSelect = 1;
                }
                else
                {
                    actionSelect = 2;
                }
                moveAttackOrJumpAttack = !moveAttackOrJumpAttack;
            }
            else
            {
                actionSelect = 0;
            }
        }
        //action
        if (actionSelect == 0)
        {
            // Within 3 units horizontally the attack plays at once; otherwise the boss runs and
            // the attack branch of UpdateAction plays it after the dash.
            if (DistanceAbsX(AlertTarget.transform.position) < 3f)
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0f, Target.self, 0f, 0,Action.attack); //attack
            }
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            PlayMove_1();
        }
        else if (actionSelect == 2)
        {
            // The leap begins with a hop handled by step 0 of the jumpAttack branch; its arrival
            // plays Move_1, whose AnimMove1 event continues the leap.
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0f, Target.self, 4f, 0, Action.jumpAttack); //jumpAttack
        }
        else if (actionSelect == 3)
        {
            // The double jump likewise hops first, and AnimMove1 then starts its second leg at
            // step 1.
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2f, Target.self, 6f, 0, Action.jumpJump); //jumpJump
        }
        else if (actionSelect == 4)
        {
            // Only the sound and Move_1 play here; AnimMove1 teleports the boss to spellPoint[0]
            // and starts the route.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            PlayMove_1();
        }
    }
    public override void UpdateAction()
    {
        // Each branch moves toward actionPoint; when a move helper reports arrival it either
        // passes the next step number to a movement helper or clears currentAction and plays the
        // animation whose event continues the sequence.
        if (currentAction == Action.intro)
        {
            if (StraightTowardsV2(actionPoint, 1f, 0f))
            {
                // The spot reached after walking in becomes the initial position whose y
                // Deathrattle restores.
                SetInitPosition();
                currentAction = Action.none;
                return;
            }
        }
        else if (currentAction == Action.attack)
        {
            if (DashTowardsPlayer(0, 1f))
            {
                currentAction = Action.none;
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            // Combo: a dash, then two hops, after which Move_2 plays and its event lands the boss.
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(0, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 3f, Target.self, 3f, 1, Action.moveAttack); //move attack
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, .5f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 3f, Target.self, -3f, 2, Action.moveAttack); //move attack
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, .5f))
                {
                    currentAction = Action.none;
                    PlayMove_2();
                }
            }
        }
        else if (currentAction == Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;
                    PlayMove_1();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = Action.none;
                    // Snapping x to the target's x puts the drop directly over it, and the effect
                    // appears 15 units above that spot.
                    transform.position = new Vector2(AlertTarget.transform.position.x, transform.position.y);
                    Instantiate(artistic[0], new Vector2(transform.position.x, transform.position.y + 15), Quaternion.identity);
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, 20f, 2, Action.jumpAttack); //jump attack
                }
            }
            else if (actionStep == 2)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = Action.none;
                    PlayMove_2();
                }
            }
            else if (actionStep == 3)
            {
                // Step 3 is started by AnimMove2 and ends the leap on the ground.
                if (JumpTowardsV2(actionPoint, 1f))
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
                    PlayMove_1();
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = Action.none;
                    PlayMove_2();
                }
            }
        }
        else if (currentAction == Action.spell)
        {
            if (actionStep == 0)
            {
                // Only the brick whose index equals curBrick can go, so each brick is removed once
                // and in order even if the boss stays near it for many frames.
                if ((DistanceXY(brickV2[0]) < 1f) && (curBrick == 0)) BrickFalse(0);
                if ((DistanceXY(brickV2[1]) < 1f) && (curBrick == 1)) BrickFalse(1);
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    // On arrival the boss jumps to spellPoint[2] at once instead of travelling
                    // there.
                    transform.position = spellPoint[2];
                    ActionMoveTowardsV2(spellPoint[3], Action.none, spellPoint[3], 1, Action.spell);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    ActionMoveTowardsV2(spellPoint[4], Action.none, spellPoint[4], 2, Action.spell);
                }
            }
            else if (actionStep == 2)
            {
                if ((DistanceXY(brickV2[2]) < 1f) && (curBrick == 2)) BrickFalse(2);
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsV2(spellPoint[5], Action.none, spellPoint[5], 3, Action.spell);
                }
            }
            else if (actionStep == 3)
            {
                if ((DistanceXY(brickV2[3]) < 1f) && (curBrick == 3)) BrickFalse(3);
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsV2(spellPoint[6], Action.none, spellPoint[6], 4, Action.spell);
                }
            }
            else if (actionStep == 4)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    transform.position = spellPoint[7];
                    ActionMoveTowardsV2(spellPoint[8], Action.none, spellPoint[8], 5, Action.spell);
                }
            }
            else if (actionStep == 5)
            {
                if ((DistanceXY(brickV2[4]) < 1f) && (curBrick == 4)) BrickFalse(4);
                if ((DistanceXY(brickV2[5]) < 1f) && (curBrick == 5)) BrickFalse(5);
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    ActionMoveTowardsV2(spellPoint[9], Action.none, spellPoint[9], 6, Action.spell);
                }
            }
            else if (actionStep == 6)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = Action.none;
                    PlayMove_2();
                }
            }
        }
    }
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // Hits are refused once HP is at or below zero, and while invulnerable a shield sound
        // plays instead of damage.
        if (CurrentHP <= 0)
        {
            return false;
        }
        if (ReturnInvulnerable())
        {
            PersistentSingleton<SoundManager>.Instance.PlaySeShield(transform.position);
            return false;
        }
        return true;
    }
	//attack anim evnet
    void AnimInvulnerableTrue()
    {
        // These two events bound the window in which Damageable rejects hits.
        AIInvulnerableTrue();
    }
	//attack anim evnet
    void AnimInvulnerableFalse()
    {
        AIInvulnerableFalse();
    }
	//spell anim evnet
    void AnimMove1()
    {
        // With 1 the combo animation starts; with 2 or 3 the leap or double jump goes on to step
        // 1; with 4 the route begins.
        if (actionSelect == 1)
        {
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            PlaySpell();
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, -20f, 1, Action.jumpAttack); //jump attack
        }
        else if (actionSelect == 3)
        {
            PlaySpell();
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 0f, Target.self, -6f, 1, Action.jumpJump); //jump jump
        }
        else if (actionSelect == 4)
        {
            curBrick = 0;
            transform.position = spellPoint[0];
            PlaySpell();
            ActionMoveTowardsV2(spellPoint[1], Action.none, spellPoint[1], 0, Action.spell); //spell
        }
        // Moves between AnimMove1 and AnimMove2 run at 22; AnimMove2 restores 8, the speed Upgrade
        // sets.
        moveSpeed = 22f;
    }
	//spell anim evnet
    void AnimMove2()
    {
        if (actionSelect == 1)
        {
            PlayGround();
        }
        else if (actionSelect == 2)
        {
            // For the leap, a last jump at step 3 follows, which lands with PlayGround in
            // UpdateAction.
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, -4f, 3, Action.jumpAttack); //jump attack
        }
        else if (actionSelect == 3)
        {
            PlayGround();
        }
        else if (actionSelect == 4)
        {
            PlayGround();
        }
        moveSpeed = 8f;
    }
	//spell anim evnet
    void AnimMoveAttack()
    {
        PlaySpell();
        // Starts step 0 of the combo: the dash.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 25f, Target.self, 0f, 0, Action.moveAttack); //move attack
    }
    private void BrickFalse(int i)
    {
        // curBrick rises first so the next distance check looks at the following brick.
        curBrick += 1;
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[5], transform.position);
        Instantiate(artistic[1], transform.position, Quaternion.identity);
        Instantiate(death2Effect, transform.position, Quaternion.identity);
        brick[i].SetActive(false);
    }

    public override void BossIntroEnter()
    {
        // charID 2 selects a different sound and dialogue; either way decisions are enabled and
        // the intro branch of UpdateAction finishes the walk in.
        if (charID == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(24);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(21);
        }
        PlayIntro();
        DecAction = true;
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 10f, Target.self, 0f, 0, Action.intro); //backIn
    }
    public override void Deathrattle()
    {
        if (charID == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(23);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        }
        // Puts the boss back at the height recorded after its intro before victory is raised.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        LevelManager.onVictory?.Invoke();
    }
}
