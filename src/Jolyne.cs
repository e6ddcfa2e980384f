/*
 * Drives a player character whose skill differs on the ground and in the air, and changes when the
 * optional helpers spinnersSnareEX, weaponLightningBolt and jotaroSpt are present. The first use
 * of each helper plays a one-time combo that also starts a TheWorld state; later uses play the
 * plain spell. Animation events fire the webs, and they knock back and release the target that
 * CharSkill stored in alertTarget.
 */
using System.Collections;
using UnityEngine;

public class Jolyne : PlayerControl
{
	[Header("Jolyne")]
	[SerializeField]
	private StandStoneFree standStoneFree;
	[SerializeField]
	private AreaFindTarget areaFindTarget;
	private GameObject alertTarget;
	/// <summary>
	/// These flags are set once and never reset, so each combo plays only once for each instance.
	/// </summary>
	private bool firstTimeJot = true;
	private bool firstTimeWet = true;
	protected override void Upgrade()
	{
		//~~47~~
		if (TempData.GetBasicUpgrade(47) == 1)
		{
			GetRiskCard(47);
		}
		//~~48~~
		if (TempData.GetBasicUpgrade(48) == 1)
		{
			standStoneFree.SetMoveAttackWidth(6);
		}
		//~~49~~
		if (TempData.GetBasicUpgrade(49) == 1)
		{
			GetRiskCard(49);
		}
		//~~50~~
		if (TempData.GetBasicUpgrade(50) == 1)
		{
			standStoneFree.CriticalStrikeInit(1.5f);
		}
		SwitchUpgradeBasic(130, 3, 100);
		SetInitJumpData(20f, 25f);
	}
	protected override void SetAtkRelational(float _atk)
	{
		standStoneFree.SetDmg(_atk);
	}
	protected override void CharSkill()
	{
		if (grounded)
		{
			// The grounded skill needs an enabled spinnersSnareEX and spends no MP here.
			if (spinnersSnareEX == null)
			{
				return;
			}
			if (!spinnersSnareEX.GetEnable())
			{
				return;
			}
			if (weaponLightningBolt != null && firstTimeWet)
			{
				firstTimeWet = false;
				TheWorld();
				// The combo's TheWorld state ends by itself after 2.15 seconds.
				StartCoroutine(SpellTheWorldExit());
				weaponLightningBolt.SummonCombo(transform.position);
				PlayCombo();
				return;
			}
			if (weaponLightningBolt != null)
			{
				weaponLightningBolt.SummonSpell(transform.position);
				PlaySpell();
				return;
			}
			PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
			PlaySpell();
			return;
		}
		if (!playerMP.CostToAttack(upgradeSpellCost))
		{
			return;
		}
		alertTarget = areaFindTarget.GetTarget();
		// The first air use with a target summons the helper and starts TheWorld. AnimCombo250
		// later ends that state and applies the same 3-second hold that later uses apply at once.
		if (jotaroSpt != null && alertTarget != null && firstTimeJot)
		{
			firstTimeJot = false;
			TheWorld();
			jotaroSpt.JotSummon(alertTarget, isFacingRight);
			PlayComboAir();
			return;
		}
		if (jotaroSpt != null && alertTarget != null)
		{
			jotaroSpt.JotSpell(alertTarget, isFacingRight);
			PlaySpellAir();
			alertTarget.GetComponent<AI>().CtrlFalseActionNone(3f);
			alertTarget.GetComponent<Unit>().AIStateOraOra();
			CameraShake(3f, 0.2f);
			playerStand.SetTriggerSpell(isFacingRight);
			return;
		}
		PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[0]);
		PlaySpellAir();
		if (alertTarget != null)
		{
			alertTarget.GetComponent<AI>().CtrlFalseActionNone(3f);
			alertTarget.GetComponent<Unit>().AIStateOraOra();
			CameraShake(3f, 0.2f);
		}
		// The stand attack triggers even when no target was found.
		playerStand.SetTriggerSpell(isFacingRight);
	}
	void AnimJumpJump()
	{
		if (spinnersSnare == null)
		{
			return;
		}
		// No ordinary web is fired while the EX web is running.
		if (spinnersSnareEX != null && spinnersSnareEX.ExIng())
		{
			return;
		}
		spinnersSnare.Fire(new Vector2(transform.position.x,Singleton<CameraController>.Instance.GetPosition().y));
	}
	void AnimSpellWeb()
	{
		if (spinnersSnare != null)
		{
			spinnersSnare.GoActiveFalse();
		}
		spinnersSnareEX.Fire(Singleton<CameraController>.Instance.GetPosition());
	}
	void AnimKnockback()
	{
		if (alertTarget != null)
		{
			alertTarget.GetComponent<Unit>().AIStateNormal();
			// Knockback is skipped for a target whose HP is already 0, but its normal AI state is
			// restored either way.
			if (alertTarget.GetComponent<AI>().CurrentHP != 0)
			{
				alertTarget.GetComponent<AI>().KnockbackLookAtMe();
			}
		}
	}
	void AnimCombo250()
	{
		TheWorldExit();
		alertTarget.GetComponent<AI>().CtrlFalseActionNone(3f);
		alertTarget.GetComponent<Unit>().AIStateOraOra();
		CameraShake(3f, 0.2f);
		playerStand.SetTriggerSpell(isFacingRight);
	} 
	private IEnumerator SpellTheWorldExit()
	{
		yield return new WaitForSeconds(2.15f);
		TheWorldExit();
	}
}
