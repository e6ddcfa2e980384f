/*
 * Deals the trigger's damage to a unit, then knocks it back in a way chosen by a numeric type. One
 * of the Init methods sets the type, attacker and damage before use. Types 0 and 6 push relative
 * to the trigger's x position, types 1 to 5 push along the attacker's facing, and any other type
 * only deals damage.
 */
using UnityEngine;

public class DamagerTriggerKnockback : DamagerTrigger
{
	[SerializeField]
	private int type;

	[SerializeField]
	private Unit attacker;

	protected override void Effect(Unit unit)
	{
		unit.GetDamage((Vector2)base.transform.position, damage, 0, 0, flicker: true);
		if (type == 0 || type == 6)
		{
			// Passes the trigger's own x, not the attacker's.
			unit.BeKnockback(base.transform.position.x, type);
		}
		else if ((type == 1 || type == 2 || type == 3 || type == 4 || type == 5) && attacker != null)
		{
			// Without an attacker these types have no facing to use, so the unit is damaged but
			// not knocked back.
			unit.BeKnockback(attacker.isFacingRight, type);
		}
	}

	public void InitKnockback0(Unit _attacker, int _damage)
	{
		type = 0;
		attacker = _attacker;
		damage = _damage;
	}

	public void InitKnockback1(Unit _attacker, int _damage)
	{
		type = 1;
		attacker = _attacker;
		damage = _damage;
	}

	public void InitKnockback2(Unit _attacker, int _damage)
	{
		type = 2;
		attacker = _attacker;
		damage = _damage;
	}

	public void InitKnockback3(Unit _attacker, int _damage)
	{
		type = 3;
		attacker = _attacker;
		damage = _damage;
	}

	public void InitKnockback4(Unit _attacker, int _damage)
	{
		type = 4;
		attacker = _attacker;
		damage = _damage;
	}

	public void InitKnockback5(Unit _attacker, int _damage)
	{
		type = 5;
		attacker = _attacker;
		damage = _damage;
	}

	public void InitKnockback6(Unit _attacker, int _damage)
	{
		type = 6;
		attacker = _attacker;
		damage = _damage;
	}
}
