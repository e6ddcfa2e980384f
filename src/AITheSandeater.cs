/*
 * Runs a mini-boss that glides in, burrows while immune, fires, then springs out under the target.
 * UpdateAction steps 0 and 1 glide to a side point and sink 3 units while def is true. The
 * animation events AnimMoveAttackFire and AnimMoveAttackExit fire the shots, and Exit clears def,
 * snaps under the target and starts step 2. Steps 2 and 3 rise 10 and fall 7, so the body ends
 * where it began: -3 + 10 - 7 = 0.
 */
using System;
using UnityEngine;

public class AITheSandeater : AIRogue
{
	[Header("AITheSandeater")]
	[SerializeField]
	private AudioClip death;

	[SerializeField]
	private AudioClip fire;

	[SerializeField]
	private GunnerVelocityList gunnerAttack;

	private bool def;

	private bool toLeft;

	protected override void RogueInitSelf()
	{
		MiniBossIntro();
		gunnerAttack.Init(thirdArcAtk);
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		actionSelect = 0;
		if (actionSelect == 0)
		{
			cameraV2 = Singleton<CameraController>.Instance.GetPosition();
			if (DistanceAbsX(cameraV2) > 10f)
			{
				toLeft = (base.transform.position.x - cameraV2.x > 0f);
			}
			else
			{
				toLeft = (base.transform.position.x - AlertTarget.transform.position.x > 0f);
			}
			PlayMove();
			// The fixed horizontal offset is 8, and the height comes from the randomized up-down
			// target.
			ActionMoveTowardsTargetOffsetBoss((!toLeft) ? AI.Target.updownRandomR : AI.Target.updownRandomL, AI.Action.none, AI.Target.self, 8f, AI.Target.self, 0f, 0, AI.Action.attack);
		}
	}

	public override void UpdateAction()
	{
		if (currentAction == AI.Action.attack)
		{
			if (actionStep == 0)
			{
				// The gliding legs use a 0.25 step, while the jump legs use 1.
				if (StraightTowardsV2(actionPoint, 0.25f))
				{
					// From here until AnimMoveAttackExit, Damageable rejects every hit.
					def = true;
					PlayAttack();
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -3f, 1, AI.Action.attack);
				}
			}
			else if (actionStep == 1)
			{
				if (StraightTowardsV2(actionPoint, 0.25f))
				{
					currentAction = AI.Action.none;
					// Steps 2 and 3 start only from AnimMoveAttackExit, after the move-attack
					// animation.
					PlayMoveAttack();
				}
			}
			else if (actionStep == 2)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -7f, 3, AI.Action.attack);
				}
			}
			else if (actionStep == 3 && JumpTowardsV2(actionPoint, 1f))
			{
				currentAction = AI.Action.none;
				PlayIdle();
			}
		}
	}

	public override bool Damageable(Vector2 attackerV2, int damage)
	{
		if (CurrentHP <= 0)
		{
			return false;
		}
		if (def)
		{
			PersistentSingleton<SoundManager>.Instance.PlaySeShield(base.transform.position);
			return false;
		}
		return true;
	}

	private void AnimMoveAttackFire()
	{
		PersistentSingleton<SoundManager>.Instance.PlaySE(fire, base.transform.position);
		LookAtTarget(AlertTarget);
		gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
	}

	private void AnimMoveAttackExit()
	{
		PersistentSingleton<SoundManager>.Instance.PlaySE(fire, base.transform.position);
		def = false;
		// Keeps its own height but jumps to the target's x before springing up.
		base.transform.position = new Vector2(AlertTarget.transform.position.x, base.transform.position.y);
		PlayJump();
		ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, 10f, 2, AI.Action.attack);
	}

	public override void Deathrattle()
	{
		base.Deathrattle();
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(death);
		deathP = new Vector2(base.transform.position.x, base.transform.position.y - 2f);
		PlayFall();
		StartCoroutine(RunAwayPlayDeath(0.25f));
	}
}
