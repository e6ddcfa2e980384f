/*
 * Applies a timed move-speed multiplier to each player-layer unit in the box that is not
 * invulnerable.
 */
using UnityEngine;

public class AreaMoveSpeed : Area
{
    [SerializeField] private float moveSpeedMult;
    [SerializeField] private float moveSpeedDur;
    protected override void DoArea()
    {
        if (colliders.Length == 0) return;
        DoList();
    }

    protected override void Effect(Unit unit)
    {
        if (unit == null) return;
        if (!unit.ReturnInvulnerable())
        {
            unit.SetMoveSpeedDur(moveSpeedMult, moveSpeedDur);
        }
    }

    /// <summary>
    /// Only affects Effect calls made after this one.
    /// </summary>
    public void SetMult (float mult)
    {
        moveSpeedMult = mult;
    }
}
