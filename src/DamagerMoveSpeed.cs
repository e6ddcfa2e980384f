/*
 * Applies a set move-speed multiplier to a hit unit for a set duration.
 */
using UnityEngine;

public class DamagerMoveSpeed : MonoBehaviour
{
    [SerializeField]
    private float moveSpeedMult;
    [SerializeField]
    private float moveSpeedDur;

    public void SetMoveSpeed(Unit unit)
    {
        unit.SetMoveSpeedDur(moveSpeedMult, moveSpeedDur);
    }
}
