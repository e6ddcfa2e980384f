/*
 * Damages a unit and runs its hit reaction, except for units already in the list given to Init;
 * Init must run before any hit.
 */
using UnityEngine;

public class DamagerTriggerList : DamagerTrigger
{
	private GunnerVelocityList gunnerVelocityList;

	protected override void Effect(Unit unit)
	{
		if (!gunnerVelocityList.Contains(unit))
		{
			unit.GetDamage((Vector2)base.transform.position, damage, 0, 0, flicker: true);
			unit.BeDamage();
		}
	}

	public void Init(GunnerVelocityList _gunnerVelocityList, int _damage)
	{
		gunnerVelocityList = _gunnerVelocityList;
		damage = _damage;
	}
}
