/*
 * Drives a player character whose grounded skill starts a timed TheWorld state and whose air skill
 * slams downward. Upgrade reads TempData flags once to set the skin, the road-roller sprite and
 * voice, the duration and other perks, and SetAtkRelational derives every damage value from
 * attack. CharSkill only starts animations. Animation events such as AnimSpell, AnimGround and
 * AnimKnife do the work, and the SpellTheWorld coroutine opens and closes the TheWorld state that
 * theWorldIng and ableRoadRoller track. Knives are found through the DioKnife marker and switched
 * into and out of that state.
 */
using System.Collections;
using UnityEngine;

public class Dio : PlayerControl
{
	[Header("Dio")]
	[SerializeField]
	private StandTheWorld standTheWorld;
	[SerializeField]
	private AudioClip jumpJumpSE;
	[SerializeField]
	private SimpleObjectPooler slamPooler;
	private GameObject slamGO;
	private int slamDmg;
	private bool lockHorizontalMove;
	private bool ableRoadRoller;
	[SerializeField]
	private AudioClip roadRoller;
	[SerializeField]
	private GunnerPosition gunnerSlam1Effect;
	[SerializeField]
	private SpriteRenderer roadRollerSprite;
	[SerializeField]
	private Sprite roadRoller1;
	/// <summary>
	/// Index into audioSpellAir for the road-roller voice; it is 0 unless the stage's Part is 4.
	/// </summary>
	private int roadRollerAudio;
	[SerializeField]
	private Damager roadRollerDmg;
	/// <summary>
	/// Length of the TheWorld state in seconds. Upgrade can add 1, and SetDurationAmp scales it by
	/// a percentage.
	/// </summary>
	float dur = 5f;
	[SerializeField]
	private AudioClip theWorld;
	private bool theWorldIng;
	private Coroutine theWorldRoutine;
	[SerializeField]
	private GunnerVelocityDmg gunnerKnife;
	private DioKnife[] DioKnives;
	private bool card45;
	protected override void Upgrade()
	{
		if (TempData.GetAvatarDio() == 1)
		{
			SetFloatSkin(1f);
		}
		if (PersistentSingleton<ReadAllText>.Instance.AllStageInfo().stageInfos[TempData.GetStageID()].Part == 4)
		{
			roadRollerSprite.sprite = roadRoller1;
			roadRollerAudio = 1;
		}
		//~~43~~
		if (TempData.GetBasicUpgrade(43) == 1)
		{
			SetHpRegenPlus(1);
		}
		//~~44~~
		if (TempData.GetBasicUpgrade(44) == 1)
		{
			standTheWorld.MoveAttackUp();
		}
		//~~45~~
		if (TempData.GetBasicUpgrade(45) == 1)
		{
			card45 = true;
		}
		//~~46~~
		if (TempData.GetBasicUpgrade(46) == 1)
		{
			dur += 1f;
		}
		SwitchUpgradeBasic(170, 3, 100);
		SetInitJumpData(20f, 10f);
	}
	protected override void SetAtkRelational(float _atk)
	{
		standTheWorld.SetDmg(_atk);
		// With _atk 40, knives deal 20, the slam 120 and the road roller 600.
		gunnerKnife.Init(Mathf.RoundToInt(_atk * 0.5f));
		slamDmg = Mathf.RoundToInt(_atk * 3f);
		roadRollerDmg.SetDmg(Mathf.RoundToInt(_atk * 15f));
	}
	protected override void SetDurationAmp(int cd)
	{
		// cd is a percentage: a dur of 6 with cd 150 becomes 6 * 150 * 0.01 = 9 seconds.
		dur = dur * cd * 0.01f;
	}
	protected override void HorizontalMovement()
	{
		if (lockHorizontalMove)
		{
			vx = 0f;
			return;
		}
		if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
		{
			// While turning is locked, pressing toward the back returns before vx is written, so
			// vx keeps its value from the last frame.
			if (lockTurn && isFacingRight)
			{
				return;
			}
			MoveAnim(1);
			vx = moveSpeed * -1f;
		}
		else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
		{
			if (lockTurn && !isFacingRight)
			{
				return;
			}
			MoveAnim(2);
			vx = moveSpeed;
		}
		else
		{
			vx = 0f;
			MoveAnim(0);
		}
	}
	protected override void CharSkill()
	{
		// The road roller fires at most once per TheWorld state, because SpellTheWorld sets
		// ableRoadRoller again only when it starts.
		if (theWorldIng && ableRoadRoller)
		{
			PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[roadRollerAudio]);
			SetTriggerSpell1();
			ableRoadRoller = false;
		}
		else if (!grounded)
		{
			// Air slam: it forces a fast fall and uses up one air jump.
			PlaySlam();
			vy = -30f;
			curAirJumpTime -= 1;
		}
		else if (playerMP.EnoughMP(upgradeSpellCost))
		{
			if (!grounded)
			{
				return;
			}
			if (audioSpell != null)
			{
				PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[Random.Range(0, audioSpell.Length)]);
			}
			PersistentSingleton<SoundManager>.Instance.PlaySE(theWorld, transform.position);
			// MP is charged later by the AnimSpell animation event, not here.
			SetTriggerSpell();
		}
		else if (grounded)
		{
			playerMP.MpSliderBlink();
		}
	}
	public override void StateIdle()
	{
		lockHorizontalMove = false;
		lockTurn = false;
		lockJump = false;
	}
	void AnimGround()
	{
		PersistentSingleton<SoundManager>.Instance.PlaySE(jumpJumpSE, transform.position);
		slamGO = slamPooler.GetPooledGameObject();
		slamGO.transform.position = slamPooler.transform.position;
		slamGO.GetComponent<DamagerSetDmg>().SetDmg(slamDmg);
		slamGO.SetActive(true);
		// These locks stay until StateIdle clears them, so the player holds still after a slam
		// lands.
		lockHorizontalMove = true;
		lockTurn = true;
		lockJump = true;
	}
	void AnimSpell1Effect()
	{
		PersistentSingleton<SoundManager>.Instance.PlaySE(roadRoller, transform.position);
		CameraShake(1f, 0.2f);
		gunnerSlam1Effect.Fire(true);
	}
	void AnimSpell()
	{
		playerMP.SetGodsStrengthRegening(false);
		playerMP.CostMP(upgradeSpellCost);
		playerMP.GodsStrength(dur);
		// Restarting stops the old coroutine so that its wait cannot end the new TheWorld state
		// early. The stopped coroutine never runs its exit steps; the new one runs them instead.
		if (theWorldRoutine != null)
		{
			StopCoroutine(theWorldRoutine);
		}
		theWorldRoutine = StartCoroutine(SpellTheWorld());
	}
	private IEnumerator SpellTheWorld()
	{
		TheWorld();
		Singleton<TheWorldColorS>.Instance.TheWorld();
		theWorldIng = true;
		ableRoadRoller = true;
		yield return new WaitForSeconds(dur);
		TheWorldExit();
		Singleton<TheWorldColorS>.Instance.TheWorldExit();
		playerMP.SetGodsStrengthRegening(true);
		theWorldIng = false;
		// FindObjectsOfType returns only active objects, so knives that are already inactive are
		// not switched back.
		DioKnives = FindObjectsOfType<DioKnife>();
		foreach (DioKnife i in DioKnives)
		{
			i.gameObject.GetComponent<BulletVelocity>().TheWorldExit();
		}
	}
	void AnimKnife(int i)
	{
		// The second knife event fires only with upgrade 45.
		if ((i == 2) && (!card45))
		{
			return;
		}
		if (theWorldIng)
		{
			gunnerKnife.Fire(isFacingRight);
			// Every active knife, including the one just fired, is put into the TheWorld state so
			// that SpellTheWorld can release them all when it ends.
			DioKnives = FindObjectsOfType<DioKnife>();
			foreach (DioKnife _d in DioKnives)
			{
				_d.gameObject.GetComponent<BulletVelocity>().TheWorld();
			}
		}
		else
		{
			gunnerKnife.Fire(isFacingRight);
		}
	}
}
/// <summary>
/// Empty marker component; knives carry it so that FindObjectsOfType can find them.
/// </summary>
public class DioKnife : MonoBehaviour
{
}
