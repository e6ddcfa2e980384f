/*
 * Catches units entering the trigger: each is damaged from the attacker's position when damage is
 * nonzero, held by BeCatch for the set duration, and stored as lastUnit.
 */
using UnityEngine;
using TMPro;

public class DamagerTriggerCatch : DamagerTrigger
{
    [SerializeField]
    private Unit attacker;

    [SerializeField]
    private GameObject buffEffect;

    private float dur;

    public Unit lastUnit;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Reset after the base clears the ignore list, so each enabling starts with no caught
        // unit.
        lastUnit = null;
    }

    protected override void Effect(Unit unit)
    {
        lastUnit = unit;
        if(damage != 0)
        {
            unit.GetDamage(attacker.transform.position, damage, 0, 0, true);
        }
        unit.BeCatch(dur);

        if(buffEffect != null)
        {
            Instantiate(buffEffect, unit.transform.position, Quaternion.identity).transform.parent = unit.transform;
        }
    }

    /// <summary>
    /// Sets the values later catches use; until it is called, dur is 0.
    /// </summary>
    public void InitCatch(Unit _attacker, int _damage, float _dur)
    {
        attacker = _attacker;
        damage = _damage;
        dur = _dur;
    }

    public Unit GetLastUnit()
    {
        return lastUnit;
    }
}
