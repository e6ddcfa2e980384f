/*
 * Drives a boss with three HP phases. Above 75% it rotates attack, jump attack, move attack and
 * jump-jump. Below 75% it changes BGM and casts a spell whenever spellEnable is set. The first
 * decision below 50% starts a three-leg spell sequence. AutoDecision starts each action, and
 * UpdateAction steps its move; on arrival it clears currentAction and plays the next animation,
 * whose Anim handler queues the next leg with a higher actionStep. The counters attackTimes and
 * jumpAttackTimes are reset in AutoDecision and advanced by the Anim handlers. All damage values
 * come from Upgrade.
 */
using UnityEngine;

public class AIHighDio : AI
{
	[Header("HighDio")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private GunnerVelocity gunnerIntro;

	private int attackTimes;

	[SerializeField]
	private Damager attackDamager;

	[SerializeField]
	private Damager moveAttackDamager;

	[SerializeField]
	private GunnerVelocityDmg gunnerMoveAttack;

	[SerializeField]
	private GunnerVelocityDmg gunnerJumpAttack;

	[SerializeField]
	private GunnerVelocityDmg gunnerJumpAttack1;

	private int jumpAttackTimes;

	[SerializeField]
	private GunnerVelocityDmg gunnerJumpJump;

	[SerializeField]
	private AudioClip jumpJumpSE;

	[SerializeField]
	private SimpleObjectPooler poolerJumpJump;

	private GameObject jumpJumpGo;

	private int jumpJumpGoDmg;

	[SerializeField]
	private GunnerVelocityDmg gunnerSpell;

	[SerializeField]
	private Transform[] knifeGun;

	private int spellSE;

	[SerializeField]
	private Damager spell1Damager;

	[SerializeField]
	private GameObject death2Effect;

	[SerializeField]
	private Transform death2Transform;

	/// <summary>
	/// Left, centre and right stops at y 4. The move attack gathers at the centre, then crosses
	/// toward the far side.
	/// </summary>
	private readonly Vector2[] moveAttackPoints = new Vector2[3]
	{
		new Vector2(1f, 4f),
		new Vector2(12.5f, 4f),
		new Vector2(24f, 4f)
	};

	/// <summary>
	/// AnimMoveOut moves the boss to this fixed point, 30 units up at the centre x.
	/// </summary>
	private readonly Vector2 outP = new Vector2(12.5f, 30f);

	private void Start()
	{
		GetCharID();
		// charID 7 skips PlayIntro1 here, and BossIntroEnter gives it a separate intro.
		if (charID != 7)
		{
			PlayIntro1();
		}
	}

	protected override void Upgrade()
	{
		SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(26));
		ThirdUpgradeBasic(1.2f);
		SetMoveSpeed(15);
		// Example with thirdArcAtk 100: attack 50, dash damager, move-attack shot and jump-jump
		// shot 150, jump shots 50, jump-jump ground blast 250, spell knives 20, spell1 500.
		attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
		moveAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
		gunnerMoveAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
		gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
		gunnerJumpAttack1.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
		gunnerJumpJump.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
		jumpJumpGoDmg = Mathf.RoundToInt(thirdArcAtk * 2.5f);
		gunnerSpell.Init(Mathf.RoundToInt(thirdArcAtk * 0.2f));
		spell1Damager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 5));
		wfsSpellCD = new WaitForSeconds(20f);
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		if (currentState == 0 && HpLessThan(0.75f))
		{
			PersistentSingleton<SoundManager>.Instance.PlayBGM("最終決戦");
			currentState = 1;
			// -1 matches no action branch, so this decision starts nothing. The next decision
			// falls to the else case and restarts the rotation at 0.
			actionSelect = -1;
		}
		else if (currentState == 1 && HpLessThan(0.5f))
		{
			// This transition happens once, because currentState becomes 2. Action 5 runs the
			// spell sequence through actionStep 0, 1 and 2.
			SpellCDStop();
			currentState = 2;
			actionSelect = 5;
		}
		else if (currentState >= 1 && spellEnable)
		{
			SpellCDStop();
			actionSelect = 4;
		}
		else if (actionSelect == 0)
		{
			// Outside phase changes and spells, the order is 0→2→1→3→0. Any other value, including
			// 4, 5 and -1, returns to 0.
			actionSelect = 2;
		}
		else if (actionSelect == 1)
		{
			actionSelect = 3;
		}
		else if (actionSelect == 2)
		{
			actionSelect = 1;
		}
		else
		{
			actionSelect = 0;
		}
		if (actionSelect == 0)
		{
			// AnimAttackExit repeats the attack while attackTimes < currentState + 1, giving one
			// attack in state 0, two in state 1 and three in state 2.
			attackTimes = 0;
			PlayAttack();
		}
		else if (actionSelect == 1)
		{
			// Near the centre stop, the boss jumps first (step 0) and then gathers at the centre
			// (step 1) before PlayMoveAttack. Farther away, it plays the move attack from where it
			// stands.
			if (DistanceAbsX(moveAttackPoints[1]) < 7f)
			{
				LookAtVector2(moveAttackPoints[1]);
				PlayJump();
				ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -5f, Target.self, 3f, 0, Action.moveAttack);
			}
			else
			{
				LookAtTarget(AlertTarget);
				PlayMoveAttack();
			}
		}
		else if (actionSelect == 2)
		{
			// The jump attack runs three legs. Step 0 rises with offset (-3, 5), step 1 uses (5,
			// 2) and step 2 uses (2, -7) to land. Each leg ends in PlayJumpAttack until the last,
			// which plays PlayGround.
			jumpAttackTimes = 0;
			PlayJump();
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -3f, Target.self, 5f, 0, Action.jumpAttack);
		}
		else if (actionSelect == 3)
		{
			LookAtTarget(AlertTarget);
			// The shot fires as the move starts. AnimJumpJumpMove then places the boss 5 above the
			// floor at the target's x, and AnimJumpJumpSlam drops it 5, landing at initPosition.y.
			gunnerJumpJump.Fire(isFacingRight);
			PlayJumpJump();
		}
		else if (actionSelect == 4)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
			Singleton<DialogueBox>.Instance.StartDialogue(415);
			LookAtTarget(AlertTarget);
			PlaySpell();
		}
		else if (actionSelect == 5)
		{
			PlayJump();
			// Step 0 rises 6 toward the target's x. PlaySpell1 follows on arrival, and
			// AnimSpell1Exit then queues step 1.
			ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0f, Target.self, 6f, 0, Action.spell);
		}
	}

	public override void UpdateAction()
	{
		if (currentAction == Action.moveAttack)
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint))
				{
					// Step 1 stays on the side of the centre where the jump ended, passing stop 0
					// or stop 2 with the centre. AnimMoveAttackMove later sends the dash (step 2)
					// toward the opposite side's stop.
					if (base.transform.position.x < moveAttackPoints[1].x)
					{
						ActionMoveTowardsV2(moveAttackPoints[1], Action.none, moveAttackPoints[0], 1, Action.moveAttack);
					}
					else
					{
						ActionMoveTowardsV2(moveAttackPoints[1], Action.none, moveAttackPoints[2], 1, Action.moveAttack);
					}
				}
			}
			else if (actionStep == 1)
			{
				if (JumpTowardsV2(actionPoint))
				{
					currentAction = Action.none;
					PlayMoveAttack();
				}
			}
			else if (actionStep == 2 && StraightTowardsV2(actionPoint, 2f, 0f))
			{
				currentAction = Action.none;
				PlayIdle();
			}
		}
		else if (currentAction == Action.jumpAttack)
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint))
				{
					currentAction = Action.none;
					PlayJumpAttack();
				}
			}
			else if (actionStep == 1)
			{
				if (JumpTowardsV2(actionPoint))
				{
					currentAction = Action.none;
					PlayJumpAttack();
				}
			}
			else if (actionStep == 2 && JumpTowardsV2(actionPoint))
			{
				currentAction = Action.none;
				PlayGround();
				// Landing at step 2 plays PlayGround and also spawns the shared ground effect at
				// the boss's feet.
				Singleton<CommonEffectGunner>.Instance.Ground(base.transform.position);
			}
		}
		else if (currentAction == Action.jumpJump)
		{
			if (actionStep == 0 && StraightTowardsV2(actionPoint, 2f, 0f))
			{
				currentAction = Action.none;
				PlayGround();
				PersistentSingleton<SoundManager>.Instance.PlaySE(jumpJumpSE, base.transform.position);
				// The blast is spawned at the pooler's transform, and its damage is set before
				// activation.
				jumpJumpGo = poolerJumpJump.GetPooledGameObject();
				jumpJumpGo.transform.position = poolerJumpJump.transform.position;
				jumpJumpGo.GetComponent<DamagerSetDmg>().SetDmg(jumpJumpGoDmg);
				jumpJumpGo.SetActive(true);
			}
		}
		else if (currentAction == Action.spell)
		{
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint))
				{
					currentAction = Action.none;
					PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
					Singleton<DialogueBox>.Instance.StartDialogue(420);
					PlaySpell1();
				}
			}
			else if (actionStep == 1)
			{
				if (JumpTowardsV2(actionPoint))
				{
					currentAction = Action.none;
					// The boss is placed 12 above the floor at the player's x. The -12 offset
					// queued by AnimSlam then brings it straight down to initPosition.y.
					base.transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 12f);
					PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[8]);
					Singleton<DialogueBox>.Instance.StartDialogue(421);
					PlaySlam();
				}
			}
			else if (actionStep == 2 && StraightTowardsV2(actionPoint, 2f, 0f))
			{
				currentAction = Action.none;
				// The effect is instantiated rather than pooled, at death2Transform's position.
				Object.Instantiate(death2Effect, death2Transform.position, Quaternion.identity);
				CameraShake(0.5f, 0.2f);
				PlayGround();
			}
		}
	}

	public override void GetDamageDash()
	{
		DashDamage(moveAttackDamager);
	}

	private void AnimMoveOut()
	{
		base.transform.position = outP;
	}

	private void AnimIntro()
	{
		gunnerIntro.Fire(isFacingRight);
	}

	private void AnimAttackMove()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
		// Random.Range with ints excludes the max, so the offset is -4 to 3. The result is clamped
		// to init.x-19 through init.x+3; for example, a target at init.x+2 with a roll of 3 lands
		// at init.x+3.
		float x = Mathf.Clamp(AlertTarget.transform.position.x + Random.Range(-4, 4), initPosition.x - 19f, initPosition.x + 3f);
		base.transform.position = new Vector2(x, initPosition.y);
		LookAtTarget(AlertTarget);
	}

	private void AnimAttackExit()
	{
		attackTimes++;
		if (attackTimes < currentState + 1)
		{
			PlayAttack();
		}
	}

	private void AnimClearIgnoreList()
	{
		attackDamager.ClearIgnoreList();
	}

	private void AnimMoveAttackFire()
	{
		// The move-attack projectile fires only from state 1 onward; in state 0 the move attack is
		// melee only.
		if (currentState > 0)
		{
			gunnerMoveAttack.Fire(isFacingRight);
		}
	}

	private void AnimMoveAttackMove()
	{
		if (base.transform.position.x < moveAttackPoints[1].x)
		{
			ActionMoveTowardsV2(moveAttackPoints[1], Action.none, moveAttackPoints[2], 2, Action.moveAttack);
		}
		else
		{
			ActionMoveTowardsV2(moveAttackPoints[1], Action.none, moveAttackPoints[0], 2, Action.moveAttack);
		}
	}

	private void AnimJumpAttackShoot()
	{
		// When facing the target, the shot is aimed at its transform. Otherwise the second gunner
		// fires straight ahead.
		if (IsFacingV2(AlertTarget.transform.position))
		{
			gunnerJumpAttack.Fire(isFacingRight, AlertTarget.transform);
		}
		else
		{
			gunnerJumpAttack1.Fire(isFacingRight);
		}
	}

	private void AnimJumpAttackJump()
	{
		jumpAttackTimes++;
		PlayJump();
		// The first call queues step 1 (offset 5, 2); each later call queues step 2 (offset 2,
		// -7), the landing leg.
		if (jumpAttackTimes == 1)
		{
			ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5f, Target.self, 2f, 1, Action.jumpAttack);
		}
		else
		{
			ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 2f, Target.self, -7f, 2, Action.jumpAttack);
		}
	}

	private void AnimJumpJumpMove()
	{
		base.transform.position = new Vector2(AlertTarget.transform.position.x, initPosition.y + 5f);
	}

	private void AnimJumpJumpSlam()
	{
		ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 0f, Target.self, -5f, 0, Action.jumpJump);
	}

	private void AnimSpellMap()
	{
		MapTheWorld(5f);
		PlayerBeTheWorld(5f);
	}

	private void AnimSpellSE()
	{
		if (spellSE == 0)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSEwfs(bossSE[6], 8.5f);
			Singleton<DialogueBox>.Instance.StartDialogue(416);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSEwfs(bossSE[7], 6f);
			Singleton<DialogueBox>.Instance.StartDialogue(418);
		}
	}

	private void AnimSpellFire()
	{
		// The single gunnerSpell is moved to each knifeGun position in turn before it fires, so
		// each transform gets one shot.
		for (int i = 0; i < knifeGun.Length; i++)
		{
			gunnerSpell.transform.position = knifeGun[i].position;
			gunnerSpell.Fire(isFacingRight);
		}
	}

	private void AnimSpell1Exit()
	{
		PlayJump();
		ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0f, Target.self, 6f, 1, Action.spell);
	}

	private void AnimSlam()
	{
		ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 0f, Target.self, -12f, 2, Action.spell);
	}

	public override void BossIntroEnter()
	{
		if (charID == 7)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
			Singleton<DialogueBox>.Instance.StartDialogue(413);
			PlayIntro2();
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSEwfs(bossSE[0], 11f);
			Singleton<DialogueBox>.Instance.StartDialogue(410);
			PlayIntro();
		}
	}

	public override void Deathrattle()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
		Singleton<DialogueBox>.Instance.StartDialogue(414);
		// y returns to initPosition.y, so the boss does not stay airborne when it dies mid-jump.
		base.transform.position = new Vector2(base.transform.position.x, initPosition.y);
		LevelManager.onVictory?.Invoke();
	}
}
