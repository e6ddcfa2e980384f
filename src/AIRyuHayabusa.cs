/*
 * Boss AI that picks one of several attack patterns and then drives it as a chain of numbered
 * movement steps until it comes back to idle. AutoDecision does nothing until DecAction is set,
 * chooses an action at random and, once HP falls below half, switches for good to state 1, where a
 * ready spell takes priority. A chosen action either plays its animation at once when the target
 * is close, or issues a movement order carrying an Action and a step number. UpdateAction then
 * advances that order: each arrival issues the next order or ends the chain. The Anim methods play
 * sounds, fire projectiles, reuse one star projectile and, for the spell, keep a damager on and
 * the boss invulnerable for three seconds.
 */
using System.Collections;
using UnityEngine;

public class AIRyuHayabusa : AI
{
	#region upgrade
	[Header("AIRyuHayabusa")]
	[SerializeField] private AudioClip[] bossSE;

	[SerializeField] private Damager damagerAttack;
	[SerializeField] private Damager damagerAttack1;

	[SerializeField] private GameObject aiRyuHayabusaStarGO;
	private AIRyuHayabusaStar aIRyuHayabusaStar;
	private int moveAttackDmg;

	[SerializeField] private GunnerVelocityDmg gunnerJumpAttack;
	[SerializeField] private GunnerVelocityDmg gunnerJumpJump;

	[SerializeField] private Damager damagerSpell;

