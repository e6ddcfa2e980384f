/*
 * Runs a boss that cycles a fireball, a move attack and alternating jump attacks. From half health
 * it also casts a timed spell that hops between fixed arena points, firing three volleys before a
 * falling slam. AutoDecision picks the move, UpdateAction advances the queued movement by
 * actionStep, and the Anim handlers fire shots and start each spell leg. While enabled it listens
 * to LevelManager.onLose to play a victory pose.
 */
using System;
using UnityEngine;

public class AIAvdol : AI
{
	/// <summary>
	/// Spell points: 0 and 1 are the lower corners, 2 the middle perch, 3 and 4 the upper corners.
	/// Point 5 is the top centre the fall starts from, and 6 is where it lands.
	/// </summary>
	private readonly Vector2[] spellV2 = new Vector2[7]
	{
		new Vector2(2.5f, 4f),
		new Vector2(22.5f, 4f),
		new Vector2(12.5f, 10f),
		new Vector2(2.5f, 17f),
		new Vector2(22.5f, 17f),
		new Vector2(12.5f, 17f),
		new Vector2(12.5f, 4f)
	};

	/// <summary>
	/// Decides the third move of each cycle: true picks the jump attack (2), false the jump-jump
	/// (3).
	/// </summary>
	private bool JRorJJ = true;

