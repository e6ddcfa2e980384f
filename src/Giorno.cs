/*
 * Drives a player character whose skill is a timed buff. Upgrades add a targeted move attack, a
 * low-HP heal and a summoned tree, each with its own cooldown. Upgrade reads TempData flags to set
 * these up and to fetch the cooldown sliders, and SetCooldownReduction and SetDurationAmp then
 * rescale the timings. CharSkill picks an action, and the animation events AnimSpell, AnimHeal and
 * AnimTree apply the effects. SetGhost holds the buff for dur seconds and shares the buffing flag
 * with JumpJump.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Giorno : PlayerControl
{
	[Header("Giorno")]
	[SerializeField]
	private StandGoldE standGoldE;
	private bool card56;
    [SerializeField]
	private AreaFindTarget areaFindTarget;
	private GameObject alertTarget;
	private PlayerCD jj1cd;
	private float moveAttackCD;
	private bool buffing;
	private bool card57;

    [SerializeField]
	private PlayerCD treeCd;
	private float treeCD;
	private bool card55;
	private int healPerSecond;
	float dur = 8f;
	[SerializeField]
	private AudioClip[] heal;
	[SerializeField]
	private GunnerSummon gunnerSummon;
	private GameObject fireCandle;
	protected override void Upgrade()
	{
		//~~58~~
		if (TempData.GetBasicUpgrade(58) == 1)
		{
			dur += 4f;
		}
		//~~55~~
		if (TempData.GetBasicUpgrade(55) == 1)
		{
			card55 = true;
			wfsSpell2CD = new WaitForSeconds(1f);
		}
		//~~56~~
		if (TempData.GetBasicUpgrade(56) == 1)
		{
			card56 = true;
			jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(5);
			moveAttackCD = 8f;
			wfsSpellCD = new WaitForSeconds(moveAttackCD);
		}
		//~~57~~
		if (TempData.GetBasicUpgrade(57) == 1)
		{
			card57 = true;
			treeCd = Singleton<SliderPlayer>.Instance.GetPlayerCD(6);
			treeCD = 10f;
			wfsSpell1CD = new WaitForSeconds(treeCD);
		}
		SwitchUpgradeBasic(140, 3, 100);
		SetInitJumpData(20f, 10f);
	}
	protected override void SetAtkRelational(float _atk)
	{
		standGoldE.SetDmg(_atk);
	}
	protected override void SetDurationAmp(int cd)
	{
		dur = dur * cd * 0.01f;
	}
	protected override void SetCooldownReduction(int cd)
	{
		// cd is a percentage: an 8-second move attack with cd 75 becomes 6 seconds. Without
		// upgrades 56 or 57 the base values are 0 and stay 0.
		moveAttackCD = moveAttackCD * cd * 0.01f;
		wfsSpellCD = new WaitForSeconds(moveAttackCD);
		treeCD = treeCD * cd * 0.01f;
		wfsSpell1CD = new WaitForSeconds(treeCD);
	}
	protected override void MoveAttack()
	{
		alertTarget = areaFindTarget.GetTarget();
		if (card56 && alertTarget != null && spellEnable)
		{
			StartCoroutine(SpellCD());
			jj1cd.MortalStrike(moveAttackCD);
			// Random.Range with ints excludes the upper bound, so this picks voice 2 or 3, and the
			// other branch picks 0 or 1.
			PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioMoveAttack[Random.Range(2, 4)]);
			standGoldE.MoveAttack(1);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioMoveAttack[Random.Range(0, 2)]);
			standGoldE.MoveAttack(0);
		}
	}
	protected override void JumpJump()
	{
		if (AttackCD())
		{
			return;
		}
		SetTriggerJumpJump();
		if (buffing)
		{
			// The jump voice changes while the SetGhost buff is active.
			PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[1]);
		}
		else
		{
			PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[0]);
		}
		vy = airJumpVelocity;
		curAirJumpTime -= 1;
		if (playerStand != null)
		{
			playerStand.SetTriggerJumpJump(isFacingRight);
		}
	}
	protected override void CharSkill()
	{
		// The full spell wins whenever MP covers upgradeSpellCost, so the heal and tree branches
		// run only when MP falls short of it.
		if (grounded && playerMP.EnoughMP(upgradeSpellCost))
		{
			PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
			PlaySpell();
		}
		else if (card55 && HpLessThan(0.5f) && grounded && playerMP.EnoughMP(Mathf.RoundToInt(upgradeSpellCost * 0.1f)) && spell2Enable)
		{
			StartCoroutine(Spell2CD());
			playerMP.CostMP(Mathf.RoundToInt(upgradeSpellCost * 0.1f));
			PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(heal[1]);
			// Each AnimHeal event heals this amount, so 500 maximum HP gives 20 per event. The
			// heal costs 10% of the spell cost, for example 10 MP out of 100.
			healPerSecond = Mathf.RoundToInt(MaximumHP * 0.04f);
			PlaySpell_1();
		}
		else if (card57 && HpMoreThan(0.5f) && grounded && spell1Enable)
		{
			PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(heal[0]);
			PlaySpell_2();
		}
		else if (grounded)
		{
			playerMP.MpSliderBlink();
		}
	}
	void AnimTree()
	{
		StartCoroutine(Spell1CD());
		// The tree cooldown starts when the animation spawns the tree, not when the skill is
		// pressed.
		treeCd.MortalStrike(treeCD);
		fireCandle = gunnerSummon.FireGO();
		fireCandle.SetActive(true);
	}
	void AnimHeal()
	{
		Heal(healPerSecond, true);
	}
	void AnimSpell()
	{
		playerMP.SetGodsStrengthRegening(false);
		playerMP.CostMP(upgradeSpellCost);
		playerMP.GodsStrength(dur);
		StartCoroutine(SetGhost());
	}
	
	private IEnumerator SetGhost()
	{
		// The buff doubles stand damage through Spell(true), and InvulnerableOn(4) is paired with
		// InvulnerableOff(4) after dur seconds.
		standGoldE.Spell(true);
		SetFloatSkin(1f);
		InvulnerableOn(4);
		buffing = true;
		yield return new WaitForSeconds(dur);
		standGoldE.Spell(false);
		SetFloatSkin(0f);
		InvulnerableOff(4);
		buffing = false;
		playerMP.SetGodsStrengthRegening(true);
	}
}
