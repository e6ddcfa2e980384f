/*
 * Runs a flying mini-boss that repositions near the camera and then fires three projectile lists
 * at once. AutoDecision picks a side and a height from the camera position, and UpdateAction flies
 * straight to that point. It then flies to a second point near the camera height and plays the
 * attack, whose AnimAttackFire event fires all three gunners.
 */
using System;
using UnityEngine;

public class AINightDiver : AIRogue
{
	[Header("AINightDiver")]
	[SerializeField]
	private AudioClip death;

	[SerializeField]
	private GunnerVelocityList[] gunnerAttack;

	[SerializeField]
	private AudioClip fire;

	private bool toLeft;

	private float fx;

	private float fy;

	protected override void RogueInitSelf()
	{
		MiniBossIntro();
		gunnerAttack[0].Init(thirdArcAtk);
		gunnerAttack[1].Init(thirdArcAtk);
		// The gunnerAttack array must hold at least three entries, because indexes 0 to 2 are used
		// here and in AnimAttackFire.
		gunnerAttack[2].Init(thirdArcAtk);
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
			// Beyond 10 units from the camera it picks the side from the camera; otherwise it
			// picks the side from the target. toLeft is true when this body is to the right of
			// that reference point.
			if (DistanceAbsX(cameraV2) > 10f)
			{
				toLeft = (base.transform.position.x - cameraV2.x > 0f);
			}
			else
			{
				toLeft = (base.transform.position.x - AlertTarget.transform.position.x > 0f);
			}
			PlayMove();
			fy = cameraV2.y - base.transform.position.y;
			// fx is half the horizontal gap to the target. Example: self at x 12 and target at x 4
			// gives an offset of 4. The -2 on fy aims 2 units below the camera's height.
			fx = Mathf.Abs(base.transform.position.x - AlertTarget.transform.position.x);
			ActionMoveTowardsTargetOffsetBoss((!toLeft) ? AI.Target.updownRandomR : AI.Target.updownRandomL, AI.Action.none, AI.Target.self, fx * 0.5f, AI.Target.self, fy - 2f, 0, AI.Action.attack);
		}
	}

	public override void UpdateAction()
	{
		if (currentAction == AI.Action.attack)
		{
			if (actionStep == 0)
			{
				if (StraightTowardsV2(actionPoint, 1f))
				{
					PlayMove();
					fy = cameraV2.y - base.transform.position.y;
					// The integer Range overload excludes its maximum, so this adds 2, 3 or 4.
					fy += UnityEngine.Random.Range(2, 5);
					// When facing the target it lines up on the target's x; otherwise it drifts 2
					// to 4 units sideways.
					if (IsFacingV2(AlertTarget.transform.position))
					{
						ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.alertTarget, 0f, AI.Target.self, fy, 1, AI.Action.attack);
					}
					else
					{
						ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, UnityEngine.Random.Range(2f, 4f), AI.Target.self, fy, 1, AI.Action.attack);
					}
				}
			}
			else if (actionStep == 1)
			{
				// It keeps turning toward the target during the final approach, so the shots leave
				// facing it.
				LookAtTarget(AlertTarget);
				if (StraightTowardsV2(actionPoint, 1f))
				{
					currentAction = AI.Action.none;
					PlayAttack();
				}
			}
		}
	}

	private void AnimAttackFire()
	{
		PersistentSingleton<SoundManager>.Instance.PlaySE(fire, base.transform.position);
		gunnerAttack[0].Fire(isFacingRight);
		gunnerAttack[1].Fire(isFacingRight);
		gunnerAttack[2].Fire(isFacingRight);
	}

	public override void Deathrattle()
	{
		base.Deathrattle();
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(death);
		// The death point is 2 units below the body.
		deathP = new Vector2(base.transform.position.x, base.transform.position.y - 2f);
		PlayFall();
		StartCoroutine(RunAwayPlayDeath(0.25f));
	}
}
