using UnityEngine;

public class Avdol : PlayerControl
{
    [Header("Avdol")]
    [SerializeField]
    private StandMRed standMRed;
    [SerializeField]
    private BuffBurning buffBurning;

    protected override void Upgrade()
    {
        if (TempData.GetBasicUpgrade(39) == 1)
        {
            standMRed.AttackBuffEnable();
        }
        if (TempData.GetBasicUpgrade(40) == 1)
        {
            GetRiskCard(40);
        }
        if (TempData.GetBasicUpgrade(41) == 1)
        {
            standMRed.BurningEnable(buffBurning);
        }
        if (TempData.GetBasicUpgrade(42) == 1)
        {
            GetRiskCard(42);
        }
        SwitchUpgradeBasic(150f, 3, 100);
        SetInitJumpData(20f, 10f);
    }

    protected override void SetAtkRelational(float _atk)
    {
        standMRed.SetDmg(_atk);
    }

    /// <summary>
    /// The stand's Spell state fires the ankh; the cost is paid up front, on the ground only. In the air,
    /// card 42's Bedlam is cast, burning with card 41.
    /// </summary>
    protected override void CharSkill()
    {
        if (!grounded)
        {
            if (bedlam != null)
            {
                bedlam.Fire(TempData.GetBasicUpgrade(41) == 1, buffBurning);
            }
            return;
        }
        if (!playerMP.CostToAttack(upgradeSpellCost))
        {
            return;
        }
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
        PlaySpell();
        playerStand.SetTriggerSpell(isFacingRight);
    }
}
