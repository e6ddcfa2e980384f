/*
 * Runs a mini-boss that alternates between two jump attacks and hops toward the target when it is
 * far away. AutoDecision flips actionSelect and starts the rising leg. UpdateAction handles the
 * descent, then the landing effect and the attack animation. moveX is shared state: the rising leg
 * sets it, and the descent reuses it so both legs keep the same horizontal offset. AnimMoveAttack
 * and AnimMoveAttackLookAt run during the move-attack animation.
 */
using System;
using UnityEngine;

public class AISparkMan : AIRogue
{
	[Header("AISparkMan")]
	[SerializeField]
	private GunnerVelocityDmg gunnerAttack;

	[SerializeField]
	private GunnerVelocityDmg gunnerMoveAttack;

	private float moveX;

	protected override void RogueInitSelf()
	{
		MiniBossIntro();
		// The standing shot deals 2× thirdArcAtk and the moving shot 5×.
		gunnerAttack.Init(thirdArcAtk * 2);
		gunnerMoveAttack.Init(thirdArcAtk * 5);
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		// The alternation advances on every decision, even when the far-distance hop below
		// replaces the chosen attack.
		if (actionSelect == 0)
		{
			actionSelect = 1;
		}
		else
		{
			actionSelect = 0;
		}
		// Beyond 15 units it only closes in with a jump and an idle landing, without attacking.
		if (DistanceAbsX(AlertTarget.transform.position) > 15f)
		{
			PlayJump();
			ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 3f, AI.Target.self, 2f, 0, AI.Action.move);
		}
		else if (actionSelect == 0)
		{
			Singleton<CommonEffectGunner>.Instance.Jump(base.transform.position);
			PlayJump();
			// When closer than 5 units the horizontal offset is negated. Example: at 3 units away
			// moveX is -3, at 8 units it is 3; move-attack uses ±2 instead.
			if (DistanceAbsX(AlertTarget.transform.position) < 5f)
			{
				moveX = -3f;
			}
			else
			{
				moveX = 3f;
			}
			ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, moveX, AI.Target.self, 5f, 0, AI.Action.attack);
		}
		else if (actionSelect == 1)
		{
			Singleton<CommonEffectGunner>.Instance.Jump(base.transform.position);
			PlayJump();
			if (DistanceAbsX(AlertTarget.transform.position) < 5f)
			{
				moveX = -2f;
			}
			else
			{
				moveX = 2f;
			}
			ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, moveX, AI.Target.self, 2f, 0, AI.Action.moveAttack);
		}
	}

	public override void UpdateAction()
	{
		if (currentAction == AI.Action.move)
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					// The descent keeps the horizontal offset of 3 and cancels the rise of 2.
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 3f, AI.Target.self, -2f, 1, AI.Action.move);
				}
			}
			else if (actionStep == 1 && JumpTowardsV2(actionPoint, 1f))
			{
				currentAction = AI.Action.none;
				LookAtTarget(AlertTarget);
				PlayIdle();
			}
		}
		else if (currentAction == AI.Action.attack)
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, moveX, AI.Target.self, -5f, 1, AI.Action.attack);
				}
			}
			else if (actionStep == 1 && JumpTowardsV2(actionPoint, 1f))
			{
				currentAction = AI.Action.none;
				// The ground effect plays on landing, matching the jump effect played at takeoff.
				Singleton<CommonEffectGunner>.Instance.Ground(base.transform.position);
				LookAtTarget(AlertTarget);
				PlayAttack();
			}
		}
		else if (currentAction == AI.Action.moveAttack)
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, moveX, AI.Target.self, -2f, 1, AI.Action.moveAttack);
				}
			}
			else if (actionStep == 1 && JumpTowardsV2(actionPoint, 1f))
			{
				currentAction = AI.Action.none;
				Singleton<CommonEffectGunner>.Instance.Ground(base.transform.position);
				PlayMoveAttack();
			}
		}
	}

	private void AnimAttack()
	{
		gunnerAttack.Fire(isFacingRight);
	}

	private void AnimMoveAttack()
	{
		// The rotate mode depends on whether it faces the target: one mode when facing it, another
		// when not.
		if (IsFacingV2(AlertTarget.transform.position))
		{
			gunnerMoveAttack.SetShootAngleType(Mode.Rotate90ProtoPlayer);
		}
		else
		{
			gunnerMoveAttack.SetShootAngleType(Mode.Rotate90NowPlayer);
		}
		gunnerMoveAttack.Fire(isFacingRight, AlertTarget.transform);
	}

	/// <summary>
	/// Turns toward the target again within the move-attack animation.
	/// </summary>
	private void AnimMoveAttackLookAt()
	{
		LookAtTarget(AlertTarget);
	}

	public override void BossIntroEnter()
	{
		PlayIntro();
	}
}
