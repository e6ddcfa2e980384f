/*
 * Runs a boss that loops through four attacks and, once below half health, adds a spell phase
 * whose spell is forced until it is cast once. AutoDecision picks the next attack and starts its
 * animation or a multi-leg move, UpdateAction advances those moves each call, and the Anim methods
 * teleport the boss and spawn gunners. Spawned gunners report back through the static
 * AIRisottoNeroGunner.onFire event, which aims and fires the shared gunnerMoveAttack. The buff
 * carried by the player reports through AIRisottoNeroBuff.onSpell1, which places spell1Damager.
 * gunnerCount is shared by the spawn methods and is reset to 0 before each volley.
 */
using System;
using UnityEngine;

public class AIRisottoNero : AI
{
    [Header("AIRisottoNero")]
    [SerializeField] private AudioClip[] bossSE;

    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    [SerializeField] private GunnerVelocityDmg gunnerMoveAttack;
    /// <summary>
    /// Teleport points for the ground attack; AnimAttackIn picks the one on the opposite side of
    /// outP.x from the player.
    /// </summary>
    private readonly Vector2[] attackV2=new Vector2[2]{new Vector2(3,4),new Vector2(22,4)};
    private Vector2 risottoNeroV2;
    /// <summary>
    /// Spawn offsets from the boss for successive move-attack gunners, one per gunnerCount value
    /// from 0 to 5.
    /// </summary>
    private readonly Vector2[] moveAttackV2=new Vector2[6]{new Vector2(0.75f,0.5f),new Vector2(-0.5f,0.25f),new Vector2(-1f,-0.5f),new Vector2(0,-1),new Vector2(1f,-0.75f),new Vector2(0.5f,-0.25f)};
    [SerializeField] private SimpleObjectPooler poolerMoveAttack;
    private GameObject gunnerGo;
    /// <summary>
    /// Index into moveAttackV2 or jumpAttackV2 for the next spawned gunner; AutoDecision and the
    /// phase 1 jumpAttack landing reset it to 0.
    /// </summary>
    private int gunnerCount;
    private Vector2 alertTargetV2;
    /// <summary>
    /// Set in AnimJumpAttackIn: true when the player was right of outP.x, so the boss appears five
    /// units to the player's left.
    /// </summary>
    private bool moveToRight;
    /// <summary>
    /// Offsets from a point under the player at height 1, used for successive gunners in
    /// AnimJumpAttackGround.
    /// </summary>
    private Vector2[] jumpAttackV2=new Vector2[6]{new Vector2(0,0),new Vector2(1,0.5f),new Vector2(-0.5f,-0.25f),new Vector2(1.5f,0.5f),new Vector2(-2,0),new Vector2(2,0)};
    [SerializeField] private DamagerTriggerCatch jumpJumpCatch;
    [SerializeField] private DamagerTriggerKnockback jumpJumpDamager;

    private readonly Vector2[] AerosmithV2=new Vector2[2]{new Vector2(-2,11),new Vector2(27,9)};
    /// <summary>
    /// Off-screen parking spot for AnimMoveOut; its x of 12.5 also serves as the midline that
    /// decides which side the boss teleports to.
    /// </summary>
    private Vector2 outP=new Vector2(12.5f,30);
    /// <summary>
    /// Set in AnimSpell and not cleared in this class, so AutoDecision forces the spell only until
    /// it has been cast once.
    /// </summary>
    private bool spelled;
    [SerializeField] private Damager spell1Damager;
    private GameObject spell1buff;

    [SerializeField] private GunnerVelocity gunnerAerosmith;

    /// <summary>
    /// The matching removals in OnDisable stop the static delegates from calling into a disabled or
    /// destroyed boss.
    /// </summary>
    private void OnEnable()
    {
        LevelManager.onLose+=Victory;
        AIRisottoNeroGunner.onFire+=OnFire;
        AIRisottoNeroBuff.onSpell1+=OnSpell1;
    }

    private void OnDisable()
    {
        LevelManager.onLose-=Victory;
        AIRisottoNeroGunner.onFire-=OnFire;
        AIRisottoNeroBuff.onSpell1-=OnSpell1;
    }

