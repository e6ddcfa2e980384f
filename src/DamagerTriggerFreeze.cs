/*
 * Freezes units entering the trigger: damages them, stuns and tints them for the duration set by
 * InitFreeze, then attaches an optional effect.
 */
using UnityEngine;
using TMPro;

public class DamagerTriggerFreeze : DamagerTrigger
{
    [SerializeField]
    private GameObject buffEffect;

    private float dur;

    protected override void Effect(Unit unit)
    {
        // Unlike the catch trigger, this calls GetDamage even when damage is 0.
        unit.GetDamage(transform.position, damage, 0, 0, true);
        unit.BeStun(dur);
        unit.SetSpriteColorDur(1, dur);

        if(buffEffect != null)
        {
            Instantiate(buffEffect, unit.transform.position, Quaternion.identity).transform.parent = unit.transform;
        }
    }

    public void InitFreeze(float _dur, int _damage)
    {
        dur = _dur;
        damage = _damage;
    }
}
