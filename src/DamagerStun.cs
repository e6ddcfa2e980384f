/*
 * Stuns a unit by removing its control for dur. A dur of 0 applies nothing, and SetDur changes the
 * value.
 */
using UnityEngine;

public class DamagerStun : MonoBehaviour
{
    [SerializeField]
    float dur;//持续多久

    public void SetStun(Unit unit)
    {
        if (dur != 0) //0ms特效 
        {
            unit.CtrlFalse(dur);
        }
    }

    public void SetDur(float f)
    {
        dur = f;
    }
}
