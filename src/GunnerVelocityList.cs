using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gunner whose projectiles share one list of the units hit by the current volley, so a volley
/// hurts each unit once: Contains records a unit the first time it is asked about.
/// </summary>
public class GunnerVelocityList : GunnerVelocity
{
    private int damage;
    private readonly List<Unit> units = new List<Unit>();

    public void Init(int _damage)
    {
        damage = _damage;
    }

    public override void Fire(bool buff = true, Transform target = null)
    {
        units.Clear();
        base.Fire(buff, target);
    }

    protected override void Launch(GameObject go, int angle, bool isFacingRight)
    {
        go.GetComponent<DamagerTriggerList>().Init(this, damage);
        base.Launch(go, angle, isFacingRight);
    }

    public bool Contains(Unit unit)
    {
        if (units.Contains(unit))
        {
            return true;
        }
        units.Add(unit);
        return false;
    }
}
