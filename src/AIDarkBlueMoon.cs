/*
 * Runs a boss that cycles a hopping melee, a screen-crossing dash and a jump attack. From half
 * health it also drops onto the arena centre with a timed spell. AutoDecision picks the move,
 * UpdateAction walks each queued movement through its steps, and the Anim handlers fire shots or
 * queue the next leg.
 */
using System;
using UnityEngine;

public class AIDarkBlueMoon : AI
{
	/// <summary>
	/// The speed factor passed to most movement calls: 1.2 normally and 1.5 once rage begins.
	/// </summary>
	private float moveMult = 1.2f;

	[Header("DarkBlueMoon")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private Damager attackDamager;

	[SerializeField]
	private GunnerVelocityDmg gunnerMoveAttack;

	private bool moveToLeft;

	/// <summary>
	/// Points beyond both edges: 0 and 1 are the low and high lanes on the left, and 3 and 4 the
	/// same on the right.
	/// </summary>
	private Vector2[] moveAttackV2 = new Vector2[5]
	{
		new Vector2(-5f, 4f),
		new Vector2(-5f, 9f),
		Vector2.zero,
		new Vector2(30f, 4f),
		new Vector2(30f, 9f)
	};

	private Vector2[] spellV2 = new Vector2[2]
	{
		new Vector2(12f, 16f),
		new Vector2(12.5f, 7f)
	};

	[SerializeField]
	private GunnerVelocityDmg gunnerJumpAttack;

	[SerializeField]
	private Damager spellDamager;

	protected override void Upgrade()
	{
		SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(3));
		ThirdUpgradeBasic(0.8f);
		SetMoveSpeed(8);
		attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
		gunnerMoveAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1f));
		gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1f));
		spellDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2f));
		wfsSpellCD = new WaitForSeconds(25f);
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		// Rage starts once, and the same call may already cast the spell.
		if (currentState == State.normal && HpLessThan(0.5f))
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
			Singleton<DialogueBox>.Instance.StartDialogue(78);
			currentState = State.rage;
			moveMult = 1.5f;
			gunnerJumpAttack.raycastAccurate = 5;
		}
		if (currentState == State.rage && spellEnable)
		{
			StartCoroutine(SpellCD());
			actionSelect = 4;
		}
		else if (actionSelect == 0 || actionSelect == 1)
		{
			actionSelect++;
		}
		else
		{
			actionSelect = 0;
		}
		// The normal cycle is 0, 1, 2, 0, and a spell (4) returns to 0.
		switch (actionSelect)
		{
		case 0:
			LookAtTarget(AlertTarget);
			PlayAttack();
			break;
		case 1:
			LookAtTarget(AlertTarget);
			PlayMoveAttack();
			break;
		case 2:
			PlayMove();
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 4f, Target.self, 6f, 0, Action.jumpAttack);
			break;
		case 4:
			PlayMove();
			ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, 15f, 0, Action.spell);
			break;
		}
	}

	public override void UpdateAction()
	{
		switch (currentAction)
		{
		case Action.attack:
		{
			if (actionStep == 0)
			{
				// AnimAttack queues the melee as two hops: first 6 along x and 1 up, then 6 along
				// x and 1 down, landing at step 1.
				if (JumpTowardsV2(actionPoint, moveMult))
				{
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 6f, Target.self, -1f, 1, Action.attack);
				}
			}
			else if (actionStep == 1 && JumpTowardsV2(actionPoint, moveMult))
			{
				currentAction = Action.none;
				PlayGround();
			}
			break;
		}
		case Action.moveAttack:
		{
			if (actionStep == 0)
			{
				if (StraightTowardsV2(actionPoint, moveMult))
				{
					// Having left by the low lane, the boss reappears on that side's high lane and
					// crosses to the other edge. Leaving left means re-entering at (-5, 9) and
					// crossing to (30, 9).
					if (moveToLeft)
					{
						base.transform.position = moveAttackV2[1];
						ActionMoveTowardsV2(moveAttackV2[4], Action.none, moveAttackV2[4], 1, Action.moveAttack);
					}
					else
					{
						base.transform.position = moveAttackV2[4];
						ActionMoveTowardsV2(moveAttackV2[1], Action.none, moveAttackV2[1], 1, Action.moveAttack);
					}
				}
			}
			else if (actionStep == 1)
			{
				if (StraightTowardsV2(actionPoint, moveMult))
				{
					PlayMove();
					// After crossing, it heads to an offset of 10 along x and 5 down, landing at
					// step 2.
					ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 10f, Target.self, -5f, 2, Action.moveAttack);
				}
			}
			else if (actionStep == 2 && JumpTowardsV2(actionPoint))
			{
				currentAction = Action.none;
				PlayGround();
			}
			break;
		}
		case Action.jumpAttack:
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint, moveMult))
				{
					PlayJumpAttack();
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4f, Target.self, -6f, 1, Action.jumpAttack);
				}
			}
			else if (actionStep == 1 && JumpTowardsV2(actionPoint, moveMult))
			{
				currentAction = Action.none;
				PlayGround();
			}
			break;
		}
		case Action.spell:
		{
			if (actionStep == 0)
			{
				if (StraightTowardsV2(actionPoint, moveMult))
				{
					// The boss teleports to (12, 16) and descends to (12.5, 7), where the spell
					// plays with movement halted. AnimSpellEnd later queues step 2.
					base.transform.position = spellV2[0];
					ActionMoveTowardsV2(spellV2[1], Action.none, spellV2[1], 1, Action.spell);
				}
			}
			else if (actionStep == 1)
			{
				if (StraightTowardsV2(actionPoint, moveMult))
				{
					currentAction = Action.none;
					PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[3], base.transform.position);
					PlaySpell();
				}
			}
			else if (actionStep == 2 && JumpTowardsV2(actionPoint))
			{
				currentAction = Action.none;
				PlayGround();
			}
			break;
		}
		}
	}

	private void AnimAttack()
	{
		ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 6f, Target.self, 1f, 0, Action.attack);
	}

	private void AnimMoveAttack()
	{
		// The exit follows facing: (30, 4) when facing right, otherwise (-5, 4). moveToLeft
		// records which one UpdateAction should mirror.
		if (isFacingRight)
		{
			moveToLeft = false;
			ActionMoveTowardsV2(moveAttackV2[3], Action.none, moveAttackV2[3], 0, Action.moveAttack);
		}
		else
		{
			moveToLeft = true;
			ActionMoveTowardsV2(moveAttackV2[0], Action.none, moveAttackV2[0], 0, Action.moveAttack);
		}
	}

	private void AnimMoveAttack1()
	{
		gunnerMoveAttack.Fire(isFacingRight);
	}

	private void AnimJumpAttack()
	{
		// Turning first makes the shot's facing match the target, whose transform the gunner also
		// receives.
		LookAtTarget(AlertTarget);
		gunnerJumpAttack.Fire(isFacingRight, AlertTarget.transform);
	}

	private void AnimSpellEnd()
	{
		PlayMove();
		ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0f, Target.self, -3f, 2, Action.spell);
	}

	public override void BossIntroEnter()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
		Singleton<DialogueBox>.Instance.StartDialogue(75);
		PlayIntro();
	}

	public override void Deathrattle()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
		LevelManager.onVictory?.Invoke();
	}
}
