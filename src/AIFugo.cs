/*
 * Drives a boss that runs a fixed rotation of close attack, move attack and jump attack, and adds
 * a summoned helper and a jump-jump move once its HP drops below half. AutoDecision picks the next
 * action. When the target is in range it plays the action at once; otherwise it sets a move that
 * UpdateAction steps until arrival, which clears currentAction and plays the animation. The Anim
 * methods spawn pooled fog hazes and queue the falling leg of the jump attack. Every damage value
 * stays zero until Upgrade derives it from thirdArcAtk.
 */
using UnityEngine;

public class AIFugo : AI
{
	[Header("AIFugo")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private Damager attackDamager;

	[SerializeField]
	private BuffHaze attackHaze;

	[SerializeField]
	private DamagerTriggerKnockback moveAttackDamager;

	[SerializeField]
	private BuffHaze moveAttackHaze;

	/// <summary>
	/// Set by AutoDecision from whether the target was within 6 units. AnimJumpAttackMove reads it
	/// so the falling leg uses the same x-offset sign as the rising leg (-1 when near, +1 when
	/// far).
	/// </summary>
	private bool jumpAttackF;

	[SerializeField]
	private Damager jumpJumpDamager;

	[SerializeField]
	private ObjectPooler jumpJumpPooler;

	[SerializeField]
	private ObjectPooler jumpJumpFXPooler;

	private GameObject fogGo;

	/// <summary>
	/// 20% of thirdArcAtk, set in Upgrade and applied to each fog haze as SetFog spawns it.
	/// </summary>
	private int fogDmg;

	[SerializeField]
	private GameObject Aerosmith;

	private AIAerosmith aiAerosmith;

	private int AerosmithDmg;

	[SerializeField]
	private AudioClip seBomb;

	[SerializeField]
	private SimpleObjectPooler effectBomb;

	private GameObject bombGo;

	private int bombDmg;

	private void Start()
	{
		PlayIntro();
		Iam3rdUnit();
		wfsSpellCD = new WaitForSeconds(15f);
		GetCharID();
	}

	private void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps the static events from reaching a
		// disabled boss.
		LevelManager.onLose += Victory;
		KillerQueenBomb.onBomb += OnBomb;
	}

	private void OnDisable()
	{
		LevelManager.onLose -= Victory;
		KillerQueenBomb.onBomb -= OnBomb;
	}

	public void OnBomb(Vector2 v2)
	{
		// The sound plays at the boss's position, not at v2. The blast is placed at v2 and gets
		// bombDmg as knockback damage before it is activated.
		PersistentSingleton<SoundManager>.Instance.PlaySE(seBomb, base.transform.position);
		bombGo = effectBomb.GetPooledGameObject();
		bombGo.transform.position = v2;
		bombGo.GetComponent<DamagerTriggerKnockback>().InitKnockback3(this, bombDmg);
		bombGo.SetActive(true);
	}

