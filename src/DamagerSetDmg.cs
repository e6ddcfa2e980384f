/*
 * Passes a damage value on to a referenced Damager.
 */
using UnityEngine;

public class DamagerSetDmg : MonoBehaviour
{
    [SerializeField]
    private Damager damager;

    public void SetDmg(int i)
    {
        damager.SetDmg(i);
    }
}
