/*
 * Runs a boss fight: AutoDecision picks a move from a rotation when DecAction allows, and
 * UpdateAction steps it forward as movement helpers report arrival. Below 50% HP it changes
 * rotation and inserts the spell whenever spellEnable is set, starting SpellCD, whose wait Upgrade
 * sets to 25 seconds. Bulwark is raised for the whole move attack and lowered in both of its end
 * branches.
 */
using UnityEngine;

public class AIAnubisPolnareff : AI
{
	[Header("AIAnubisPolnareff")]
	[SerializeField]
	private AudioClip[] bossSE;
	[SerializeField]
	private Damager attackDamager;
	[SerializeField]
	private Damager damagerAttack1;
	/// <summary>
	/// Cleared when the move attack is chosen, so AnimMoveAttack sets up movement only on its first
	/// call.
	/// </summary>
	private bool moveAttackFirst;
	[SerializeField]
	private Damager jumpAttackDamager;
	[SerializeField]
	private GunnerVelocityDmg gunnerJumpAttack;
	[SerializeField]
	private Damager jumpJumpDamager;
	/// <summary>
	/// Counts finished jump-jump passes; AnimJumpJumpIn ends the move when the count reaches 2.
	/// </summary>
	private int jumpJumpCount;
	[SerializeField]
	private DamagerTriggerKnockback spellDamager;
	private readonly Vector2 jumpJumpV2 = new Vector2(27f, 4f);

	/// <summary>
	/// AnimMoveOut parks the boss here, and its x is the line that AnimJumpJumpIn and AnimSpellIn
	/// compare the target with.
	/// </summary>
	private readonly Vector2 outP = new Vector2(12.5f, 25f);

	private void OnEnable()
	{
		LevelManager.onLose += Victory;
	}

	private void OnDisable()
	{
		LevelManager.onLose -= Victory;
	}

