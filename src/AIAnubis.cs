/*
 * Runs a boss that cycles melee, a teleporting move attack and jump attacks. Below half health it
 * switches to a rage set with a timed aerial spell. AutoDecision picks the next move in
 * actionSelect and either plays an animation or queues a movement. UpdateAction then advances that
 * movement by currentAction and actionStep. The Anim handlers fire shots, teleport the body and
 * start follow-up moves.
 */
using System;
using UnityEngine;

public class AIAnubis : AI
{
	/// <summary>
	/// The off-stage point the move attack teleports to. Its x of 12.5 also decides which side of
	/// the target AnimMoveAttackIn lands on.
	/// </summary>
	private readonly Vector2 outP = new Vector2(12.5f, 20f);

	[Header("Anubis")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private Damager attackDamager;

	private int atkTimes;

	[SerializeField]
	private DamagerTriggerKnockback moveAttackDamager;

	[SerializeField]
	private Damager jumpAttackDamager;

	[SerializeField]
	private GunnerVelocityDmg gunnerJumpAttack;

	[SerializeField]
	private GunnerVelocityDmg gunnerJumpJump;

	[SerializeField]
	private DamagerTriggerKnockback jumpJumpDamager;

	[SerializeField]
	private Damager spellDamager;

	/// <summary>
	/// Each damage is a rounded multiple of thirdArcAtk. With thirdArcAtk 10, the melee, move, jump
	/// and jump-jump hits deal 20 each and the spell deals 30.
	/// </summary>
	protected override void Upgrade()
	{
		base.SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(14));
		base.GetCharID();
		base.ThirdUpgradeBasic(1f);
		base.SetMoveSpeed(8);
		attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
		moveAttackDamager.InitKnockback2(this, Mathf.RoundToInt(thirdArcAtk * 2f));
		jumpAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
		gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk * 2));
		gunnerJumpJump.Init(Mathf.RoundToInt(thirdArcAtk * 2));
		jumpJumpDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2f));
		spellDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 3));
		wfsSpellCD = new WaitForSeconds(25f);
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		// Rage is entered once, because the state no longer reads normal afterwards. actionSelect
		// becomes -1, which matches no case below, so this call only plays the cry and dialogue.
		// The next call falls through to 0.
		if (currentState == State.normal && base.HpLessThan(0.5f))
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
			Singleton<DialogueBox>.Instance.StartDialogue(47);
			currentState = State.rage;
			actionSelect = -1;
		}
		else if (currentState == State.rage && spellEnable)
		{
			StartCoroutine(SpellCD());
			actionSelect = 4;
		}
		else if (currentState == State.rage && actionSelect == 1)
		{
			// In rage the jump attack is replaced, so the cycle runs 0, 1, 3 and then back to 0
			// through the fallback branch. An enabled spell (4) takes priority over any step.
			actionSelect = 3;
		}
		else
		{
			if (actionSelect == 0)
			{
				actionSelect = 1;
			}
			else if (actionSelect == 1)
			{
				actionSelect = 2;
			}
			else
			{
				actionSelect = 0;
			}
		}
		switch (actionSelect)
		{
		case 0:
			// Resetting here lets AnimAttack add at most one extra swing per melee decision.
			atkTimes = 0;
			// Beyond 3 units horizontally the boss walks in first, and the attack action swings
			// once DashTowardsPlayer returns true.
			if (DistanceAbsX(AlertTarget.transform.position) > 3f)
			{
				PlayMove();
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0f, Target.self, 0f, 0, Action.attack);
			}
			else
			{
				LookAtTarget(AlertTarget);
				PlayAttack();
			}
			break;
		case 1:
			PlayMoveAttack();
			break;
		case 2:
			// A far target gets a two-stage approach: step 2 dashes to 4 short of it, then hops 2
			// along x and 2 up into step 0, the same rise used directly when close.
			if (DistanceAbsX(AlertTarget.transform.position) > 5f)
			{
				PlayMove();
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -4f, Target.self, 0f, 2, Action.jumpAttack);
			}
			else
			{
				PlayJump();
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0f, Target.self, 2f, 0, Action.jumpAttack);
			}
			break;
		case 3:
			LookAtTarget(AlertTarget);
			PlayJumpJump();
			break;
		case 4:
			PlayJump();
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0f, Target.self, 15f, 0, Action.spell);
			break;
		}
	}

	public override void UpdateAction()
	{
		switch (currentAction)
		{
		case Action.attack:
		{
			if (actionStep == 0 && DashTowardsPlayer())
			{
				currentAction = Action.none;
				PlayAttack();
			}
			break;
		}
		case Action.jumpAttack:
		{
			if (actionStep == 0)
			{
				// At the top of the jump the strike begins, and the body dives 2 along x and 2
				// down to finish at step 1.
				if (JumpTowardsV2(actionPoint))
				{
					PlayJumpAttack();
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2f, Target.self, -2f, 1, Action.jumpAttack);
				}
				break;
			}
			if (actionStep == 1)
			{
				if (StraightTowardsV2(actionPoint, 1f, 0f))
				{
					currentAction = Action.none;
					PlayJumpAttack_1();
				}
				break;
			}
			if (actionStep == 2 && DashTowardsPlayer(-4))
			{
				PlayJump();
				ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2f, Target.self, 2f, 0, Action.jumpAttack);
			}
			break;
		}
		case Action.jumpJump:
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint))
				{
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, -1f, 1, Action.jumpJump);
				}
			}
			else if (actionStep == 1)
			{
				if (JumpTowardsV2(actionPoint))
				{
					// After the second hop the boss dashes 22 units along x at the same height.
					PlayJumpJump_1();
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 22f, Target.self, 0f, 2, Action.jumpJump);
					Singleton<CommonEffectGunner>.Instance.Dash(base.transform.position, isFacingRight);
				}
			}
			else if (actionStep == 2 && StraightTowardsV2(actionPoint, 3f, 0f))
			{
				currentAction = Action.none;
				PlayIdle();
			}
			break;
		}
		case Action.spell:
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint, 2f))
				{
					// The body is placed 15 above the starting height over the target's x, so the
					// following 15-unit drop lands on the target's column.
					base.transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 15f);
					PlaySpell();
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, -15f, 1, Action.spell);
				}
			}
			else if (actionStep == 1 && JumpTowardsV2(actionPoint))
			{
				PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[4], base.transform.position);
				currentAction = Action.none;
				PlaySpell_1();
			}
			break;
		}
		}
	}

	private void AnimAttack()
	{
		atkTimes++;
		// Only the first call can restart the attack, and only while the target is within 3 units
		// and in front. Later calls just raise the counter.
		if (atkTimes == 1 && DistanceAbsX(AlertTarget.transform.position) < 3f && IsFacingV2(AlertTarget.transform.position))
		{
			PlayAttack();
		}
	}

	/// <summary>
	/// The melee launches the jump-attack projectile only outside the normal state.
	/// </summary>
	private void AnimAttackFire()
	{
		if (currentState != State.normal)
		{
			gunnerJumpAttack.Fire(isFacingRight);
		}
	}

	private void AnimMoveAttackOut()
	{
		base.transform.position = outP;
	}

	/// <summary>
	/// The boss lands 0.5 from the target on the side toward x 12.5, at height 4. A target at x 20
	/// gives 19.5, and one at x 5 gives 5.5.
	/// </summary>
	private void AnimMoveAttackIn()
	{
		float x = AlertTarget.transform.position.x;
		if (x > outP.x)
		{
			base.transform.position = new Vector2(x - 0.5f, 4f);
		}
		else
		{
			base.transform.position = new Vector2(x + 0.5f, 4f);
		}
	}

	private void AnimMoveAttackAudio()
	{
		PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], base.transform.position);
	}

	private void AnimJumpAttackFire()
	{
		if (currentState != State.normal)
		{
			gunnerJumpAttack.Fire(isFacingRight);
		}
	}

	private void AnimJumpJumpFire()
	{
		gunnerJumpJump.Fire(isFacingRight);
	}

	private void AnimJumpJumpDash()
	{
		PlayJump();
		ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2f, Target.self, 1f, 0, Action.jumpJump);
	}

	public override void BossIntroEnter()
	{
		if (charID == 2)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
			Singleton<DialogueBox>.Instance.StartDialogue(49);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
			Singleton<DialogueBox>.Instance.StartDialogue(45);
		}
		PlayIntro();
	}

	public override void Deathrattle()
	{
		LevelManager.onVictory?.Invoke();
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
		Singleton<DialogueBox>.Instance.StartDialogue(233);
		// Restores the starting height, since the spell and jump steps can leave the body raised.
		base.transform.position = new Vector2(base.transform.position.x, initPosition.y);
	}
}
