/*
 * Runs a boss fight. Whenever DecAction allows, AutoDecision picks the next move from a fixed
 * rotation. UpdateAction then advances that move one step each time a movement helper reports
 * arrival. Steps chain through ActionMoveTowardsTargetOffsetBoss or
 * ActionMoveTowardsTargetOffsetNL, whose last two arguments are the actionStep and Action that
 * UpdateAction branches on next. A move ends by setting currentAction to none and playing an
 * animation. The private Anim methods reposition the boss, fire jumpJumpGunner, and use groundType
 * to queue spell hops after a landing.
 */
using UnityEngine;

public class AIAkaza : AI
{
	[Header("AIAkaza")]
	[SerializeField]
	private AudioClip[] bossSE;
	[SerializeField]
	private Damager dashDamager;
	[SerializeField]
	private GunnerVelocityDmg jumpJumpGunner;

	/// <summary>
	/// Set just before PlayGround during the spell move and read by AnimGround: 0 queues spell step
	/// 2, 1 queues step 4, and -1 queues nothing. AnimGround resets it after each use so the final
	/// landing queues no extra hop.
	/// </summary>
	private int groundType = -1;

	private Vector2 outPoint = new Vector2(12.5f, 15f);

	/// <summary>
	/// X value that AnimJumpAttackOn and AnimJumpAttackOn1 compare the target against to choose
	/// which side of it the boss reappears on.
	/// </summary>
	private float midPX = 12.5f;

	/// <summary>
	/// Pairing this subscription with the removal in OnDisable keeps a disabled boss from reacting
	/// to a lost level.
	/// </summary>
	private void OnEnable()
	{
		LevelManager.onLose += Victory;
	}

	private void OnDisable()
	{
		LevelManager.onLose -= Victory;
	}

