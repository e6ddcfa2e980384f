/*
 * Damages a unit and runs its hit reaction. When Init turned the extra effect on, it also scales
 * the unit's speed by moveSpeedMult and tints it with colour 1, both for dur seconds and both
 * reverted by Unit.
 */
using UnityEngine;

public class DamagerTriggerNova : DamagerTrigger
{
	[SerializeField]
	private float moveSpeedMult;

	[SerializeField]
	private float dur;

	private bool on;

	protected override void Effect(Unit unit)
	{
		unit.GetDamage((Vector2)base.transform.position, damage, 0, 0, flicker: true);
		unit.BeDamage();
		if (on)
		{
			unit.SetMoveSpeedDur(moveSpeedMult, dur);
			unit.SetSpriteColorDur(1, dur);
		}
	}

	public void Init(float _moveSpeedMult, float _dur, int _damage, bool _on = false)
	{
		moveSpeedMult = _moveSpeedMult;
		dur = _dur;
		damage = _damage;
		on = _on;
	}
}
