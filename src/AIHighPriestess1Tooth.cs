/*
 * Tooth part of the High Priestess boss. It sends its HP fraction (float division through 1f) to
 * SetFloatState when hit, and calls GetDamage on the linked boss when it dies.
 */
using UnityEngine;

public class AIHighPriestess1Tooth : AI
{
    [Header("HighPriestess")]
    public AI HighPriestess;

    protected override void Upgrade()
    {
        ThirdUpgradeBasic(0.5f);
    }

    protected override void GetDamageAnim()
    {
        SetFloatState(CurrentHP * 1f / MaximumHP);
    }

    public override void Deathrattle()
    {
        HighPriestess.GetDamage(Vector2.zero, 1, 0, -1, false);
    }
}
