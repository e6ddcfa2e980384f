/*
 * Holds the float-number type Damager passes to GetDamage; Damager uses 0 when this component is
 * absent.
 */
using UnityEngine;

public class DamagerFloatNumber : MonoBehaviour
{
    public int type = 0;
}
