/*
 * Clears the ignore list of a publicly assigned Damager through the argument-free AnimClear.
 */
using UnityEngine;

public class DamagerUnitsListClear : MonoBehaviour
{
    public Damager damager;
    void AnimClear()
    {
        damager.ClearIgnoreList();
    }
}
