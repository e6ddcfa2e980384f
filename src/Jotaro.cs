/*
 * A player character whose attacks come from StandStarP. The grounded special pays MP, finds a
 * target with areaFindTarget, disables that target's control for 3.3 seconds and puts it in
 * AIStateOraOra; the AnimKnockback event later returns it to normal and knocks it back. With the
 * card30 upgrade, the airborne special instead calls GodsStrength and runs SpellTheWorld, which
 * pauses MP regeneration for dur seconds.
 */
using System.Collections;
using UnityEngine;

public class Jotaro : PlayerControl
{
    [Header("Jotaro")]
    [SerializeField]
    private StandStarP standStarP;
    [SerializeField]
    private AreaFindTarget areaFindTarget;
    private GameObject alertTarget;
    [SerializeField]
    private AudioClip theWorld;
    /// <summary>
    /// Base of 5 seconds. SetDurationAmp scales it by a percent, so 80 gives 4 seconds, and each
    /// call scales the current value again.
    /// </summary>
    private float dur = 5f;
    private bool spell9;

    protected override void Upgrade()
    {
        if (TempData.GetAvatarJot() == 1) { SetFloatSkin(1f); standStarP.SetSkin(); }
        if (TempData.GetBasicUpgrade(UpgradeBasicList.card27_1) == 1) { standStarP.MoveAttackFinger(); }
        if (TempData.GetBasicUpgrade(UpgradeBasicList.card28_1) == 1) { evasionEnable = true; passiveEvasion += 0.2f; }
        if (TempData.GetBasicUpgrade(UpgradeBasicList.card29_1) == 1) { standStarP.CriticalStrikeInit(); }
        if (TempData.GetBasicUpgrade(UpgradeBasicList.card30_1) == 1) { spell9 = true; }
        SwitchUpgradeBasic(150f, 3, 100);
        SetInitJumpData(20f, 20f);
    }
    protected override void SetAtkRelational(float _atk)
    {
        standStarP.SetDmg(_atk);
    }

    protected override void SetDurationAmp(int cd)
    {
        dur = dur * cd * 0.01f;
    }

    protected override void CharSkill()
    {
        if (grounded)
        {
            // A false result ends the skill before any sound or animation plays.
            if (!playerMP.CostToAttack(upgradeSpellCost)) { return; }
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
            SetTriggerSpell();
            alertTarget = areaFindTarget.GetTarget();
            if (alertTarget != null)
            {
                alertTarget.GetComponent<AI>().CtrlFalseActionNone(3.3f);
                alertTarget.GetComponent<Unit>().AIStateOraOra();
                CameraShake(3f, 0.2f);
            }
            playerStand.SetTriggerSpell(isFacingRight);
        }
        else if (spell9)
        {
            if (!playerMP.CostToAttack(upgradeSpellCost)) { return; }
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[0]);
            PersistentSingleton<SoundManager>.Instance.PlaySE(theWorld, transform.position);
            SetTriggerSpell1();
            playerMP.GodsStrength(dur);
            StartCoroutine(SpellTheWorld());
        }
    }
    private IEnumerator SpellTheWorld()
    {
        // Regeneration stays paused for dur seconds; after that, both TheWorldExit calls run and
        // regeneration is switched back on.
        playerMP.SetGodsStrengthRegening(false);
        TheWorld();
        Singleton<TheWorldColorS>.Instance.TheWorld();
        yield return new WaitForSeconds(dur);
        playerMP.SetGodsStrengthRegening(true);
        TheWorldExit();
        Singleton<TheWorldColorS>.Instance.TheWorldExit();
    }

    private void AnimKnockback()//由動畫event呼叫
    {
        // alertTarget is only set by the grounded special, and it may be null when nothing was
        // found, so this does nothing in that case.
        if (alertTarget != null)
        {
            alertTarget.GetComponent<Unit>().AIStateNormal();
            // A dead target is returned to its normal AI state but is not knocked back.
            if (alertTarget.GetComponent<AI>().CurrentHP != 0)
            {
                alertTarget.GetComponent<AI>().KnockbackLookAtMe();
            }
        }
    }
}
