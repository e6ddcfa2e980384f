/*
 * Runs a mini-boss that creates a copy of itself, a stand, which fights alongside it but cannot be
 * hurt. The main body sets up the stand in RogueInitSelf and revives it on the first decision.
 * Both bodies hop toward the target, and after every third landing they fire instead of grounding.
 * PlayGround's AnimGroundExit starts the next hop at step 0 without resetting jumpTimes. The stand
 * is hidden when the main body dies.
 */
using System;
using UnityEngine;

public class AITheGreatKogane : AIRogue
{
	[Header("AITheGreatKogane")]
	[SerializeField]
	private AudioClip death;

	[SerializeField]
	private AudioClip jump;

	[SerializeField]
	private GunnerVelocityDmg gunnerAttack;

	[SerializeField]
	private GameObject self;

	private int jumpTimes;

	private bool isStand;

	private GameObject stand;

	private bool standDecAction;

	protected override void RogueInitSelf()
	{
		MiniBossIntro();
		gunnerAttack.Init(thirdArcAtk);
		stand = UnityEngine.Object.Instantiate(self);
		// The stand starts 4 units to the left, sharing the main body's room, and uses the main
		// body's position as its start position.
		stand.transform.position = base.transform.position - new Vector3(4f, 0f, 0f);
		stand.GetComponent<AIRogue>().SetRogueRoom(rogueRoomV2, rogueRoomSize11);
		stand.GetComponent<AIRogue>().SetRogueInitPosition(base.transform.position);
		// Marks the copy as a stand, which keeps it from waking a stand of its own and from
		// taking damage.
		stand.GetComponent<AITheGreatKogane>().StandRiskInit(thirdArcAtk);
	}

	public void StandRiskInit(int _thirdArcAtk)
	{
		gunnerAttack.Init(_thirdArcAtk);
		isStand = true;
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		// Only the main body revives the stand, and standDecAction limits that to its first
		// decision.
		if (!isStand && !standDecAction)
		{
			standDecAction = true;
			stand.GetComponent<AIRogue>().Rebirth();
		}
		actionSelect = 0;
		if (actionSelect == 0)
		{
			jumpTimes = 0;
			PersistentSingleton<SoundManager>.Instance.PlaySE(jump, base.transform.position);
			PlayJump();
			// The main body targets reAlertTarget within 5 units, while the stand always uses
			// alertTarget.
			if (!isStand && DistanceAbsX(AlertTarget.transform.position) < 5f)
			{
				ActionMoveTowardsTargetOffsetBoss(AI.Target.reAlertTarget, AI.Action.none, AI.Target.self, 1f, AI.Target.self, 4f, 0, AI.Action.attack);
			}
			else
			{
				ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.none, AI.Target.self, 1f, AI.Target.self, 4f, 0, AI.Action.attack);
			}
		}
	}

	public override void UpdateAction()
	{
		if (currentAction == AI.Action.attack)
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 1f, AI.Target.self, -4f, 1, AI.Action.attack);
				}
			}
			else if (actionStep == 1 && JumpTowardsV2(actionPoint, 1f))
			{
				// Example: landings one and two play the ground animation and hop again; landing
				// three fires. jumpTimes is reset only in AutoDecision, so it resets once the next
				// decision runs.
				jumpTimes++;
				if (jumpTimes == 3)
				{
					currentAction = AI.Action.none;
					PlayAttack();
				}
				else
				{
					currentAction = AI.Action.none;
					PlayGround();
				}
			}
		}
	}

	public override bool Damageable(Vector2 attackerV2, int damage)
	{
		if (CurrentHP <= 0)
		{
			return false;
		}
		// Hits on the stand play the shield sound and are rejected.
		if (isStand)
		{
			PersistentSingleton<SoundManager>.Instance.PlaySeShield(base.transform.position);
			return false;
		}
		return true;
	}

	private void AnimAttackFire()
	{
		gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
	}

	private void AnimGroundExit()
	{
		PersistentSingleton<SoundManager>.Instance.PlaySE(jump, base.transform.position);
		PlayJump();
		// The next hop starts at step 0 with AI.Target.none and the same offsets, rising 4 and
		// then falling 4.
		ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, 1f, AI.Target.self, 4f, 0, AI.Action.attack);
	}

	public override void Deathrattle()
	{
		base.Deathrattle();
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(death);
		deathP = new Vector2(base.transform.position.x, base.transform.position.y - 2f);
		PlayFall();
		StartCoroutine(RunAwayPlayDeath(0.5f));
		// Only the main body hides the stand; the stand's own death leaves the main body
		// untouched.
		if (!isStand && stand != null)
		{
			stand.SetActive(false);
		}
	}
}
