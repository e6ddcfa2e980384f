/*
 * Tints a hit unit with the set color index for dur seconds; an index of 0 leaves the unit's color
 * unchanged.
 */
using UnityEngine;

public class DamagerColor : MonoBehaviour
{
    [SerializeField]
    private int spriteColor = 0;

    [SerializeField]
    private float dur = 0;

    public void SetUnitColor(Unit unit)
    {
        if (spriteColor != 0)
        {
            unit.SetSpriteColorDur(spriteColor, dur);
        }
    }
}