	/// <summary>
	/// Every damage source gets round(thirdArcAtk * 1.5); for example, thirdArcAtk 10 gives 15. The
	/// spell damager starts switched off and is switched on by SpellExit.
	/// </summary>
	protected override void Upgrade()
	{
		SetHpSlider(SliderBoss.Instance.InitHpSlider(25));           // HP

		ThirdUpgradeBasic(1.0f);          // Atk, Spd, Def

		SetMoveSpeed(8);

		damagerAttack.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
		damagerAttack1.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));

		// Kept in a field because the star may not exist yet; it is handed over on each StartMove
		// call.
		moveAttackDmg = Mathf.RoundToInt(thirdArcAtk * 1.5f);

		gunnerJumpAttack.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
		gunnerJumpJump.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));

		damagerSpell.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
		damagerSpell.gameObject.SetActive(false);

		wfsSpellCD = new WaitForSeconds(15.0f);
	}
	#endregion


	#region autoDecision
	/// <summary>
	/// Fixed world positions used as movement destinations: vx15 is the approach point for a high
	/// target, vx17 and vx4 are the two starts of the jumpJump chain, and vx18, vx20 and vx3 are
	/// points partway through the chains.
	/// </summary>
	readonly Vector2 vx15 = new Vector2(15.5f, 4.0f);
	readonly Vector2 vx17 = new Vector2(17.0f, 4.0f);
	readonly Vector2 vx18 = new Vector2(18.0f, 9.0f);
	readonly Vector2 vx20 = new Vector2(20.0f, 12.0f);
	readonly Vector2 vx4 = new Vector2(4.0f, 4.0f);

	readonly Vector2 vx3 = new Vector2(3.0f, 12.0f);
	public override void AutoDecision()
	{
		// BossIntroEnter sets DecAction, so no action is chosen before the intro starts.
		if (DecAction == false)
			return;

		// Nothing in this class sets currentState back to 0, so the switch to state 1 happens
		// once.
		if (currentState == 0 && HpLessThan(0.5f))
		{
			currentState = 1;
		}

		if (currentState == 1)
		{
			// SpellCD is started before the spell is chosen. While spellEnable stays false, state
			// 1 falls back to the random choice.
			if (spellEnable)
			{
				StartCoroutine(SpellCD());
				actionSelect = 4;
			}
			else
			{
				// The int overload of Random.Range leaves out its upper bound, giving 0 to 3.
				// Action 4 can therefore only come from the spell branch.
				actionSelect = Random.Range(0, 4);
			}
		}
		else
		{
			actionSelect = Random.Range(0, 4);
		}


		if (actionSelect == 0)
		{
			// Within 2.5 units horizontally the boss attacks in place. Otherwise it starts
			// Action.attack at step 0, which UpdateAction finishes with a dash and the same
			// attack.
			if (DistanceAbsX(AlertTarget.transform.position) < 2.5f)
			{
				LookAtTarget(AlertTarget);
				if (currentState == 1)
					PlayAttack_1();
				else
					PlayAttack();
			}
			else
			{
				PlayMove();
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0.0f, Target.self, 0.0f, 0, Action.attack);
			}
		}
		else if (actionSelect == 1)
		{
			if (DistanceAbsX(AlertTarget.transform.position) < 5.0f)
			{
				LookAtTarget(AlertTarget);
				PlayMoveAttack();
			}
			else if (AlertTarget.transform.position.y > 8)
			{
				PlayMove();
				ActionMoveTowardsV2(vx15, Action.none, vx15, 10, Action.moveAttack);
			}
			else
			{
				PlayMove();
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0.0f, Target.self, 0.0f, 5, Action.moveAttack);
			}
		}
		else if (actionSelect == 2)
		{
			if (DistanceAbsX(AlertTarget.transform.position) < 5.0f)
			{
				LookAtTarget(AlertTarget);
				PlayJumpAttack();
			}
			else if (AlertTarget.transform.position.y > 8)
			{
				PlayMove();
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, 0.0f, Target.self, 0.0f, 0, Action.jumpAttack);
			}
			else
			{
				PlayMove();
				// Step 1 uses an offset of 8 from the boss itself, which UpdateAction covers with
				// StraightTowardsV2 before jumping.
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 8.0f, Target.self, 0.0f, 1, Action.jumpAttack);
			}
		}
		else if (actionSelect == 3)
		{
			// Which side of x 16 the boss stands on picks the chain: below it goes to vx17 for
			// steps 0 to 5, otherwise to vx4 for steps 10 to 14. Both chains end with PlayJumpJump
			// and a drop of 8.
			if (transform.position.x < 16)
			{
				PlayMove();
				ActionMoveTowardsV2(vx17, Action.none, vx17, 0, Action.jumpJump);
			}
			else
			{
				PlayMove();
				ActionMoveTowardsV2(vx4, Action.none, vx4, 10, Action.jumpJump);
			}
		}
		else if (actionSelect == 4)
		{
			LookAtTarget(AlertTarget);
			PlaySpell();
		}
	}
	#endregion

	#region updateAction
	/// <summary>
	/// Waypoint buffer filled by both fire methods just before it is passed to StartMove.
	/// </summary>
	Vector2[] moveAttackP = new Vector2[4];
	/// <summary>
	/// Each movement helper returns true on arrival. On that frame the branch either issues the
	/// next order with a new step number or sets currentAction to none and plays a final animation,
	/// which ends the chain.
	/// </summary>
	public override void UpdateAction()
	{
		if (currentAction == Action.intro)
		{
			if (actionStep == 0)
			{
				// Step 0 lands the boss 12 units below where BossIntroEnter started it, and
				// SetInitPosition records that spot.
				if (JumpTowardsV2(actionPoint, 2.0f) == true)
				{
					SetInitPosition();
					currentAction = Action.none;
					PlayIntro();
				}
			}
		}
		else if (currentAction == Action.attack)
		{
			if (DashTowardsPlayer(-1, 1.0f) == true)
			{
				currentAction = Action.none;
				if (currentState == 1)
					PlayAttack_1();
				else
					PlayAttack();
			}
		}
		else if (currentAction == Action.moveAttack)
		{
			// Steps 0 and 1 come from AnimMoveAttackMove: a hop 3 up at step 0, then a fall of 3
			// to step 1 and idle.
			if (actionStep == 0)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					PlayFall();
					ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1.0f, Target.self, -3.0f, 1, Action.moveAttack);
				}
			}
			else if (actionStep == 1)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					currentAction = Action.none;
					PlayIdle();
				}
			}
			else if (actionStep == 5)
			{
				if (DashTowardsPlayer(-3, 1.0f) == true)
				{
					currentAction = Action.none;
					PlayMoveAttack();
				}
			}
			else if (actionStep == 10)
			{
				// Steps 10 to 13 go straight to vx15, jump 2.5 up, move 1 across, then jump to
				// vx18 and fire PlayMoveAttack_1 from there.
				if (StraightTowardsV2(actionPoint, 1.0f, 0.0f))
				{
					PlayJump();
					ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0.0f, Target.self, 2.5f, 11, Action.moveAttack);
				}
			}
			else if (actionStep == 11)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					PlayMove_1();
					ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1.0f, Target.self, 0.0f, 12, Action.moveAttack);
				}
			}
			else if (actionStep == 12)
			{
				if (StraightTowardsV2(actionPoint, 1.0f, 0.0f))
				{
					PlayJump();
					ActionMoveTowardsV2(vx18, Action.none, vx18, 13, Action.moveAttack);
				}
			}
			else if (actionStep == 13)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					currentAction = Action.none;
					LookAtTarget(AlertTarget);
					PlayMoveAttack_1();
				}
			}
			else if (actionStep == 14)
			{
				// Step 14 is issued by AnimMoveAttack1Move, a fall to (3, -5) from the high point.
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					currentAction = Action.none;
					PlayIdle();
				}
			}
		}
		else if (currentAction == Action.jumpAttack)
		{
			if (actionStep == 0)
			{
				if (DashTowardsPlayer(-4, 1.0f) == true)
				{
					currentAction = Action.none;
					LookAtTarget(AlertTarget);
					PlayJumpAttack();
				}
			}
			else if (actionStep == 1)
			{
				if (StraightTowardsV2(actionPoint, 1.0f, 0.0f) == true)
				{
					currentAction = Action.none;
					LookAtTarget(AlertTarget);
					PlayJumpAttack();
				}
			}
		}
		else if (currentAction == Action.jumpJump)
		{
			if (actionStep == 0)
			{
				if (StraightTowardsV2(actionPoint, 1.0f, 0.0f))
				{
					PlayJump();
					ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 2.0f, Target.self, 2.5f, 1, Action.jumpJump);
				}
			}
			else if (actionStep == 1)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					PlayMove_1();
					ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 2.0f, Target.self, 0.0f, 2, Action.jumpJump);
				}
			}
			else if (actionStep == 2)
			{
				if (StraightTowardsV2(actionPoint, 1.0f, 0.0f))
				{
					PlayJump();
					ActionMoveTowardsV2(vx18, Action.none, vx18, 3, Action.jumpJump);
				}
			}
			else if (actionStep == 3)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					PlayJump();
					ActionMoveTowardsV2(vx20, Action.none, vx20, 4, Action.jumpJump);
				}
			}
			else if (actionStep == 4)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					// The drop of 8 from vx20 ends at step 5. The second chain does the same from
					// vx3 and ends at step 14.
					PlayJumpJump();
					ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 4.0f, Target.self, -8.0f, 5, Action.jumpJump);
				}
			}
			else if (actionStep == 5)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					currentAction = Action.none;
					PlayIdle();
				}
			}
			else if (actionStep == 10)
			{
				if (StraightTowardsV2(actionPoint, 1.0f, 0.0f))
				{
					PlayJump();
					ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 2.5f, Target.self, 3.5f, 11, Action.jumpJump);
				}
			}
			else if (actionStep == 11)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					PlayMove_2();
					ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0.0f, Target.self, 2.5f, 12, Action.jumpJump);
				}
			}
			else if (actionStep == 12)
			{
				if (StraightTowardsV2(actionPoint, 1.0f, 0.0f))
				{
					PlayJump();
					ActionMoveTowardsV2(vx3, Action.none, vx3, 13, Action.jumpJump);
				}
			}
			else if (actionStep == 13)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					PlayJumpJump();
					ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3.0f, Target.self, -8.0f, 14, Action.jumpJump);
				}
			}
			else if (actionStep == 14)
			{
				if (JumpTowardsV2(actionPoint, 1.0f))
				{
					currentAction = Action.none;
					PlayIdle();
				}
			}
		}

	}
	#endregion

	#region aiMethod
	private void AnimAttackSE()
	{
		SoundManager.Instance.PlayBossSE(bossSE[0]);
	}

	/// <summary>
	/// The four waypoints are mirrored by facing. For example, a boss at (10, 2) facing right gives
	/// (16, 2), (3, 3), (35, 4) and (-15, 5).
	/// </summary>
	private void AnimMoveAttackFire()
	{
		if (isFacingRight)
		{
			moveAttackP[0] = new Vector2(transform.position.x + 6.0f, transform.position.y);
			moveAttackP[1] = new Vector2(transform.position.x - 7.0f, transform.position.y + 1.0f);
			moveAttackP[2] = new Vector2(transform.position.x + 25.0f, transform.position.y + 2.0f);
			moveAttackP[3] = new Vector2(transform.position.x - 25.0f, transform.position.y + 3.0f);
		}
		else
		{
			moveAttackP[0] = new Vector2(transform.position.x - 6.0f, transform.position.y);
			moveAttackP[1] = new Vector2(transform.position.x + 7.0f, transform.position.y + 1.0f);
			moveAttackP[2] = new Vector2(transform.position.x - 25.0f, transform.position.y + 2.0f);
			moveAttackP[3] = new Vector2(transform.position.x + 25.0f, transform.position.y + 3.0f);
		}

		// Only one star is ever held. It is instantiated the first time, then moved back to the
		// boss and reactivated on later fires.
		if (aIRyuHayabusaStar == null)
		{
			GameObject ryHyBs = Instantiate(aiRyuHayabusaStarGO, transform.position, Quaternion.identity);
			aIRyuHayabusaStar = ryHyBs.GetComponent<AIRyuHayabusaStar>();
		}
		else
		{
			aIRyuHayabusaStar.gameObject.transform.position = transform.position;
			aIRyuHayabusaStar.gameObject.SetActive(true);
		}
		aIRyuHayabusaStar.StartMove(moveAttackP[0], moveAttackP[1], moveAttackP[2], moveAttackP[3], moveAttackDmg);
	}

	private void AnimMoveAttackMove()
	{
		PlayJump();
		ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1.0f, Target.self, 3.0f, 0, Action.moveAttack);
	}

	/// <summary>
	/// Same as AnimMoveAttackFire, but the second and third waypoints lie 3 and 6 below the boss,
	/// to aim downward from the high point at vx18.
	/// </summary>
	private void AnimMoveAttack1Fire()
	{
		if (isFacingRight)
		{
			moveAttackP[0] = new Vector2(transform.position.x + 6.0f, transform.position.y);
			moveAttackP[1] = new Vector2(transform.position.x - 7.0f, transform.position.y - 3.0f);
			moveAttackP[2] = new Vector2(transform.position.x + 25.0f, transform.position.y - 6.0f);
			moveAttackP[3] = new Vector2(transform.position.x - 25.0f, transform.position.y + 3.0f);
		}
		else
		{
			moveAttackP[0] = new Vector2(transform.position.x - 6.0f, transform.position.y);
			moveAttackP[1] = new Vector2(transform.position.x + 7.0f, transform.position.y - 3.0f);
			moveAttackP[2] = new Vector2(transform.position.x - 25.0f, transform.position.y - 6.0f);
			moveAttackP[3] = new Vector2(transform.position.x + 25.0f, transform.position.y + 3.0f);
		}

		if (aIRyuHayabusaStar == null)
		{
			GameObject ryHyBs = Instantiate(aiRyuHayabusaStarGO, transform.position, Quaternion.identity);
			aIRyuHayabusaStar = ryHyBs.GetComponent<AIRyuHayabusaStar>();
		}
		else
		{
			aIRyuHayabusaStar.gameObject.transform.position = transform.position;
			aIRyuHayabusaStar.gameObject.SetActive(true);
		}
		aIRyuHayabusaStar.StartMove(moveAttackP[0], moveAttackP[1], moveAttackP[2], moveAttackP[3], moveAttackDmg);
	}

	private void AnimMoveAttack1Move()
	{
		PlayFall();
		ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 3.0f, Target.self, -5.0f, 14, Action.moveAttack);
	}

	private void AnimJumpAttackFire()
	{
		SoundManager.Instance.PlayBossSE(bossSE[1]);
		gunnerJumpAttack.Fire(isFacingRight, null);
	}

	private void AnimJumpJumpFire()
	{
		SoundManager.Instance.PlayBossSE(bossSE[2]);
		gunnerJumpJump.Fire(isFacingRight, null);
	}

	readonly WaitForSeconds spellWFS = new WaitForSeconds(3.0f);
	private void AnimSpellFire()
	{
		SoundManager.Instance.PlayBossSE(bossSE[3]);
		StartCoroutine(SpellExit());
	}
	/// <summary>
	/// The damager is on and the boss invulnerable for the three seconds of spellWFS. Both are
	/// switched off together at the end.
	/// </summary>
	private IEnumerator SpellExit()
	{
		damagerSpell.gameObject.SetActive(true);
		AIInvulnerableTrue();
		yield return spellWFS;
		damagerSpell.gameObject.SetActive(false);
		AIInvulnerableFalse();
	}
	#endregion

	#region interface
	public override void BossIntroEnter()
	{
		// Step 0 of Action.intro has the boss fall 12 units from its current position.
		PlayFall();
		ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0.0f, Target.self, -12.0f, 0, Action.intro);
		DecAction = true;
	}

	public override void Deathrattle()
	{
		// The null-conditional call skips the event when nothing is subscribed.
		LevelManager.onVictory?.Invoke();
	}
	#endregion
}
