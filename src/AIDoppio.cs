/*
 * A boss with two phases that switches to the second phase once HP drops below half. AutoDecision
 * picks the next action from the previous one. It then acts on the spot or queues a move whose
 * action and step UpdateAction picks up later. Animation events fire shots, move the boss, hide
 * and show it, and raise the spell mask. While the mask is up, Damageable swallows a hit, drops
 * the mask, teleports the boss next to the target and plays a counter animation instead of taking
 * damage. Upgrade must set damage before any attack lands.
 */
using System.Collections;
using UnityEngine;

public class AIDoppio : AI
{
    [Header("AIDoppio")]
    [SerializeField]
    private AudioClip[] bossSE; //0腳步 1死 2開場

    [SerializeField]
    private Damager attackDamager;//17吸血鬼重度 =dmg*2
    [SerializeField]
    private GunnerVelocityDmg gunnerAttack;//17吸血鬼重度 =dmg*1 00不是穿透

    [SerializeField]
    private DamagerTriggerKnockback moveAttackDamager;//18魔女的釘子上 = dmg*2 20吸血鬼重度 = dmg*2
    [SerializeField]
    private GameObject jumpAttackEffect;
    [SerializeField]
    private DamagerTriggerKnockback jumpJumpDamager;//18魔女的釘子下 == dmg*2

    [SerializeField]
    private GameObject spellMask;//ghostMask
    [SerializeField]
    private Damager spellDamager;//12吸血鬼輕度 = dut*0.5


    protected override void Upgrade()
    {
        // Every damage value below is scaled from thirdArcAtk. With thirdArcAtk 10, the melee hit
        // and both knockback hits deal 20, a shot deals 10 and the spell deals 5. RoundToInt
        // rounds .5 to even, so 2.5 becomes 2.
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(50));

        ThirdUpgradeBasic(1);
        SetMoveSpeed(8);

        attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
        gunnerAttack.Init(Mathf.RoundToInt(thirdArcAtk));

        moveAttackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2));

        jumpJumpDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2));

        // This is the cooldown that SpellCD waits on between spells.
        wfsSpellCD = new WaitForSeconds(15);
        spellDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;

        // This runs once, because currentState stays 1 afterwards. The -2 marker makes this same
        // call pick the jump attack right away.
        if (currentState == 0 && HpLessThan(0.5f))
        {
            currentState = 1;
            actionSelect = -2;
        }

        if (actionSelect == -2)
        {
            actionSelect = 2;
        }
        else if (spellEnable && !getDamageTrigger)
        {
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        else if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 5;
        }
        else if (actionSelect == 5)
        {
            // Phase 0 cycles 0, 1, 5, 0. Phase 1 adds the jump-jump, giving 0, 1, 5, 3, 0.
            if (currentState == 0)
            {
                actionSelect = 0;
            }
            else
            {
                actionSelect = 3;
            }
        }
        else
        {
            actionSelect = 0;
        }

        if (actionSelect == 0)
        {
            // When the target is more than 2 units away horizontally, the boss walks up first and
            // attacks on arrival. Otherwise it attacks where it stands.
            if (DistanceAbsX(AlertTarget.transform.position) > 2)
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(
                Target.alertTarget, Action.none,
                Target.alertTarget, 0,
                Target.self, 0, 0,
                Action.attack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
        }
        else if (actionSelect == 1)
        {
            if (DistanceAbsX(AlertTarget.transform.position) > 5)
            {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(
                Target.alertTarget, Action.none,
                Target.alertTarget, 0,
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
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            PlayJumpAttack();
        }
        else if (actionSelect == 3)
        {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        else if (actionSelect == 4)
        {
            PlaySpell();
        }
        else if (actionSelect == 5)
        {
            // This is a pair of hops. Step 0 is queued here, and on landing UpdateAction queues
            // step 1 with the second offset negated from 2 to -2, then idles after the second
            // landing.
            PlayJump();
            ActionMoveTowardsTargetOffsetBoss(
            Target.alertTarget, Action.none,
            Target.self, 2,
            Target.self, 2, 0,
            Action.jump);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(0, 1))
                {
                    currentAction = Action.none;
                    PlayAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-1, 1))
                {
                    currentAction = Action.none;
                    PlayMoveAttack();
                }
            }
            else if (actionStep == 1)
            {
                // Step 1 is queued by the AnimMoveAttackMove event, not by AutoDecision.
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    currentAction = Action.none;
                    PlayMoveAttack_1();
                }
            }
        }
        else if (currentAction == Action.jump)
        {
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1))
                {
                    ActionMoveTowardsTargetOffsetBoss(
                        Target.none, Action.none,
                        Target.self, 2,
                        Target.self, -2, 1,
                        Action.jump);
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
        }
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // A boss with no HP left ignores further hits.
        if (CurrentHP <= 0) return false;

        // Only a hit that lands while the mask is up and the boss can act triggers the counter.
        // The return value of false keeps that hit from counting as damage.
        if (DecAction && getDamageTrigger)
        {
            currentAction = Action.none;
            SetMask(false);

            // outP.x decides which side the boss lands on. With the target at x 15, the boss
            // appears at 14, and with the target at 10 it appears at 11. Both use the ground
            // height initPosition.y.
            if (AlertTarget.transform.position.x > outP.x)
            {
                transform.position = new Vector2(
                AlertTarget.transform.position.x - 1, initPosition.y);
            }
            else
            {
                transform.position = new Vector2(
                AlertTarget.transform.position.x + 1, initPosition.y);
            }

            LookAtTarget(AlertTarget);

            PlaySpell_1();
            return false;
        }

        return true;
    }
    private void SetMask(bool on)
    {
        // getDamageTrigger also stops AutoDecision from choosing the spell again while the mask is
        // active.
        getDamageTrigger = on;
        spellMask.SetActive(on);
    }

    //=================Animation================

    #region Anim
    private void AnimAttackSE()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[3], transform.position);
    }

    private void AnimAttackFireExit()
    {
        // The follow-up attack runs only when the target has moved more than 4 units away
        // horizontally. Otherwise the attack simply ends.
        if (DistanceAbsX(AlertTarget.transform.position) > 4)
        {
            LookAtTarget(AlertTarget);
            PlayAttack_1();
        }
    }

    private void AnimAttackFire()
    {
        gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
    }


    private void AnimMoveAttackMove()
    {
        ActionMoveTowardsTargetOffsetBoss(
            Target.none, Action.none,
            Target.self, 5,
            Target.self, 0, 1,
            Action.moveAttack);
    }

    //JumpAttack===
    private void AnimJumpAttack()
    {
        StartCoroutine(JumpAttackDur());
    }
    protected IEnumerator JumpAttackDur()
    {
        SetJumpAttack(true);
        yield return new WaitForSeconds(10);
        SetJumpAttack(false);
    }
    private void SetJumpAttack(bool on)
    {
        // While the effect is on, the boss's own collider is off. After the 10-second coroutine
        // both flip back.
        if (on) jumpAttackEffect.SetActive(true);
        else jumpAttackEffect.SetActive(false);
        boxCollider2D.enabled = !on;
    }
    //JumpJump===
    readonly Vector2 outP = new Vector2(12.5f, 20);

    private void AnimJumpJumpOut()
    {
        transform.position = outP;
    }

    private void AnimJumpJumpIn()
    {
        if (AlertTarget.transform.position.x > outP.x)
            transform.position = new Vector2(AlertTarget.transform.position.x - 1, initPosition.y);
        else
            transform.position = new Vector2(AlertTarget.transform.position.x + 1, initPosition.y);

        LookAtTarget(AlertTarget);
    }

    //SpellMask===
    private void AnimSpellMask()
    {
        SetMask(true);
    }

    private void AnimSpellClear()
    {
        // This empties spellDamager's ignore list, so a target already hit can be hit again by the
        // next spell tick.
        spellDamager.ClearIgnoreList();
    }
    #endregion

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(55);
        PlayIntro();
    }

    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();

        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(57);

        // The boss is dropped to ground height, then turns toward a point 10 units right of its
        // start before running away.
        transform.position = new Vector2(transform.position.x, initPosition.y);

        deathP = new Vector2(initPosition.x + 10, initPosition.y);
        LookAtVector2(deathP);

        StartCoroutine(RunAway(2));
    }
}
