/*
 * Runs a boss as a state machine. AutoDecision picks the next move from currentState and
 * actionSelect, UpdateAction steps that movement each frame until it arrives, and animation-event
 * methods (Anim*) fire shots, blasts and spell stages at set frames. Below 80% HP it walks to a
 * fixed point, spawns a photo enemy and fires a homing bullet until the photo's HP reaches zero.
 * It then cycles four attacks until below 30%, when a spell restores both its HP and the player's.
 * OnBomb runs for every KillerQueenBomb.onBomb event and also directly after a caught jump attack.
 */
using UnityEngine;
using System.Collections;

public class AIKosakuKawajiri : AI
{
    /// <summary>
    /// Spell reset points. In AnimSpell(4) index 1 is where the boss is placed, and index 0 is
    /// where the player is placed and what the boss turns to face.
    /// </summary>
    readonly Vector2[] spellP = new Vector2[] {new Vector2(2f, 4f), new Vector2(20f, 4f)};

    [Header("AIKosakuKawajiri")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] AudioClip[] bossSpell;

    [SerializeField] Damager damagerAttack;
    [SerializeField] GunnerVelocity[] gunnerMoveAttack;
    [SerializeField] DamagerTriggerCatch jumpAttackCatch;
    [SerializeField] GunnerVelocity gunnerJumpJump;
    [SerializeField] GunnerVelocityDmg gunnerJumpJump1;
    /// <summary>
    /// Holds 0, 1 or 2, chosen per jump-jump. The AnimJumpJumpFire call whose argument equals it
    /// fires gunnerJumpJump, and every other call fires gunnerJumpJump1.
    /// </summary>
    int jumpJumpBomb;
    [SerializeField] Animator spellAnim;
    [SerializeField] GunnerVelocity[] gunnerStars;
    [SerializeField] AIKosakuKawajiriPhoto aIKosakuKawajiriPhoto;
    /// <summary>
    /// Runtime instance of the photo prefab, assigned only when the intro1 walk arrives.
    /// UpdateAction and AnimIntro1Fire read its CurrentHP.
    /// </summary>
    AIKosakuKawajiriPhoto _aIKosakuKawajiriPhoto;
    [SerializeField] AIKosakuKawajiriBullet aIKosakuKawajiriBullet;
    /// <summary>
    /// True from the moment the photo is spawned until its HP drops to zero. While it is set,
    /// UpdateAction checks the photo every frame.
    /// </summary>
    bool photoing;
    /// <summary>
    /// Blocks UpdateAction from starting PlaySpell_1 again until AnimIntro1Fire clears it.
    /// </summary>
    bool intro1Firing;
    /// <summary>
    /// Index 0 is the intro walk target, the boss's return point and the bullet launch point. Index
    /// 1 is where the boss waits during the photo phase and the spell. Index 2 is the photo spawn
    /// point.
    /// </summary>
    readonly Vector2[] photoV2 = new Vector2[3] {new Vector2(29f, 4f), new Vector2(26f, 29f), new Vector2(-2f, 8f)};

    [SerializeField] AudioClip seBomb;
    [SerializeField] SimpleObjectPooler effectBomb;
    GameObject bombGo;
    /// <summary>
    /// Created once and reused for every yield in FlickerStar.
    /// </summary>
    readonly WaitForSeconds wfsStar = new WaitForSeconds(0.05f);
    /// <summary>
    /// Set in Upgrade to three times thirdArcAtk, rounded.
    /// </summary>
    int bombDmg;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a disabled boss spawns no blasts.
    /// </summary>
    void OnEnable()
    {
        KillerQueenBomb.onBomb += OnBomb;
    }

    void OnDisable()
    {
        KillerQueenBomb.onBomb -= OnBomb;
    }

