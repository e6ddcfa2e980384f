/*
 * Runs a mini-boss that picks one of four jump moves from its horizontal distance to the target.
 * AutoDecision sets actionSelect and starts the first leg of a two-leg jump with
 * ActionMoveTowardsTargetOffsetBoss. UpdateAction drives each leg with JumpTowardsV2 and queues
 * the second leg with the opposite vertical offset, so 5 is followed by -5. The jump-attack
 * variants start their animation at the top of the arc, and the projectile comes from
 * AnimJumpAttack.
 */
using System;
using UnityEngine;

public class AINeedleMan : AIRogue
{
	[Header("AINeedleMan")]
	[SerializeField]
	private Damager damagerAttack;

	[SerializeField]
	private GunnerVelocityDmg gunnerJumpAttack;

	protected override void RogueInitSelf()
	{
		MiniBossIntro();
		// Melee damage is three times thirdArcAtk, while the jump projectile uses thirdArcAtk
		// unscaled.
		damagerAttack.SetDmg(thirdArcAtk * 3);
		gunnerJumpAttack.Init(thirdArcAtk);
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		float distanceX = DistanceAbsX(AlertTarget.transform.position);
		// Each band only wins if its value differs from the last choice, so the same move is not
		// picked twice in a row; a repeat, an exact 3, 7 or 11, or any distance of 11 or more
		// falls through to choice 1. Example: at distance 5 after choice 0 it picks 2, and at 5
		// again it picks 1.
		if (distanceX < 3f && actionSelect != 0)
		{
			actionSelect = 0;
		}
		else if (distanceX > 3f && distanceX < 7f && actionSelect != 2)
		{
			actionSelect = 2;
		}
		else if (distanceX > 7f && distanceX < 11f && actionSelect != 3)
		{
			actionSelect = 3;
		}
		else
		{
			actionSelect = 1;
		}
		if (actionSelect == 0)
		{
			LookAtTarget(AlertTarget);
			PlayAttack();
		}
		else if (actionSelect == 1)
		{
			PlayJump();
			// Choice 1 is a plain hop with a horizontal offset of 2 and a rise of 5; the landing
			// leg in UpdateAction reuses the offset of 2 with -5.
			ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 2f, AI.Target.self, 5f, 0, AI.Action.jump);
		}
		else if (actionSelect == 2)
		{
			PlayJump();
			ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0f, AI.Target.self, 4f, 0, AI.Action.jumpAttack);
		}
		else if (actionSelect == 3)
		{
			PlayJump();
			ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 0f, AI.Target.self, 8f, 0, AI.Action.jumpJump);
		}
	}

	public override void UpdateAction()
	{
		if (currentAction == AI.Action.jump)
		{
			if (currentAction == AI.Action.jump)
			{
				if (actionStep == 0)
				{
					// Step 0 is the rising leg, and reaching actionPoint queues step 1 as the
					// descent.
					if (JumpTowardsV2(actionPoint, 1f))
					{
						ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 2f, AI.Target.self, -5f, 1, AI.Action.jump);
					}
				}
				else if (actionStep == 1 && JumpTowardsV2(actionPoint, 1f))
				{
					currentAction = AI.Action.none;
					PlayIdle();
				}
			}
		}
		else if (currentAction == AI.Action.jumpAttack)
		{
			if (currentAction == AI.Action.jumpAttack)
			{
				if (actionStep == 0)
				{
					if (JumpTowardsV2(actionPoint, 1f))
					{
						PlayJumpAttack();
						ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -4f, 1, AI.Action.jumpAttack);
					}
				}
				else if (actionStep == 1 && JumpTowardsV2(actionPoint, 1f))
				{
					currentAction = AI.Action.none;
					PlayIdle();
				}
			}
		}
		else if (currentAction == AI.Action.jumpJump && currentAction == AI.Action.jumpJump)
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					PlayJumpAttack();
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 0f, AI.Target.self, -8f, 1, AI.Action.jumpJump);
				}
			}
			else if (actionStep == 1 && JumpTowardsV2(actionPoint, 1f))
			{
				currentAction = AI.Action.none;
				PlayIdle();
			}
		}
	}

	/// <summary>
	/// Fires the jump projectile in the current facing direction, with damage set in RogueInitSelf.
	/// </summary>
	private void AnimJumpAttack()
	{
		gunnerJumpAttack.Fire(isFacingRight);
	}

	public override void BossIntroEnter()
	{
		PlayIntro();
	}
}