	protected override void Upgrade()
	{
		SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(42));
		ThirdUpgradeBasic();
		// Example with thirdArcAtk 100: close attack 50, both hazes 20, move attack and jump-jump
		// damager 150, fog 20, helper 10, bomb 100.
		attackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
		attackHaze.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.2f));
		moveAttackDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 1.5f));
		moveAttackHaze.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.2f));
		jumpJumpDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1.5f));
		fogDmg = Mathf.RoundToInt(thirdArcAtk * 0.2f);
		AerosmithDmg = Mathf.RoundToInt(thirdArcAtk * 0.1f);
		bombDmg = Mathf.RoundToInt(thirdArcAtk * 1f);
	}

	public override void AutoDecision()
	{
		if (!DecAction)
		{
			return;
		}
		// This runs only while currentState is 0, so the helper is created once, at the fixed
		// point (32, 9.5), and takes AerosmithDmg.
		if (currentState == 0 && HpLessThan(0.5f))
		{
			currentState = 1;
			aiAerosmith = Object.Instantiate(Aerosmith, new Vector2(32f, 9.5f), Quaternion.identity).GetComponent<AIAerosmith>();
			aiAerosmith.Init(AerosmithDmg);
		}
		// In state 0 the rotation goes 0→1→2→0 (attack, move attack, jump attack). In state 1 it
		// goes 0→1→3→2→0, which inserts jump-jump before the jump attack.
		if (actionSelect == 0)
		{
			actionSelect = 1;
		}
		else if (actionSelect == 1)
		{
			if (currentState == 0)
			{
				actionSelect = 2;
			}
			else
			{
				actionSelect = 3;
			}
		}
		else if (actionSelect == 3)
		{
			actionSelect = 2;
		}
		else
		{
			actionSelect = 0;
		}
		if (actionSelect == 0)
		{
			// Within 3 units on x the boss attacks in place. Otherwise it moves with an offset of
			// -2 and ends in Action.attack, which UpdateAction completes on arrival.
			if (DistanceAbsX(AlertTarget.transform.position) < 3f)
			{
				LookAtTarget(AlertTarget);
				PlayAttack();
			}
			else
			{
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -2f, Target.self, 0f, 0, Action.attack);
			}
		}
		else if (actionSelect == 1)
		{
			if (DistanceAbsX(AlertTarget.transform.position) < 6f)
			{
				LookAtTarget(AlertTarget);
				PlayMoveAttack();
			}
			else
			{
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -4f, Target.self, 0f, 0, Action.moveAttack);
			}
		}
		else if (actionSelect == 2)
		{
			// Both branches start the rising leg at actionStep 0 with a y offset of 3. Only the x
			// offset's sign differs, and jumpAttackF records that sign for the second leg.
			if (DistanceAbsX(AlertTarget.transform.position) < 6f)
			{
				jumpAttackF = false;
				PlayJumpAttack();
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -1f, Target.self, 3f, 0, Action.jumpAttack);
			}
			else
			{
				jumpAttackF = true;
				PlayJumpAttack();
				ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, 1f, Target.self, 3f, 0, Action.jumpAttack);
			}
		}
		else if (actionSelect == 3)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
			LookAtTarget(AlertTarget);
			PlayJumpJump();
		}
	}

	public override void UpdateAction()
	{
		// currentAction is set to none before the animation plays, so each arrival triggers only
		// once. For the jump attack, step 0 ends the rise with PlayJumpAttack_1 and step 1 ends
		// the fall with PlayGround.
		if (currentAction == Action.attack)
		{
			if (actionStep == 0 && DashTowardsPlayer(-2, 1f))
			{
				currentAction = Action.none;
				PlayAttack();
			}
		}
		else if (currentAction == Action.moveAttack)
		{
			if (actionStep == 0 && DashTowardsPlayer(-2, 1f))
			{
				currentAction = Action.none;
				PlayMoveAttack();
			}
		}
		else if (currentAction == Action.jumpAttack)
		{
			if (actionStep == 0 && JumpTowardsV2(actionPoint))
			{
				currentAction = Action.none;
				PlayJumpAttack_1();
			}
			else if (actionStep == 1 && JumpTowardsV2(actionPoint))
			{
				currentAction = Action.none;
				PlayGround();
			}
		}
	}

	protected override void GetDamageAnim()
	{
		// A hit plays a damage animation only in CharState.oraora; in any other state the current
		// animation continues.
		if (charState == CharState.oraora)
		{
			PlayDamageRandom();
		}
	}

	private void AnimClearIgnoreList()
	{
		attackDamager.ClearIgnoreList();
	}

	private void AnimJumpAttackFire()
	{
		SetFog();
	}

	/// <summary>
	/// Queues actionStep 1 of the jump attack with a y offset of -3, the mirror of the rise's +3.
	/// </summary>
	private void AnimJumpAttackMove()
	{
		PlayJumpAttack();
		if (jumpAttackF)
		{
			ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 1f, Target.self, -3f, 1, Action.jumpAttack);
		}
		else
		{
			ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -1f, Target.self, -3f, 1, Action.jumpAttack);
		}
	}

	private void SetFog()
	{
		// The haze spawns at the pooler's own transform, and its damage is set before SetActive so
		// it is in place when the object activates.
		fogGo = jumpJumpPooler.GetPooledGameObject();
		fogGo.transform.position = jumpJumpPooler.transform.position;
		fogGo.GetComponent<BuffHaze>().SetDmg(fogDmg);
		fogGo.SetActive(true);
	}

	private void AnimJumpJumpFogGround()
	{
		SetFog();
		// The ground effect carries no damage; it only appears alongside the fog.
		GameObject pooledGameObject = jumpJumpFXPooler.GetPooledGameObject();
		pooledGameObject.transform.position = jumpJumpFXPooler.transform.position;
		pooledGameObject.SetActive(true);
	}

	public override void BossIntroEnter()
	{
		PlayIntro1();
		// charID 9 selects a different voice clip and dialogue entry than every other character.
		if (charID == 9)
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
			Singleton<DialogueBox>.Instance.StartDialogue(325);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
			Singleton<DialogueBox>.Instance.StartDialogue(321);
		}
	}

	private void Victory()
	{
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
		Singleton<DialogueBox>.Instance.StartDialogue(322);
		currentAction = Action.none;
		PlayVictory();
		// Keeps x but snaps y back to initPosition.y, so a boss caught mid-jump when the player
		// loses poses at its starting height.
		base.transform.position = new Vector2(base.transform.position.x, initPosition.y);
	}

	public override void Deathrattle()
	{
		// The null-conditional invoke skips the call when no handler is subscribed.
		LevelManager.onVictory?.Invoke();
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
		KnockbackLookAtMe();
		// aiAerosmith is only assigned once phase 1 is reached.
		if (aiAerosmith != null)
		{
			Object.Destroy(aiAerosmith.gameObject);
		}
	}
}