	[Header("Avdol")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private AudioClip[] bossAction;

	[SerializeField]
	private GunnerVelocityDmg gunnerFireBall;

	[SerializeField]
	private Damager moveAttackDamager;

	[SerializeField]
	private Damager jumpAttackDamager;

	[SerializeField]
	private SimpleObjectPooler fireCandlePooler;

	private int jumpJumpDmg;

	[SerializeField]
	private GunnerVelocityDmg gunnerFireAnkh;

	private int spellTimes;

	private bool moveToLeft;

	[SerializeField]
	private Damager fallDamager;

	[SerializeField]
	private Damager slamDamager;

	[SerializeField]
	private GameObject josGO;

	private void OnEnable()
	{
		LevelManager.onLose += new System.Action(Victory);
	}

	private void OnDisable()
	{
		// Delegate removal matches by target and method, so this new instance removes the one
		// added in OnEnable.
		LevelManager.onLose -= new System.Action(Victory);
	}

	/// <summary>
	/// With thirdArcAtk 10 the rounded values are: fireball 8, move attack 16, jump attack and ankh
	/// 18, fire candle 15, fall 10, slam 25.
	/// </summary>
	protected override void Upgrade()
	{
		base.SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(0));
		base.GetCharID();
		if (charID == 7)
		{
			josGO.SetActive(false);
		}
		Iam3rdUnit();
		wfsSpellCD = new WaitForSeconds(20f);
		base.ThirdUpgradeBasic(0.8f);
		base.SetMoveSpeed(8);
		gunnerFireBall.Init(Mathf.RoundToInt(thirdArcAtk * 0.8f));
		moveAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.6f));
		jumpAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.8f));
		jumpJumpDmg = Mathf.RoundToInt(thirdArcAtk * 1.5f);
		gunnerFireAnkh.Init(Mathf.RoundToInt(thirdArcAtk * 1.8f));
		fallDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk));
		slamDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 2.5f));
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		// Rage starts silently, and the same call may already cast the spell.
		if (currentState == State.normal && base.HpLessThan(0.5f))
		{
			currentState = State.rage;
		}
		if (currentState == State.rage && spellEnable)
		{
			StartCoroutine(SpellCD());
			actionSelect = 4;
		}
		else
		{
			if (actionSelect == 0)
			{
				actionSelect = 1;
			}
			else if (actionSelect == 1)
			{
				// The cycle runs 0, 1, 2, 0, 1, 3, 0, and a spell (4) falls back to 0.
				actionSelect = (JRorJJ ? 2 : 3);
				JRorJJ = !JRorJJ;
			}
			else
			{
				actionSelect = 0;
			}
		}
		switch (actionSelect)
		{
		case 0:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
			LookAtTarget(AlertTarget);
			PlayAttack();
			break;
		case 1:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
			LookAtTarget(AlertTarget);
			PlayMoveAttack();
			break;
		case 2:
			PlayJump();
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 2f, Target.self, 4f, 0, Action.jumpAttack);
			break;
		case 3:
			PlayJump();
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1f, Target.self, 3f, 0, Action.jumpJump);
			break;
		case 4:
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[3]);
			PlaySpell();
			break;
		}
	}

	public override void UpdateAction()
	{
		switch (currentAction)
		{
		case Action.jumpAttack:
		{
			if (actionStep == 0)
			{
				if (!JumpTowardsV2(actionPoint))
				{
					break;
				}
				PlayJumpAttack();
				// The dive ends 4 below the top of the jump. It moves 5 along x when the target is
				// within 3 units or behind, and otherwise reaches the target's own x.
				if (IsFacingV2(AlertTarget.transform.position))
				{
					if (Mathf.Abs(base.transform.position.x - AlertTarget.transform.position.x) < 3f)
					{
						ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5f, Target.self, -4f, 1, Action.jumpAttack);
					}
					else
					{
						ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.alertTarget, 0f, Target.self, -4f, 1, Action.jumpAttack);
					}
				}
				else
				{
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5f, Target.self, -4f, 1, Action.jumpAttack);
				}
			}
			else if (actionStep == 1 && StraightTowardsV2(actionPoint, 1f, 0f))
			{
				currentAction = Action.none;
				PlayGround();
			}
			break;
		}
		case Action.jumpJump:
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint))
				{
					PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[2]);
					PlayJumpJump();
					// The candle is placed and initialised before SetActive(true), so it becomes
					// active at the boss position with its target and damage set.
					GameObject pooledGameObject = fireCandlePooler.GetPooledGameObject();
					pooledGameObject.transform.position = base.transform.position;
					pooledGameObject.GetComponent<BulletLinearTowards>().Init(2, AlertTarget.transform, jumpJumpDmg);
					pooledGameObject.SetActive(true);
					ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -1f, Target.self, -3f, 1, Action.jumpJump);
				}
			}
			else if (actionStep == 1 && JumpTowardsV2(actionPoint))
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
				if (JumpTowardsV2(actionPoint, 2f))
				{
					if (moveToLeft)
					{
						ActionMoveTowardsV2(spellV2[0], Action.none, spellV2[0], 1, Action.spell);
					}
					else
					{
						ActionMoveTowardsV2(spellV2[1], Action.none, spellV2[1], 1, Action.spell);
					}
				}
			}
			else if (actionStep == 1)
			{
				// Reaching a corner moves to step 2, which on the next update halts movement and
				// starts the volley facing the middle perch.
				if (JumpTowardsV2(actionPoint, 2f))
				{
					actionStep = 2;
				}
			}
			else if (actionStep == 2)
			{
				currentAction = Action.none;
				LookAtVector2(spellV2[2]);
				PlaySpell_1();
			}
			else if (actionStep == 3)
			{
				if (JumpTowardsV2(actionPoint, 2f))
				{
					// After the third volley the boss reappears at the top centre and falls to
					// point 6, where step 4 plays the slam.
					base.transform.position = spellV2[5];
					PlayFall();
					ActionMoveTowardsV2(spellV2[6], Action.none, spellV2[6], 4, Action.spell);
				}
			}
			else if (actionStep == 4 && JumpTowardsV2(actionPoint, 2f))
			{
				currentAction = Action.none;
				PlaySlam();
			}
			break;
		}
		}
	}

	/// <summary>
	/// Damage reactions play only in the oraora state.
	/// </summary>
	protected override void GetDamageAnim()
	{
		if (charState == CharState.oraora)
		{
			PlayDamageRandom();
		}
	}

	private void AnimAttack()
	{
		gunnerFireBall.Fire(isFacingRight);
	}

	private void AnimSpell()
	{
		// moveToLeft is true when the boss is right of the perch's x of 12.5, sending it to the
		// opposite lower corner.
		moveToLeft = base.transform.position.x - spellV2[2].x > 0f;
		spellTimes = 0;
		PlayJump();
		ActionMoveTowardsV2(spellV2[2], Action.none, spellV2[2], 0, Action.spell);
	}

	private void AnimSpellAttack()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[4]);
		gunnerFireAnkh.Fire(isFacingRight);
	}

	private void AnimSpellEnd()
	{
		// After volleys one and two the boss returns to the perch and picks the corner opposite
		// its current one. Starting right of centre, it fires from left, right and left, then
		// climbs to the upper corner on that last side.
		spellTimes++;
		PlayJump();
		if (spellTimes == 3)
		{
			if (moveToLeft)
			{
				ActionMoveTowardsV2(spellV2[3], Action.none, spellV2[3], 3, Action.spell);
			}
			else
			{
				ActionMoveTowardsV2(spellV2[4], Action.none, spellV2[4], 3, Action.spell);
			}
		}
		else
		{
			moveToLeft = base.transform.position.x - spellV2[2].x > 0f;
			ActionMoveTowardsV2(spellV2[2], Action.none, spellV2[2], 0, Action.spell);
		}
	}

	public override void BossIntroEnter()
	{
		if (charID == 7)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
			Singleton<DialogueBox>.Instance.StartDialogue(19);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
			Singleton<DialogueBox>.Instance.StartDialogue(16);
		}
		PlayIntro();
	}

	private void Victory()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
		currentAction = Action.none;
		LookAtTarget(AlertTarget);
		PlayVictory();
		// Besides this snap to the starting height, Victory halts any queued movement and faces
		// the target.
		base.transform.position = new Vector2(base.transform.position.x, initPosition.y);
	}

	public override void Deathrattle()
	{
		LevelManager.onVictory?.Invoke();
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
		Singleton<DialogueBox>.Instance.StartDialogue(17);
		KnockbackLookAtMe();
	}
}
