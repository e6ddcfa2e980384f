/*
 * A fire candle summoned by StandMRed checks a radius of 3 around itself on TargetLayerMask at
 * each decision, then either moves or chases the target it found. Init must run before activation:
 * it binds the owning stand, the facing, the damage and the optional burning buff, and it arms the
 * first spell.
 */
using UnityEngine;

/// summon class
public class FireCandle : PlayerSummon
{
	[Header("FireCandle")]
	[SerializeField]
	private LayerMask TargetLayerMask;//檢查
	[SerializeField]
	private Damager damager;
	private StandMRed standMRed;
	private Collider2D _raycast;
	void Start()
	{
		// The spell cooldown wait is set to two seconds.
		wfsSpellCD = new WaitForSeconds(2f);
	}
	public void Init(StandMRed red, bool isFR, bool buff, BuffBurning buffBurning, int _fireCandleDmg)
	{
		standMRed = red;
		isFacingRight = isFR;
		spellEnable = true;
		if (buff)
		{
			damager.buff = buffBurning;
		}
		damager.SetDmg(_fireCandleDmg);
	}
	public override void AutoDecision()//讓召喚物判斷是否要進行某個動作
	{
		_raycast = Physics2D.OverlapCircle(transform.position, 3f, TargetLayerMask);
		if (_raycast)
		{
			AlertTarget = _raycast.transform.gameObject;
		}
		else
		{
			AlertTarget = null;
		}
		if (AlertTarget == null)
		{
			PlayMove();
			ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.none, AI.Target.self, 1f, AI.Target.self, 0f, 0, AI.Action.move);
		}
		else
		{
			PlayAttack();
			ActionMoveTowardsTargetOffsetNL(AI.Target.none, AI.Action.none, AI.Target.self, 1f, AI.Target.self, 0f, 0, AI.Action.attack);
		}
		// While the spell is ready, SpellCD is started and the owning stand fires its effect at
		// the candle's current position.
		if (spellEnable)
		{
			StartCoroutine(SpellCD());
			standMRed.FireCandleArtistic(transform.position);
		}
	}
	public override void UpdateAction()
	{
		if (currentAction == AI.Action.move)
		{
			if (actionStep == 0 && StraightTowardsV2(actionPoint, 1f, 0f))
			{
				currentAction = AI.Action.none;
				PlayIdle();
			}
		}
		else if (currentAction == AI.Action.attack && actionStep == 0)
		{
			// The chase is dropped when the target is gone or more than 10 units away. The step
			// toward the old actionPoint still runs in that same frame.
			if (AlertTarget == null || DistanceXY(AlertTarget.transform.position) > 10f)
			{
				currentAction = AI.Action.none;
				PlayIdle();
			}
			else
			{
				actionPoint = AlertTarget.transform.position;
			}
			if (StraightTowardsV2(actionPoint, 2f, 0f))
			{
				currentAction = AI.Action.none;
				PlayIdle();
			}
		}
	}
}
