using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Damager whose hit targets become hittable again after clearCD seconds, for traps that keep
/// hurting.
/// </summary>
public class DamagerListAutoClear : Damager
{
    [Header("AutoClear")]
    [SerializeField]
    private float clearCD = 1;

    private WaitForSeconds wfs;

    void Start()
    {
        // The wait is built in Start; InitTrap builds it again for the trap's clearCD.
        wfs = new WaitForSeconds(clearCD);
    }

    protected override void AddList()
    {
        base.AddList();
        StartCoroutine(RemoveFromListAfterTime(collidedObject));
    }

    IEnumerator RemoveFromListAfterTime(GameObject unit)
    {
        yield return wfs;
        _ignoredGameObjects.Remove(unit);
    }

    public void InitTrap()
    {
        // Called from DamagerSetTrapDmg's Start. The wait is rebuilt here so the new clearCD is
        // used whichever Start runs first.
        clearCD = 2f;
        wfs = new WaitForSeconds(clearCD);
        // Trap damage grows with the boss attack multiplier; 1.2 gives 18.
        SetDmg(Mathf.RoundToInt(TempData.GetBossAtkMultiply() * 15f));
    }
}