    /// <summary>
    /// The sound plays at the boss's position, not at the blast's. The pooled effect is moved and
    /// its knockback damager is initialised with this boss as owner before SetActive, so it is set
    /// up by the time it becomes active.
    /// </summary>
    public void OnBomb(Vector2 v2)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(seBomb, transform.position);
        bombGo = effectBomb.GetPooledGameObject();
        bombGo.transform.position = v2;
        bombGo.GetComponent<DamagerTriggerKnockback>().InitKnockback3(this, bombDmg);
        bombGo.SetActive(true);
    }

    /// <summary>
    /// Damage values are scaled from thirdArcAtk, which is read only after ThirdUpgradeBasic(1f).
    /// Mathf.RoundToInt rounds halves to even, so with thirdArcAtk 9 the melee deals 4 (4.5 rounds
    /// to 4), the catch and jump shot deal 9, and the bomb deals 27.
    /// </summary>
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(48));
        GetCharID();
        ThirdUpgradeBasic(1f);
        SetMoveSpeed(8);
        damagerAttack.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        jumpAttackCatch.InitCatch(this, Mathf.RoundToInt(thirdArcAtk), 1.5f);
        gunnerJumpJump1.Init(Mathf.RoundToInt(thirdArcAtk));
        bombDmg = Mathf.RoundToInt(thirdArcAtk * 3);
    }

    public override void AutoDecision()
    {
        if(DecAction == false)
        {
            return;
        }
        // This is the first phase change. State 1 always chooses action 5, the photo sequence.
        if(currentState == 0 && HpLessThan(0.8f))
        {
            currentState = 1;
        }
        // State 3 is set below, when the spell is chosen. This call, the next decision after the
        // spell, turns it into 4 and plays its voice line.
        if(currentState == 3)
        {
            currentState = 4;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            Singleton<DialogueBox>.Instance.StartDialogue(211);
        }
        else if(currentState == 4 && HpLessThan(0.5f))
        {
            currentState = 5;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
            Singleton<DialogueBox>.Instance.StartDialogue(213);
        }
        // State 0 cycles actions 0 → 1 → 2 → 0 on successive decisions.
        if(currentState == 0)
        {
            if(actionSelect == 0)
            {
                actionSelect = 1;
            }
            else if(actionSelect == 1)
            {
                actionSelect = 2;
            }
            else
            {
                actionSelect = 0;
            }
        }
        else if(currentState == 1)
        {
            actionSelect = 5;
        }
        else if(currentState >= 2)
        {
            // The spell is checked before the cycle, so it replaces the next attack. It happens
            // only once, because state 3 is left on the next call. If the player's HP is 0, the
            // cycle continues instead. States 4 and 5 cycle actions 0 → 1 → 2 → 3.
            if(currentState == 2 && HpLessThan(0.3f) && AlertTarget.GetComponent<PlayerControl>().CurrentHP > 0)
            {
                currentState = 3;
                actionSelect = 4;
            }
            else if(actionSelect == 0)
            {
                actionSelect = 1;
            }
            else if(actionSelect == 1)
            {
                actionSelect = 2;
            }
            else if(actionSelect == 2)
            {
                actionSelect = 3;
            }
            else
            {
                actionSelect = 0;
            }
        }
        
        // Within 4 units on x it attacks in place. Otherwise it walks, and UpdateAction's attack
        // branch dashes in before the attack plays.
        if(actionSelect == 0)
        {
            if(DistanceAbsX(AlertTarget.transform.position) < 4f)
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -2f, Target.self, 0f, 0, Action.attack);
            }
        }
        else if(actionSelect == 1)
        {
            // When closer than 3 units it first jumps to an offset point, and UpdateAction fires
            // the move attack after a two-leg jump. From farther away it fires at once.
            if(DistanceAbsX(AlertTarget.transform.position) < 3f)
            {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -3f, Target.self, 2f, 0, Action.moveAttack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
        }
        else if(actionSelect == 2)
        {
            if(DistanceAbsX(AlertTarget.transform.position) < 3f)
            {
                LookAtTarget(AlertTarget);
                PlayJumpAttack();
            }
            else
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -2f, Target.self, 0f, 0, Action.jumpAttack);
            }
        }
        else if(actionSelect == 3)
        {
            // Random.Range with int arguments excludes the upper bound, giving 0, 1 or 2.
            jumpJumpBomb = Random.Range(0, 3);
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -3f, Target.self, 6f, 0, Action.jumpJump);
        }
        else if(actionSelect == 4)
        {
            PlaySpell();
        }
        else if(actionSelect == 5)
        {
            // The walk ends in UpdateAction's intro1 branch, which spawns the photo.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(206);
            PlayMove();
            ActionMoveTowardsV2(photoV2[0], Action.none, photoV2[0], 0, Action.intro1);
        }
    }

    public override void UpdateAction()
    {
        // When the photo's HP reaches zero, the boss returns to photoV2[0] and enters state 2.
        // While the photo lives and the bullet is inactive, the boss starts PlaySpell_1, and its
        // animation calls AnimIntro1Fire to relaunch the bullet.
        if(photoing)
        {
            if(_aIKosakuKawajiriPhoto.CurrentHP <= 0)
            {
                photoing = false;
                transform.position = photoV2[0];
                currentState = 2;
                PlayIdle();
            }
            else if(aIKosakuKawajiriBullet.gameObject.activeSelf == false && intro1Firing == false)
            {
                intro1Firing = true;
                PlaySpell_1();
            }
        }
        
        // Dashes until DashTowardsPlayer reports arrival, then clears the action so the swing
        // plays only once.
        if(currentAction == Action.attack)
        {
            if(actionStep == 0)
            {
                if(DashTowardsPlayer(-2, 1f))
                {
                    currentAction = Action.none;    
                    PlayAttack();
                }
            }
        }
        else if(currentAction == Action.moveAttack)
        {
            // The move attack is a two-leg jump. Step 0 reaches the first point, then a new point
            // offset -2 on y from the boss is set as step 1, and landing there fires the move
            // attack.
            if(actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -3f, Target.self, -2f, 1, Action.moveAttack);
                }
            }
            else if(actionStep == 1)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;    
                    PlayMoveAttack();
                }
            }
        }
        else if(currentAction == Action.jumpAttack)
        {
            if(actionStep == 0)
            {
                if(DashTowardsPlayer(-2, 1f))
                {
                    currentAction = Action.none;    
                    PlayJumpAttack();
                }
            }
        }
        else if(currentAction == Action.jumpJump)
        {
            // Rises to a point 6 above, starts the jump-jump volley, then drops by 6 as step 1 and
            // lands.
            if(actionStep == 0)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    PlayJumpJump();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -3f, Target.self, -6f, 1, Action.jumpJump);
                }
            }
            else if(actionStep == 1)
            {
                if(JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = Action.none;    
                    PlayGround();
                }
            }
        }
        else if(currentAction == Action.intro1)
        {
            // On arrival the boss is moved to photoV2[1] and the photo is spawned at photoV2[2].
            // photoing is set only after the instance exists, so the check at the top of
            // UpdateAction never runs before the photo is assigned.
            if(actionStep == 0)
            {
                if(StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = Action.none;
                    transform.position = photoV2[1];
                    _aIKosakuKawajiriPhoto = Instantiate<AIKosakuKawajiriPhoto>(aIKosakuKawajiriPhoto, photoV2[2], Quaternion.identity);
                    photoing = true;
                }
            }
        }
    }

    /// <summary>
    /// Clearing the ignore list lets the next swing hit targets that the previous swing already
    /// hit.
    /// </summary>
    void AnimAttackClear()
    {
        damagerAttack.ClearIgnoreList();
    }
    /// <summary>
    /// Within 12 units on x it fires gunnerMoveAttack[1], otherwise gunnerMoveAttack[0].
    /// </summary>
    void AnimMoveAttackFire()
    {
        if(DistanceAbsX(AlertTarget.transform.position) < 12f)
        {
            gunnerMoveAttack[1].Fire(isFacingRight);
        }
        else
        {
            gunnerMoveAttack[0].Fire(isFacingRight);
        }
    }
    /// <summary>
    /// The follow-up plays only if the catch damager recorded a unit.
    /// </summary>
    void AnimJumpAttackCheck()
    {
        if(jumpAttackCatch.GetLastUnit() != null)
        {
            PlayJumpAttack_1();
        }
    }
    /// <summary>
    /// Goes through OnBomb, so the blast uses the same pooled effect and bombDmg as event-driven
    /// blasts.
    /// </summary>
    void AnimJumpAttackBomb()
    {
        OnBomb(jumpAttackCatch.GetLastUnit().transform.position);
    }

    /// <summary>
    /// For example, with jumpJumpBomb 1, a call with i 1 fires gunnerJumpJump and calls with 0 or 2
    /// fire gunnerJumpJump1.
    /// </summary>
    void AnimJumpJumpFire(int i)
    {
        if(i == jumpJumpBomb)
        {
            gunnerJumpJump.Fire(isFacingRight, AlertTarget.transform);
        }
        else
        {
            gunnerJumpJump1.Fire(isFacingRight, AlertTarget.transform);
        }
    }
    /// <summary>
    /// Spell stages by index: 0, 1 and 3 play voice and dialogue. 2 moves the boss to photoV2[1],
    /// calls PlayerBeTheWorld(5f), triggers spellAnim and starts the star barrage. 4 resets the
    /// positions and facing of both fighters and restores both to the boss's MaximumHP.
    /// </summary>
    void AnimSpell(int i)
    {
        if(i == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(207);
        }
        else if(i == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(208);
        }
        else if(i == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell[2]);
            transform.position = photoV2[1];
            PlayerBeTheWorld(5f);
            spellAnim.SetTrigger("Spell");
            StartCoroutine(FlickerStar());
        }
        else if(i == 3)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(209);
        }
        else if(i == 4)
        {
            transform.position = spellP[1];
            UpdataHP(MaximumHP);
            LookAtVector2(spellP[0]);
            AlertTarget.transform.position = spellP[0];
            AlertTarget.GetComponent<PlayerControl>().UpdataHP(MaximumHP);
            AlertTarget.GetComponent<PlayerControl>().SetFacingRight(true);
        }
    }

    /// <summary>
    /// Fires the four star gunners in turn at random whole-degree angles (0–359), 0.05 s apart. The
    /// deadline is checked only after a full round of four, so the last round may end up to about
    /// 0.2 s past 3 s.
    /// </summary>
    IEnumerator FlickerStar()
    {
        float flickerStop = Time.time + 3;
        while (Time.time < flickerStop)
        {
            gunnerStars[0].shootAngle = Random.Range(0, 360);
            gunnerStars[0].Fire(true);
            yield return wfsStar;
            gunnerStars[1].shootAngle = Random.Range(0, 360);
            gunnerStars[1].Fire(true);
            yield return wfsStar;
            gunnerStars[2].shootAngle = Random.Range(0, 360);
            gunnerStars[2].Fire(true);
            yield return wfsStar;
            gunnerStars[3].shootAngle = Random.Range(0, 360);
            gunnerStars[3].Fire(true);
            yield return wfsStar;
        }
    }

    /// <summary>
    /// The flag is cleared before the HP check, so UpdateAction can retry even when no bullet is
    /// launched. A bullet is relaunched from photoV2[0] only while the photo still has HP.
    /// </summary>
    void AnimIntro1Fire()
    {
        intro1Firing = false;
        if(_aIKosakuKawajiriPhoto.CurrentHP > 0)
        {
            aIKosakuKawajiriBullet.transform.position = photoV2[0];
            aIKosakuKawajiriBullet.gameObject.SetActive(true);
            aIKosakuKawajiriBullet.Rebirth();
        }
    }
    public override void BossIntroEnter()
    {
        // charID 0 gets its own voice line, dialogue and PlayIntro1.
        if(charID == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(202);
            PlayIntro1();
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(200);
            PlayIntro();
        }
    }
    /// <summary>
    /// Keeps x but snaps y back to initPosition.y. onVictory is invoked only if something has
    /// subscribed.
    /// </summary>
    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(210);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        LevelManager.onVictory?.Invoke();
    }
}