	/// <summary>
	/// With thirdArcAtk 10, the attack, jump attack, gunner and jump-jump deal 20, attack 1 deals
	/// 5, and the spell knockback deals 25.
	/// </summary>
	protected override void Upgrade()
	{
		SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(28));
		Iam3rdUnit();
		GetCharID();
		ThirdUpgradeBasic(1f);
		SetMoveSpeed(8);
		attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
		damagerAttack1.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
		jumpAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
		gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk * 2));
		jumpJumpDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
		spellDamager.InitKnockback2(this, Mathf.RoundToInt(thirdArcAtk * 2.5f));
		wfsSpellCD = new WaitForSeconds(25f);
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		if (currentState == 0 && HpLessThan(0.5f))
		{
			currentState = 1;
		}
		// Phase 0 cycles 0, 1, 2, 3. Phase 1 cycles 0, 4, 3, 1, 2, and any other value, including
		// 5 after a spell, restarts at 0.
		if (currentState == 0)
		{
			if (actionSelect == 0)
			{
				actionSelect = 1;
			}
			else if (actionSelect == 1)
			{
				actionSelect = 2;
			}
			else if (actionSelect == 2)
			{
				actionSelect = 3;
			}
			else
			{
				actionSelect = 0;
			}
		}
		else if (currentState == 1)
		{
			if (spellEnable)
			{
				StartCoroutine(SpellCD());
				actionSelect = 5;
			}
			else if (actionSelect == 0)
			{
				actionSelect = 4;
			}
			else if (actionSelect == 4)
			{
				actionSelect = 3;
			}
			else if (actionSelect == 3)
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
			LookAtTarget(AlertTarget);
			PlayAttack();
			break;
		case 1:
			moveAttackFirst = false;
			LookAtTarget(AlertTarget);
			PlayMoveAttack();
			Bulwark = true;
			break;
		case 2:
			LookAtTarget(AlertTarget);
			PlayAttack_1();
			break;
		case 3:
			// Beyond 5 units the boss walks to 4 units short of the target, dashes at step 2, then
			// jumps; closer in it jumps straight up 2.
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
		case 4:
			jumpJumpCount = 0;
			LookAtTarget(AlertTarget);
			PlayJumpJump();
			break;
		case 5:
			LookAtTarget(AlertTarget);
			PlaySpell();
			break;
		}
	}

	public override void UpdateAction()
	{
		if (currentAction == Action.moveAttack)
		{
			if (actionStep == 0)
			{
				if (DashTowardsPlayer(3, 1.5f))
				{
					currentAction = Action.none;
					Bulwark = false;
					PlayIdle();
				}
			}
			else if (actionStep == 1 && StraightTowardsV2(actionPoint, 1.5f, 0f))
			{
				currentAction = Action.none;
				Bulwark = false;
				PlayIdle();
			}
		}
		else if (currentAction == Action.jumpAttack)
		{
			// The boss rises to the point, plays the attack, and drops by (2, -2) at step 1 before
			// PlayJumpAttack_1 takes over.
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					PlayJumpAttack();
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2f, Target.self, -2f, 1, Action.jumpAttack);
				}
			}
			else if (actionStep == 1)
			{
				if (StraightTowardsV2(actionPoint, 1f, 0f))
				{
					currentAction = Action.none;
					PlayJumpAttack_1();
				}
			}
			else if (actionStep == 2 && DashTowardsPlayer(-4, 1f))
			{
				PlayJump();
				ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2f, Target.self, 2f, 0, Action.jumpAttack);
			}
		}
		else if (currentAction == Action.jumpJump && actionStep == 0)
		{
			// Each finished 15-unit pass adds one to the count and replays PlayJumpJump, so
			// AnimJumpJumpIn either starts another pass or lands the boss.
			if (StraightTowardsV2(actionPoint, 3f, 0f))
			{
				jumpJumpCount++;
				currentAction = Action.none;
				PlayJumpJump();
			}
		}
	}

	protected override void GetDamageAnim()
	{
		if (charState == CharState.oraora)
		{
			PlayDamageRandom();
		}
	}

	private void AnimMoveOut()
	{
		base.transform.position = outP;
	}

	private void AnimAttackFire()
	{
		gunnerJumpAttack.Fire(isFacingRight, null);
	}

	private void AnimAttack1Clear()
	{
		damagerAttack1.ClearIgnoreList();
	}

	private void AnimMoveAttack()
	{
		if (!moveAttackFirst)
		{
			moveAttackFirst = true;
			// When facing the target, the boss heads for an offset of 2 from it at step 0; when
			// facing away, it moves 4 from itself at step 1.
			if (IsFacingV2(AlertTarget.transform.position))
			{
				ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 2f, Target.self, 0f, 0, Action.moveAttack);
			}
			else
			{
				ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 4f, Target.self, 0f, 1, Action.moveAttack);
			}
		}
	}

	private void AnimJumpAttackFire()
	{
		gunnerJumpAttack.Fire(isFacingRight, null);
	}

	private void AnimJumpJumpIn()
	{
		// At count 2 the boss is placed at jumpJumpV2 and grounded. Otherwise it appears 6 units
		// from the target at the target's height; a target at x 20 puts it at 14.
		if (jumpJumpCount == 2)
		{
			base.transform.position = jumpJumpV2;
			PlayGround();
			return;
		}
		float targetX = AlertTarget.transform.position.x;
		if (targetX > outP.x)
		{
			base.transform.position = new Vector2(targetX - 6f, AlertTarget.transform.position.y);
		}
		else
		{
			base.transform.position = new Vector2(targetX + 6f, AlertTarget.transform.position.y);
		}
		LookAtTarget(AlertTarget);
	}

	private void AnimJumpJumpMove()
	{
		PlayJumpJump_1();
		ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 15f, Target.self, 0f, 0, Action.jumpJump);
	}

	private void AnimSpellIn()
	{
		float targetX = AlertTarget.transform.position.x;
		if (targetX > outP.x)
		{
			base.transform.position = new Vector2(targetX - 2f, 4f);
		}
		else
		{
			base.transform.position = new Vector2(targetX + 2f, 4f);
		}
		LookAtTarget(AlertTarget);
	}

	private void AnimSpellFire()
	{
		// Fires once in each direction, whatever the facing.
		gunnerJumpAttack.Fire(true, null);
		gunnerJumpAttack.Fire(false, null);
	}

	public override void BossIntroEnter()
	{
		// charID 0 has its own intro clip and dialogue; every other charID shares the default
		// pair.
		if (charID == 0)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
			Singleton<DialogueBox>.Instance.StartDialogue(232);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
			Singleton<DialogueBox>.Instance.StartDialogue(230);
		}
		PlayIntro();
	}

	private void Victory()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
		Singleton<DialogueBox>.Instance.StartDialogue(231);
		currentAction = Action.none;
		PlayVictory();
		base.transform.position = new Vector2(base.transform.position.x, initPosition.y);
	}

	public override void Deathrattle()
	{
		if (LevelManager.onVictory != null)
		{
			LevelManager.onVictory();
		}
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
		Singleton<DialogueBox>.Instance.StartDialogue(235);
		KnockbackLookAtMe();
	}
}
