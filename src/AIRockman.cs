/*
 * Runs a boss fight on top of AI. AutoDecision picks a phase (currentState) and a cycling
 * actionSelect, then starts a multi-step movement. UpdateAction is called repeatedly and advances
 * that movement through numbered actionStep branches until it sets currentAction back to none,
 * which makes the boss ready to decide again. Phases 0 and 1 advance on health loss, and phase 2
 * casts a spell that moves to phase 3. In phase 3, health thresholds unlock weapon flags that
 * change attacks, colors and icons through SetWeapon, and the animation-caller methods fire the
 * gunners and spell effects.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class AIRockman : AI
{
    /// <summary>
    /// Horizontal split of the arena: when pol is off, a boss right of x = 12.5 moves 8 units left,
    /// otherwise 8 units right.
    /// </summary>
    readonly float midPX = 12.5f;

    /// <summary>
    /// Color pairs for part1 and part2, one pair per weapon, applied by SetWeapon.
    /// </summary>
    readonly Color32 colorJot1 = new Color32(160, 112, 255, 255);
    readonly Color32 colorJot2 = new Color32(96, 16, 160, 255);

    readonly Color32 colorKak1 = new Color32(255, 255, 255, 255);
    readonly Color32 colorKak2 = new Color32(112, 224, 144, 255);

    readonly Color32 colorPol1 = new Color32(255, 255, 255, 255);
    readonly Color32 colorPol2 = new Color32(188, 188, 188, 255);

    readonly Color32 colorAvd1 = new Color32(255, 255, 255, 255);
    readonly Color32 colorAvd2 = new Color32(255, 120, 48, 255);
    
    /// <summary>
    /// FlickerSprite alternates the C and B pairs and ends on the A pair.
    /// </summary>
    readonly Color32 colorRockA1 = new Color32(96, 208, 224, 255);      
    readonly Color32 colorRockA2 = new Color32(64, 96, 248, 255);

    readonly Color32 colorRockB1 = new Color32(64, 96, 248, 255);
    readonly Color32 colorRockB2 = new Color32(0, 0, 0, 255);
    
    readonly Color32 colorRockC1 = new Color32(0, 0, 0, 255);
    readonly Color32 colorRockC2 = new Color32(96, 208, 224, 255);
    
    /// <summary>
    /// Cached waits reused by every yield: 1 s keeps a weapon icon visible, and 0.05 s is half of
    /// one flicker cycle.
    /// </summary>
    readonly WaitForSeconds wfs = new WaitForSeconds(1f);
    readonly WaitForSeconds waitForDelayFill = new WaitForSeconds(0.05f);

    /// <summary>
    /// Indices used here are 0 on death, 1 on weapon change and 2 on dash attack; AnimSpellSE plays
    /// whatever index it is given.
    /// </summary>
    [Header("AIRockman"), SerializeField] AudioClip[] bossSE;
    [SerializeField] SpriteRenderer part1;
    [SerializeField] SpriteRenderer part2;
    [SerializeField] SpriteRenderer item;
    /// <summary>
    /// Index 0 is the icon HideIcon restores; indices 1 to 4 match the SetWeapon values.
    /// </summary>
    [SerializeField] Sprite[] items;

    [SerializeField] GunnerVelocityDmg gunnerBullet;
    [SerializeField] GunnerVelocityDmg gunnerBullet1;
    [SerializeField] GunnerVelocityDmg gunnerKak;

    [SerializeField] SimpleObjectPooler fireCandlePooler;
    /// <summary>
    /// Set in Upgrade and handed to each fire candle taken from the pool.
    /// </summary>
    int fireCandleDmg;
    [SerializeField] Damager moveDamager;
    [SerializeField] Damager jumpJumpDamager;

    /// <summary>
    /// Recomputed every decision; compared against 4 in the attack choice and 8 in the jot dash.
    /// </summary>
    float disX; //check 2 target

    /// <summary>
    /// Last weapon applied; it starts at 0, so the first SetWeapon call with 1 to 4 always takes
    /// effect.
    /// </summary>
    int jojoType;
    /// <summary>
    /// kak is turned on by the spell, while avd, pol and jot are turned on by health in phase 3;
    /// none are cleared here.
    /// </summary>
    bool kak, avd, pol, jot;

    /// <summary>
    /// Subscribing only while enabled means a disabled boss is not sent the lose event.
    /// </summary>
    private void OnEnable() => LevelManager.onLose += Victory;

    private void OnDisable() => LevelManager.onLose -= Victory;

    protected override void Upgrade()
    {
        // Every damage value scales from thirdArcAtk, e.g. 10 gives bullets 4, gunnerBullet1 20,
        // kak 5, candle 15, move 15, jump-jump 5.
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(34));
        Iam3rdUnit();
        ThirdUpgradeBasic(1);

        gunnerBullet.Init(Mathf.RoundToInt(thirdArcAtk * 0.4f));
        gunnerBullet1.Init(Mathf.RoundToInt(thirdArcAtk * 2));

        gunnerKak.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        fireCandleDmg = Mathf.RoundToInt(thirdArcAtk * 1.5f);

        moveDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        jumpJumpDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
    }

    public override void AutoDecision()
    {
        // Stays false until BossIntroEnter, so no decision runs before the intro.
        if (!DecAction) return;

        // The else-if chain moves at most one phase per call: a drop from 80% to 40% goes 0 to 1,
        // then 1 to 2 on the next call. Phase 2 reaches 3 only through the spell.
        if (currentState == 0 && HpLessThan(0.75f))
        {
            currentState = 1;
        }        
        else if (currentState == 1 && HpLessThan(0.5f))
        {
            currentState = 2;
        }
        else if (currentState == 3)
        {
            // These are separate ifs, so a large hit in phase 3 can unlock several weapons in one
            // call.
            if (!avd && HpLessThan(0.8f))
            {
                avd = true;
            }
            if (!pol && HpLessThan(0.6f))
            {
                pol = true;
            }
            if (!jot && HpLessThan(0.4f))
            {
                jot = true;
            }
        }
        

        #region ACTION SELECT
        // Phase 0 alternates between attack and move.
        if (currentState == 0)
        {
            //attack < > move
            actionSelect = actionSelect == 0 ? 1 : 0;
        }
        else if (currentState == 1)
        {
            // Phase 1 cycles 0, 4, 2, 0; any other value, such as 1 left from phase 0, falls back
            // to 0.
            if (actionSelect == 0)
            {
                actionSelect = 4;
            }
            else
            {
                actionSelect = actionSelect == 4 ? 2 : 0;
            }
        }
        else if (currentState == 2)
        {
            // Phase 2 always picks the spell, which itself changes the phase.
            actionSelect = 5;
        }
        else if(currentState == 3)
        {
            //attack - jump - move - dash
            if (actionSelect == 0)
            {
                // Phase 3 cycles 0, 3, 1, 2, 0. The spell leaves actionSelect at 3, so the first
                // phase-3 decision is a move.
                actionSelect = 3;
            }
            else if (actionSelect == 3)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 1)
            {
                actionSelect = 2;
            }
            else
            {
                actionSelect = 0;
            }
        }
        #endregion ACTION SELECT

        #region ACTION PERFORM
        // Horizontal distance only; AlertTarget must be set before any decision.
        disX = DistanceAbsX(AlertTarget.transform.position);

        if (actionSelect == 0)//ATTACK ACTIONPOINT
        {
            // Against a high target the boss jumps up by (1, 3) and enters attack step 0. The
            // next-to-last argument matches the actionStep that UpdateAction then handles.
            if (AlertTarget.transform.position.y > 5)
            {
                PlayJump(); ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 1, Target.self, 3, 0, Action.attack);
                
            }
            else
            {
                if (kak)
                {
                    SetWeapon(1);
                }

                // Close targets get a backward hop (steps 2 and 3) that ends in PlayAttack;
                // farther targets are shot at once while facing them.
                if (disX < 4)
                {
                    PlayJump(); ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2, Target.self, 2, 2, Action.attack);
                }
                else
                {
                    LookAtTarget(AlertTarget); PlayAttack();
                }
            }
        }
        else if (actionSelect == 1)//MOVE-ATTACK
        {
            PlayMove();

            // With pol, the boss walks 4 toward the target, then runs the jump-and-run chain in
            // move steps 1 to 4.
            if (pol)
            {
                SetWeapon(3);
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 4, Target.self, 0, 1, Action.move);
            }
            else
            {
                if (transform.position.x > midPX)
                    ActionMoveTowardsTargetOffsetBoss(Target.left, Action.none, Target.self, 8, Target.self, 0, 0, Action.move);
                else ActionMoveTowardsTargetOffsetBoss(Target.right, Action.none, Target.self, 8, Target.self, 0, 0, Action.move);
            }
        }
        else if (actionSelect == 2)//DASH
        {
            // With jot, a target more than 8 away is approached on foot first. Dash step 1 then
            // dashes onto it, and step 0 ends in PlayJumpJump.
            if (jot)
            {
                SetWeapon(4);

                if (disX > 8)
                {
                    PlayMove();
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -8, Target.self, 0, 1, Action.dash);
                }
                else
                {
                    PlayDash();
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 1, Target.self, 0, 0, Action.dash);
                    Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
                }
            }
            else
            {
                PlayDash();
                // Without jot, a plain 8-unit dash uses the NL variant, which returns to idle at
                // dash step 0.
                ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 8, Target.self, 0, 0, Action.dash);
                Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
            }
        }
        else if (actionSelect == 3)//JUMP
        {
            PlayJump();ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 2, Target.self, 4, 0, Action.jump);
            
        }
        else if (actionSelect == 4)//DASH ATTACK
        {
            // The flicker lasts 1 s and ends on the A colors.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            StartCoroutine(FlickerSprite(1));
            
            PlayMove();
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 4, Target.self, 0, 0, Action.moveAttack);
        }
        else if (actionSelect == 5)//SPELL
        {
            // Switching to phase 3 here is the only way out of phase 2. Setting actionSelect to 3
            // aims the next cycle at move.
            currentState = 3;
            actionSelect = 3;

            kak = true;
            LookAtVector2(new Vector2(28, 0));
            PlaySpell();
        }
        #endregion ACTION PERFORM
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.intro)
        {
            // Once the intro walk reaches its point, the boss records its start position; Victory
            // later snaps y back to initPosition.y.
            if (actionStep == 0 && StraightTowardsV2(actionPoint, 3, 0))
            {
                SetInitPosition();
                currentAction = Action.none;
            }
        }
        else if (currentAction == Action.attack)
        {
            #region ATTACK
            // Step 0 rises and shoots, then step 1 drops by 3, mirroring the +3 rise so the boss
            // lands where it began.
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    if(kak)
                        SetWeapon(1);

                    PlayJumpAttack();
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 1, Target.self, -3, 1, Action.attack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
            else if (actionStep == 2)
            {
                // The close-range hop goes (-2, 2) then (-2, -2), so it ends 4 units back on the
                // same height before firing.
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2, Target.self, -2, 3, Action.attack);
                }   
            }
            else if (actionStep == 3)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayAttack();
                }
            }
            #endregion ATTACK
        }//attack
        else if (currentAction == Action.move)
        {
            #region MOVE
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
            else if (actionStep == 1)
            {
                // Move steps 1 to 4 chain a walk, a jump of (1, 3), an 8-unit run, then a (2, -3)
                // drop to land, each waiting for the previous point.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    PlayJump(); 
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 1, Target.self, 3, 2, Action.move);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    PlayMove_1(); ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 8, Target.self, 0, 3, Action.move);
                }
            }
            else if (actionStep == 3)
            {
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    PlayJump(); ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, -3, 4, Action.move);
                }
            }
            else if (actionStep == 4)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
            #endregion MOVE
        }//move
        else if (currentAction == Action.dash)
        {
            #region DASH
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    // Both branches free the next decision; with jot the boss also turns to the
                    // target for the jump-jump animation.
                    if (jot)
                    {
                        currentAction = Action.none;
                        LookAtTarget(AlertTarget);
                        PlayJumpJump();
                    }
                    else
                    {
                        currentAction = Action.none;
                        PlayIdle();
                    }
                }
            }
            else if(actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    PlayDash();
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 1, Target.self, 0, 0, Action.dash);
                    Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
                }
            }
            #endregion DASH
        }//dash
        else if (currentAction == Action.jump)
        {
            #region JUMP
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    // With avd, each jump peak spawns a fire candle aimed at the target before the
                    // 4-unit drop.
                    if (avd)
                    {
                        SetWeapon(2);

                        GameObject pooledGameObject = fireCandlePooler.GetPooledGameObject();
                        // Position and Init are set before SetActive so the candle appears at the
                        // boss with its target and damage ready.
                        pooledGameObject.transform.position = transform.position;
                        pooledGameObject.GetComponent<BulletLinearTowards>().Init(2, AlertTarget.transform, fireCandleDmg);
                        pooledGameObject.SetActive(true);
                    }

                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2, Target.self, -4, 1, Action.jump);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
            #endregion JUMP
        }//jump
        else if (currentAction == Action.moveAttack)
        {
            #region MOVESHOT
            if (actionStep == 0)
            {
                // Dash attack walks 4, dashes 6 more, then turns to the target and fires while
                // moving.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    PlayDash(); ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 6, Target.self, 0, 1, Action.moveAttack);
                    Singleton<CommonEffectGunner>.Instance.Dash(transform.position, isFacingRight);
                }
            }
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    currentAction = Action.none;
                    LookAtTarget(AlertTarget);
                    PlayMoveAttack();
                }
            }
            #endregion MOVESHOT
        }//moveshoot
    }

    protected override void GetDamageAnim()
    {
        // The damage animation is only played while charState is oraora.
        if (charState == CharState.oraora) PlayDamageRandom();
    }

    #region CANNON CHANGE

    private void SetWeapon(int i)
    {
        // Repeating the current weapon returns early, so no sound, color change or icon is
        // replayed.
        if (jojoType == i) return;

        jojoType = i;

        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        if (i == 1)
        {
            part1.color = colorKak1;
            part2.color = colorKak2;
        }
        else if (i == 2)
        {
            part1.color = colorAvd1;
            part2.color = colorAvd2;
        }
        else if (i == 3)
        {
            part1.color = colorPol1;
            part2.color = colorPol2;
        }
        else if (i == 4)
        {
            part1.color = colorJot1;
            part2.color = colorJot2;
        }

        // The icon shows for 1 s before HideIcon swaps back to items[0].
        item.sprite = items[i];

        StartCoroutine(HideIcon());
    }

    IEnumerator HideIcon()
    {
        yield return wfs;

        item.sprite = items[0];
    }
    #endregion CANNON CHANGE

    #region SPECIAL EFFECT
    IEnumerator FlickerSprite(float flickerDuration)
    {
        // Each loop takes about 0.1 s, so a 1 s flicker runs roughly ten C/B cycles.
        float flickerStop = Time.time + flickerDuration;
        while (Time.time < flickerStop)
        {
            part1.color = colorRockC1;
            part2.color = colorRockC2;
            yield return waitForDelayFill;
            part1.color = colorRockB1;
            part2.color = colorRockB2;
            yield return waitForDelayFill;
        }
        part1.color = colorRockA1;
        part2.color = colorRockA2;
    }
    #endregion SPECIAL EFFECT

    #region ANIMATION CALLER
    void AnimAttackFire()
    {
        // Phase 3 fires the kak gunner; earlier phases use the basic bullet.
        if (currentState > 2) gunnerKak.Fire(isFacingRight);
        else gunnerBullet.Fire(isFacingRight);
    }

    void AnimMoveAttackFire()
    {
        gunnerBullet1.Fire(isFacingRight);
    }

    void AnimSpellSE(int i)
    {
        // Index 3 dims the world color to 0.2 and calls PlayerBeTheWorld with 5. Index 4 heals to
        // full, and index 5 restores color 1.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[i]);
        if (i == 3)
        {
            Singleton<TheWorldColorS>.Instance.SetColor(0.2f);
            PlayerBeTheWorld(5f);
        }
        else if (i == 4)
        {
            HealMax();
        }
        else if (i == 5)
        {
            Singleton<TheWorldColorS>.Instance.SetColor(1); 
        }
    }
    private void AnimJumpJumpClear()
    {
        // Clearing lets the jump-jump damager hit a target again that it has already hit.
        jumpJumpDamager.ClearIgnoreList();
    }

    #endregion ANIMATION CALLER
    #region BOSS BASIC METHODS
    public override void BossIntroEnter()
    {
        PlayIntro();        
        // The intro drops 12 units at step 0, and DecAction then lets decisions begin once the
        // intro ends.
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0, Target.self, -12, 0, Action.intro);
        
        DecAction = true;
    }

    private void Victory()
    {
        currentAction = Action.none; 
        PlayVictory();
        // x is kept and y is reset, so a boss caught mid-jump stands at its starting height.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }

    public override void Deathrattle()
    {
        // The null-conditional call skips the event when nothing is subscribed.
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
    }    

    #region ANIMATION CALLER
    void AnimDeathFire() => gunnerDeath.Fire(true);

    void AnimDeathFire1() => gunnerDeath1.Fire(true);

    [SerializeField] GunnerVelocity gunnerDeath;
    [SerializeField] GunnerVelocity gunnerDeath1;
    #endregion ANIMATION CALLER
    #endregion BOSS BASIC METHODS
}
