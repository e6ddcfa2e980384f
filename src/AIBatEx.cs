/*
 * A bat variant that differs from AIBat only in using float state 1.
 */
using UnityEngine;

public class AIBatEx : AIBat
{
    protected override void RogueInitSelf()
    {
        SetFloatState(1);
        damager.SetDmg(thirdArcAtk);
    }
}
