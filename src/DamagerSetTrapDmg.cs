/*
 * On Start, switches the sibling DamagerListAutoClear to its trap settings.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(DamagerListAutoClear))]
public class DamagerSetTrapDmg : MonoBehaviour
{
    void Start()
    {
        GetComponent<DamagerListAutoClear>().InitTrap();
    }
}