	/// <summary>
	/// Damage scales off thirdArcAtk after ThirdUpgradeBasic; for example, thirdArcAtk 10 gives the
	/// dash damager 20 and jumpJumpGunner 5.
	/// </summary>
	protected override void Upgrade()
	{
		SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(39));
		GetCharID();
		Iam3rdUnit();
		toDoRunAway = true;
		ThirdUpgradeBasic(1f);
		SetMoveSpeed(8);
		dashDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2));
		jumpJumpGunner.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
	}

	public override void AutoDecision()
	{
		// Moving runAwayStep from 1 to 2 makes this run once: the boss faces a point 10 units
		// right of its start and runs there.
		if (runAwayStep == 1)
		{
			runAwayStep = 2;
			deathP = new Vector2(initPosition.x + 10f, initPosition.y);
			LookAtVector2(deathP);
			PlayMove();
			StartCoroutine(RunAway(2f));
		}
		if (!DecAction)
		{
			return;
		}
		// Crossing below 70% HP switches to the second rotation once; setting actionSelect to -2
		// makes its first pick case 1, the phase intro.
		if (currentState == 0 && HpLessThan(0.7f))
		{
			currentState = 1;
			actionSelect = -2;
		}
		// Phase 0 cycles 0, 2, 6; any other value restarts at 0.
		if (currentState == 0)
		{
			if (actionSelect == 0)
			{
				actionSelect = 2;
			}
			else if (actionSelect == 2)
			{
				actionSelect = 6;
			}
			else
			{
				actionSelect = 0;
			}
		}
		else if (currentState == 1)
		{
			// Phase 1 goes -2 to 1 once, then 1 falls to the default, giving the loop 0, 3, 2, 5,
			// 4, 6.
			switch (actionSelect)
			{
			case -2:
				actionSelect = 1;
				break;
			case 0:
				actionSelect = 3;
				break;
			case 3:
				actionSelect = 2;
				break;
			case 2:
				actionSelect = 5;
				break;
			case 5:
				actionSelect = 4;
				break;
			case 4:
				actionSelect = 6;
				break;
			default:
				actionSelect = 0;
				break;
			}
		}
		switch (actionSelect)
		{
		case 0:
			// Within 7 units horizontally the attack starts at step 3 with a jump to an offset of
			// (-2, 2); farther away it walks to an offset of 4 and starts at step 0.
			if (DistanceAbsX(AlertTarget.transform.position) < 7f)
			{
				PlayMove_2();
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2f, Target.self, 2f, 3, Action.attack);
			}
			else
			{
				PlayMove();
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 4f, Target.self, 0f, 0, Action.attack);
			}
			break;
		case 1:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
			Singleton<DialogueBox>.Instance.StartDialogue(62);
			PlayIntro1();
			break;
		case 2:
			PlayMove();
			ActionMoveTowardsTargetOffsetNL(Target.reAlertTarget, Action.none, Target.self, 5f, Target.self, 0f, 0, Action.moveAttack);
			break;
		case 3:
			LookAtTarget(AlertTarget);
			PlayJumpAttack();
			break;
		case 4:
			PlayMove_2();
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -7f, Target.self, 4f, 0, Action.jumpJump);
			break;
		case 5:
			PlayAttack_2();
			break;
		case 6:
			PlayMove_2();
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -2f, Target.self, 1f, 0, Action.spell);
			break;
		}
	}

	public override void UpdateAction()
	{
		if (currentAction == Action.attack)
		{
			if (actionStep == 0)
			{
				// Step 0 ends by playing the attack and aiming step 1 10 units ahead; steps 3 and
				// 4 jump up 2 then down 2 before joining that same dash.
				if (DecTowardsV2(actionPoint, moveSpeed, moveSpeed * 2.5f))
				{
					PlayAttack();
					ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 10f, Target.self, 0f, 1, Action.attack);
				}
			}
			else if (actionStep == 1)
			{
				if (DashTowardsPlayer(4, 2.5f))
				{
					currentAction = Action.none;
					PlayAttack_1();
				}
			}
			else if (actionStep == 3)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, -2f, 4, Action.attack);
				}
			}
			else if (actionStep == 4 && JumpTowardsV2(actionPoint, 1f))
			{
				PlayAttack();
				ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 10f, Target.self, 0f, 1, Action.attack);
			}
		}
		else if (currentAction == Action.moveAttack)
		{
			if (actionStep == 0)
			{
				// The move attack walks to its point, jumps to an offset of (2, 2) from the
				// target, drops by (2, -2), then plays the attack while decelerating toward an
				// offset of 5 from the target.
				if (StraightTowardsV2(actionPoint, 2f, 0f))
				{
					PlayMove_1();
					ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 2f, Target.self, 2f, 1, Action.moveAttack);
				}
			}
			else if (actionStep == 1)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2f, Target.self, -2f, 2, Action.moveAttack);
				}
			}
			else if (actionStep == 2)
			{
				if (JumpTowardsV2(actionPoint, 2f))
				{
					PlayMoveAttack();
					ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 5f, Target.self, 0f, 3, Action.moveAttack);
				}
			}
			else if (actionStep == 3 && DecTowardsV2(actionPoint, moveSpeed, moveSpeed * 3f))
			{
				currentAction = Action.none;
			}
		}
		else if (currentAction == Action.jumpAttack)
		{
			// AnimJumpAttack1 sets this step's point at the target's x and 4 below the boss, so
			// this straight move is the drop onto the target.
			if (actionStep == 0 && StraightTowardsV2(actionPoint, 2f, 0f))
			{
				currentAction = Action.none;
				PlayGround();
			}
		}
		else if (currentAction == Action.jumpJump)
		{
			if (actionStep == 0)
			{
				// Each leg stops the action so the next animation drives the sequence, with
				// AnimJumpJumpExit and AnimJumpJump1Exit queuing steps 1 and 2.
				if (JumpTowardsV2(actionPoint, 2f))
				{
					currentAction = Action.none;
					PlayJumpJump();
				}
			}
			else if (actionStep == 1)
			{
				if (JumpTowardsV2(actionPoint, 2f))
				{
					currentAction = Action.none;
					PlayJumpJump_1();
				}
			}
			else if (actionStep == 2 && JumpTowardsV2(actionPoint, 2f))
			{
				currentAction = Action.none;
				PlayGround();
			}
		}
		else
		{
			if (!(currentAction == Action.spell))
			{
				return;
			}
			// The spell move is three hops, each up then down by the same height: 1, 1 and 3.
			// After the first two landings, groundType tells AnimGround which hop to queue. After
			// the last landing, the spell plays below 70% HP; otherwise only the landing plays.
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, -1f, 1, Action.spell);
				}
			}
			else if (actionStep == 1)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					currentAction = Action.none;
					groundType = 0;
					PlayGround();
				}
			}
			else if (actionStep == 2)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, -1f, 3, Action.spell);
				}
			}
			else if (actionStep == 3)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					currentAction = Action.none;
					groundType = 1;
					PlayGround();
				}
			}
			else if (actionStep == 4)
			{
				if (JumpTowardsV2(actionPoint, 1f))
				{
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -4f, Target.self, -3f, 5, Action.spell);
				}
			}
			else if (actionStep == 5 && JumpTowardsV2(actionPoint, 1f))
			{
				currentAction = Action.none;
				if (HpLessThan(0.7f))
				{
					PlaySpell();
				}
				else
				{
					PlayGround();
				}
			}
		}
	}

	/// <summary>
	/// Only the oraora state plays a hit animation here.
	/// </summary>
	protected override void GetDamageAnim()
	{
		if (charState == CharState.oraora)
		{
			PlayDamageRandom();
		}
	}

	public override void GetDamageDash()
	{
		DashDamage(dashDamager);
	}

	private void AnimGround()
	{
		if (groundType == 0)
		{
			PlayMove_2();
			ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, 1f, 2, Action.spell);
		}
		if (groundType == 1)
		{
			PlayMove_2();
			ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -4f, Target.self, 3f, 4, Action.spell);
		}
		groundType = -1;
	}

	private void AnimJumpAttackOff()
	{
		base.transform.position = outPoint;
	}

	/// <summary>
	/// Reappears 1 unit from the target on the midPX side, at start height; a target at x 20 puts
	/// the boss at 19, and a target at x 5 puts it at 6.
	/// </summary>
	private void AnimJumpAttackOn()
	{
		float targetX = AlertTarget.transform.position.x;
		if (targetX > midPX)
		{
			base.transform.position = new Vector2(targetX - 1f, initPosition.y);
		}
		else
		{
			base.transform.position = new Vector2(targetX + 1f, initPosition.y);
		}
		LookAtTarget(AlertTarget);
	}

	/// <summary>
	/// Uses the same side rule, but 5 units out and 4 up; a target at x 20 puts the boss at (15,
	/// initPosition.y + 4).
	/// </summary>
	private void AnimJumpAttackOn1()
	{
		float targetX = AlertTarget.transform.position.x;
		if (targetX > midPX)
		{
			base.transform.position = new Vector2(targetX - 5f, initPosition.y + 4f);
		}
		else
		{
			base.transform.position = new Vector2(targetX + 5f, initPosition.y + 4f);
		}
	}

	private void AnimJumpAttack1()
	{
		ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0f, Target.self, -4f, 0, Action.jumpAttack);
	}

	private void AnimJumpJumpFire()
	{
		// Passes angle type 1 and the target's transform, while AnimAttack2Fire passes type 0 and
		// null.
		jumpJumpGunner.SetShootAngleType(1);
		jumpJumpGunner.Fire(isFacingRight, AlertTarget.transform);
	}

	private void AnimJumpJumpExit()
	{
		PlayMove_2();
		ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, 2f, 1, Action.jumpJump);
	}

	private void AnimJumpJump1Exit()
	{
		PlayMove_2();
		ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -2f, Target.self, -6f, 2, Action.jumpJump);
	}

	private void AnimAttack2Off()
	{
		base.transform.position = outPoint;
	}

	private void AnimAttack2On()
	{
		// Splits at 8 units left of the start position rather than at midPX; the boss lands 5
		// units from the target on the chosen side.
		float targetX = AlertTarget.transform.position.x;
		if (targetX > initPosition.x - 8f)
		{
			base.transform.position = new Vector2(targetX - 5f, initPosition.y);
		}
		else
		{
			base.transform.position = new Vector2(targetX + 5f, initPosition.y);
		}
		LookAtTarget(AlertTarget);
	}

	private void AnimAttack2Fire()
	{
		jumpJumpGunner.SetShootAngleType(0);
		jumpJumpGunner.Fire(isFacingRight, null);
	}

	private void AnimSpellHeal()
	{
		PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[4], base.transform.position);
		HealPart(0.2f);
	}

	public override void BossIntroEnter()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
		Singleton<DialogueBox>.Instance.StartDialogue(60);
		PlayIntro();
	}

	private void Victory()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
		Singleton<DialogueBox>.Instance.StartDialogue(64);
		currentAction = Action.none;
		PlayVictory();
		// Resetting y to initPosition.y puts a boss caught mid-jump back at its starting height
		// for the victory pose.
		base.transform.position = new Vector2(base.transform.position.x, initPosition.y);
	}

	public override void Deathrattle()
	{
		if (LevelManager.onVictory != null)
		{
			LevelManager.onVictory();
		}
		// charID 5 gets its own defeat clip and dialogue; every other charID shares the default
		// pair.
		if (charID == 5)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
			Singleton<DialogueBox>.Instance.StartDialogue(63);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
			Singleton<DialogueBox>.Instance.StartDialogue(61);
		}
		KnockbackLookAtMe();
	}
}
