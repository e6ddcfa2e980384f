/*
 * Drives a boss whose attacks are carried out by gunner objects it places relative to the alert
 * target. AutoDecision moves to the second state the first time the target is within 70 x-units.
 * It lets the spell take over within 5 units when the cooldown allows, and otherwise rotates
 * summon, move attack and jump attack. The second state adds an extra shot to the summon and jump
 * attacks. Upgrade sets the damage of every gunner and of the spell damager once.
 */
using UnityEngine;

public class AINDoul : AI
{
    [Header("NDoul")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] AudioClip[] bossAction;
    [SerializeField] GunnerSummon gunnerSummon;
    [SerializeField] GunnerVelocityDmg gunnerMoveAttack;
    [SerializeField] GunnerVelocityDmg gunnerJumpAttack;
    int jumpAttackTimes;

    [SerializeField] DamagerTriggerKnockback spellDamager;

    #region 盛來師父
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(13));
        ThirdUpgradeBasic(0.4f);

        SetMoveSpeed(8);

        // With thirdArcAtk 10 the damage is: move attack 5, jump attack 10, spell 25.
        gunnerMoveAttack.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1f));
        spellDamager.InitKnockback0(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));

        wfsSpellCD = new WaitForSeconds(10);
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;

        // This is one-way, so once switched, the second state remains.
        if (currentState == State.first && DistanceAbsX(AlertTarget.transform.position) < 70)
        {
            currentState = State.second;
        }

        // 魔法
        if ((DistanceAbsX(AlertTarget.transform.position) < 5) && (spellEnable))
        {
            // The spell needs both proximity and the 10-second cooldown set in Upgrade.
            StartCoroutine(SpellCD());
            actionSelect = 4;
        }
        // 一般AI //
        else
        {
            // The rotation is 0, 1, 2. After a spell (4) the else resumes at 0.
            if (actionSelect == 0) actionSelect = 1;
            else if (actionSelect == 1) actionSelect = 2;
            else actionSelect = 0;
        }

        if (actionSelect == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);

            PlayAttack();

            // The summon fires from 12 units past the target. In the second state it fires again
            // from 5 units before the target.
            Vector2 pos = new Vector2(AlertTarget.transform.position.x + 12, transform.position.y);
            gunnerSummon.transform.position = pos;
            gunnerSummon.Fire();

            if (currentState == State.second)
            {
                pos = new Vector2(AlertTarget.transform.position.x -5, transform.position.y);
                gunnerSummon.transform.position = pos;
                gunnerSummon.Fire();
            }
        }
        else if (actionSelect == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);

            PlayMoveAttack();

            // Only positions the gunner here. AnimMoveAttackFire fires it later.
            gunnerMoveAttack.transform.position = new Vector2(AlertTarget.transform.position.x + 13, transform.position.y - 2);
        }
        else if (actionSelect == 2)
        {
            // Resets the shot counter that AnimJumpAttack uses to choose sides.
            jumpAttackTimes = 0;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);

            PlayJumpAttack();
        }
        else if (actionSelect == 4)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[3]);

            PlaySpell();
        }
    }

    void AnimMoveAttackFire()
    {
        gunnerMoveAttack.Fire();
    }

    void AnimJumpAttack()
    {
        // Calls 0 and 2 fire from +25. Other calls fire from -25 with Fire(true), and only in the
        // second state. Example with three calls in the second state: +25, -25, +25.
        if (jumpAttackTimes == 0 || jumpAttackTimes == 2)
        {
            gunnerJumpAttack.transform.position = new Vector2(AlertTarget.transform.position.x + 25, transform.position.y);
            gunnerJumpAttack.Fire();
        }
        else if (currentState == State.second)
        {
            gunnerJumpAttack.transform.position = new Vector2(AlertTarget.transform.position.x - 25, transform.position.y);
            gunnerJumpAttack.Fire(true);
        }

        jumpAttackTimes++;
    }

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(120);
        PlayIntro();
    }

    public override void Deathrattle()
    {
        // Victory is invoked before the death sound, the dialogue and the summon cleanup.
        LevelManager.onVictory?.Invoke();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(121);
        gunnerSummon.ListActiveFalse();
    }
    #endregion
}