    /// <summary>
    /// Scales the damage values from thirdArcAtk: 1x for gunnerAttack, 0.4x for move-attack shots,
    /// 3x for the grab knockback and for the spell. With thirdArcAtk 37, RoundToInt gives 37, 15
    /// (from 14.8), 111 and 111.
    /// </summary>
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(29));
        GetCharID();
        Iam3rdUnit();
        ThirdUpgradeBasic();
        SetMoveSpeed(8);
        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk));
        gunnerMoveAttack.Init(Mathf.RoundToInt(thirdArcAtk*0.4f));
        jumpJumpCatch.InitCatch(this,0,0.1f);
        jumpJumpDamager.InitKnockback2(this,Mathf.RoundToInt(thirdArcAtk*3));
        spell1Damager.SetDmg(Mathf.RoundToInt(thirdArcAtk*3));
    }

    public override void AutoDecision()
    {
        if(!DecAction){return;}
        // The phase change runs once because it requires currentState 0. It moves gunnerAerosmith
        // to its second point and fires it with false, where the intro used the first point and
        // true.
        if(currentState==0 && HpLessThan(0.5f))
        {
            currentState=1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
            Singleton<DialogueBox>.Instance.StartDialogue(396);
            gunnerAerosmith.transform.position=AerosmithV2[1];
            gunnerAerosmith.Fire(false);
        }
        // Until the spell is cast in phase 1, action 4 is forced. Otherwise actionSelect rotates:
        // starting from 0 the order is 3, 2, 1, 0, 3 and so on. After the spell (4), the else
        // branch resumes at 0.
        if(currentState==1 && !spelled)
        {
            actionSelect=4;
        }else if(actionSelect==0)
        {
            actionSelect=3;
        }else if(actionSelect==3)
        {
            actionSelect=2;
        }else if(actionSelect==2)
        {
            actionSelect=1;
        }else
        {
            actionSelect=0;
        }
        if(actionSelect==0)
        {
            LookAtTarget(AlertTarget);
            PlayAttack();
            return;
        }
        if(actionSelect==1)
        {
            gunnerCount=0;
            // If the player is within 8 units horizontally, the boss hops (offsets -2 and 2 from
            // itself) and fires on landing through the moveAttack action; otherwise it fires the
            // move attack where it stands.
            if(DistanceAbsX(AlertTarget.transform.position)<8)
            {
                PlayJump();
                Singleton<CommonEffectGunner>.Instance.Jump(transform.position);
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget,AI.Action.none,AI.Target.self,-2f,AI.Target.self,2f,0,AI.Action.moveAttack);
                return;
            }
            LookAtTarget(AlertTarget);
            PlayMoveAttack();
            return;
        }
        if(actionSelect==2)
        {
            gunnerCount=0;
            PlayJumpAttack();
            return;
        }
        if(actionSelect==3)
        {
            // Within 3 units the grab starts at once; otherwise the boss walks toward the player
            // with a 5 unit offset and UpdateAction chains into jumpJump.
            if(DistanceAbsX(AlertTarget.transform.position)<3)
            {
                LookAtTarget(AlertTarget);
                PlayJumpJump();
                return;
            }
            PlayMove();
            ActionMoveTowardsTargetOffsetNL(AI.Target.alertTarget,AI.Action.none,AI.Target.self,5f,AI.Target.self,0,0,AI.Action.jumpJump);
            return;
        }
        if(actionSelect==4)
        {
            LookAtTarget(AlertTarget);
            PlaySpell();
            return;
        }
    }

    /// <summary>
    /// Each branch moves toward actionPoint on every call. When the move helper reports arrival,
    /// the branch either queues the next step or clears currentAction and starts the follow-up
    /// animation.
    /// </summary>
    public override void UpdateAction()
    {
        if(currentAction==AI.Action.moveAttack)
        {
            if(actionStep==0)
            {
                if(JumpTowardsV2(actionPoint))
                {
                    // Second leg of the hop uses offsets -2 and -2 from the current point; landing
                    // then plays the move attack.
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none,AI.Action.none,AI.Target.self,-2f,AI.Target.self,-2f,1,AI.Action.moveAttack);
                    return;
                }
            }else if(actionStep==1)
            {
                if(JumpTowardsV2(actionPoint))
                {
                    currentAction=AI.Action.none;
                    Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
                    PlayMoveAttack();
                    return;
                }
            }
        }else if(currentAction==AI.Action.jumpAttack)
        {
            if(actionStep==0)
            {
                if(StraightTowardsV2(actionPoint,1.5f,0f))
                {
                    // After the straight dash, the next target is a point 2 across and 5 down from
                    // the boss.
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none,AI.Action.none,AI.Target.self,2f,AI.Target.self,-5f,1,AI.Action.jumpAttack);
                    return;
                }
            }else if(actionStep==1)
            {
                if(JumpTowardsV2(actionPoint))
                {
                    currentAction=AI.Action.none;
                    Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
                    // Phase 0 ends with a plain landing. Phase 1 resets gunnerCount so the ground
                    // volley starts at jumpAttackV2[0] despite the count added by AnimJumpAttack.
                    if(currentState==0)
                    {
                        PlayGround();
                    }else if(currentState==1)
                    {
                        gunnerCount=0;
                        PlayJumpAttack_1();
                    }
                    return;
                }
            }
        }else if(currentAction==AI.Action.jumpJump)
        {
            if(actionStep==0)
            {
                // Dashes at the player with offsets -2 and 1.5; on arrival the grab animation
                // starts.
                if(DashTowardsPlayer(-2,1.5f))
                {
                    currentAction=AI.Action.none;
                    PlayJumpJump();
                    return;
                }
            }
        }
    }

    protected override void GetDamageAnim()
    {
        if(charState==CharState.oraora){PlayDamageRandom();}
    }

    /// <summary>
    /// Moves the shared gunnerMoveAttack to the reporting gunner and sets its angle and fire flag
    /// by type. Types 0 and 1 come from InitH facing right or left, 2 from InitV(false) and 3 from
    /// InitV(true); any other value fires nothing.
    /// </summary>
    private void OnFire(Vector2 v2,int type)
    {
        gunnerMoveAttack.transform.position=v2;
        switch(type)
        {
            case 0:
                gunnerMoveAttack.shootAngle=0;
                gunnerMoveAttack.Fire(true);
                break;
            case 1:
                gunnerMoveAttack.shootAngle=0;
                gunnerMoveAttack.Fire(false);
                break;
            case 2:
                gunnerMoveAttack.shootAngle=270;
                gunnerMoveAttack.Fire(true);
                break;
            case 3:
                gunnerMoveAttack.shootAngle=90;
                gunnerMoveAttack.Fire(true);
                break;
        }
    }

    /// <summary>
    /// Raised by the buff when its meter fills; activates spell1Damager at the buff's position with
    /// the damage set in Upgrade.
    /// </summary>
    private void OnSpell1(Vector2 v2)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[7],v2);
        spell1Damager.transform.position=v2;
        spell1Damager.gameObject.SetActive(true);
    }

    public void SetSpell1Buff(GameObject _spell1buff)
    {
        spell1buff=_spell1buff;
    }

    private void AnimMoveOut()
    {
        transform.position=outP;
    }

    /// <summary>
    /// Teleports to the side opposite the player. A player at x 18 (right of 12.5) puts the boss at
    /// (3,4); a player at x 5 puts it at (22,4).
    /// </summary>
    private void AnimAttackIn()
    {
        if(AlertTarget.transform.position.x>outP.x)
        {
            transform.position=attackV2[0];
        }else
        {
            transform.position=attackV2[1];
        }
        LookAtTarget(AlertTarget);
    }

    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight);
    }

    /// <summary>
    /// Spawns one horizontal gunner at the boss plus the next offset; the gunner takes the boss's
    /// facing at spawn time.
    /// </summary>
    private void AnimMoveAttackGunner()
    {
        risottoNeroV2=new Vector2(transform.position.x,transform.position.y);
        gunnerGo=poolerMoveAttack.GetPooledGameObject();
        gunnerGo.transform.position=risottoNeroV2+moveAttackV2[gunnerCount];
        gunnerGo.GetComponent<AIRisottoNeroGunner>().InitH(isFacingRight);
        gunnerCount++;
        gunnerGo.SetActive(true);
    }

    /// <summary>
    /// Appears at height 10, five units from the player on the midline side. A player at x 20 puts
    /// the boss at (15,10) with moveToRight true; a player at x 6 puts it at (11,10).
    /// </summary>
    private void AnimJumpAttackIn()
    {
        alertTargetV2=new Vector2(AlertTarget.transform.position.x,10);
        if(alertTargetV2.x>outP.x)
        {
            moveToRight=true;
            transform.position=new Vector2(alertTargetV2.x-5,10);
        }else
            {
            moveToRight=false;
            transform.position=new Vector2(alertTargetV2.x+5,10);
        }
        LookAtTarget(AlertTarget);
    }

    private void AnimJumpAttackInMove()
    {
        Singleton<CommonEffectGunner>.Instance.Dash(transform.position,isFacingRight);
        if(moveToRight)
        {
            ActionMoveTowardsTargetOffsetBoss(AI.Target.none,AI.Action.none,AI.Target.self,10f,AI.Target.self,-1f,0,AI.Action.jumpAttack);
        }else
        {
            ActionMoveTowardsTargetOffsetBoss(AI.Target.none,AI.Action.none,AI.Target.self,10f,AI.Target.self,-1f,0,AI.Action.jumpAttack);
        }
    }

    /// <summary>
    /// Spawns a type 2 gunner at the boss's own position and advances gunnerCount.
    /// </summary>
    private void AnimJumpAttack()
    {
        alertTargetV2=new Vector2(AlertTarget.transform.position.x,10);
        gunnerGo=poolerMoveAttack.GetPooledGameObject();
        gunnerGo.transform.position=transform.position;
        gunnerGo.GetComponent<AIRisottoNeroGunner>().InitV(false);
        gunnerCount++;
        gunnerGo.SetActive(true);
    }

    /// <summary>
    /// Places a type 3 gunner at the player's x and height 1, plus jumpAttackV2[gunnerCount]. With
    /// the player at x 10 and a count of 1, it appears at (11,1.5).
    /// </summary>
    private void AnimJumpAttackGround()
    {
        alertTargetV2=new Vector2(AlertTarget.transform.position.x,1);
        gunnerGo=poolerMoveAttack.GetPooledGameObject();
        gunnerGo.transform.position=alertTargetV2+jumpAttackV2[gunnerCount];
        gunnerGo.GetComponent<AIRisottoNeroGunner>().InitV(true);
        gunnerCount++;
        gunnerGo.SetActive(true);
    }

    /// <summary>
    /// The follow-up grab and a 0.5, 0.2 camera shake happen only when jumpJumpCatch reports a
    /// caught unit.
    /// </summary>
    private void AnimJumpJumpCheck()
    {
        if(jumpJumpCatch.GetLastUnit()!=null)
        {
            PlayJumpJump_1();
            CameraShake(0.5f,0.2f);
            return;
        }
    }

    private void AnimSpell()
    {
        SetDefaultColor(4);
        SetSpriteColorDur(4,-1);
        spelled=true;
    }

    /// <summary>
    /// charID picks the voice clip and dialogue: 0 and 4 share one pair, 9 has its own, and any
    /// other value takes the third. The method then fires gunnerAerosmith from the first point.
    /// </summary>
    public override void BossIntroEnter()
    {
        if(charID==0||charID==4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(390);
        }else if(charID==9)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(392);
        }else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(394);
        }
        PlayIntro();
        gunnerAerosmith.transform.position=AerosmithV2[0];
        gunnerAerosmith.Fire(true);
    }

    /// <summary>
    /// Runs on LevelManager.onLose. It clears the current action and resets y to initPosition.y, so
    /// a loss during a jump does not leave the boss in the air.
    /// </summary>
    private void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        Singleton<DialogueBox>.Instance.StartDialogue(393);
        currentAction=AI.Action.none;
        PlayVictory();
        transform.position=new Vector2(transform.position.x,initPosition.y);
    }

    /// <summary>
    /// Uses the same height reset as Victory and also destroys the buff registered through
    /// SetSpell1Buff.
    /// </summary>
    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[6]);
        Singleton<DialogueBox>.Instance.StartDialogue(398);
        PlayerBeTheWorld(8);
        SetDefaultColor(5);
        SetSpriteColorDur(5,-1);
        transform.position=new Vector2(transform.position.x,initPosition.y);
        LookAtTarget(AlertTarget);
        PlayDeath();
        Destroy(spell1buff);
    }

    private void AnimDeathEvent()
    {
        Singleton<GameEvent>.Instance.PlayAnim(1);
    }

    private void AnimDeathExit()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        Singleton<DialogueBox>.Instance.StartDialogue(395);
    }

    /// <summary>
    /// Ends the fight by raising LevelManager.onVictory if anything is subscribed.
    /// </summary>
    private void AnimDeathExit1()
    {
        LevelManager.onVictory?.Invoke();
    }
}
