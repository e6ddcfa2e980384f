/*
 * Player-side mana that binds to the shared player slider and adds spending helpers. CostToAttack
 * checks and deducts in one step, EnoughMP only checks, and CostMP deducts without checking but
 * clamps at zero.
 */
using System.Collections;
using UnityEngine;

public class PlayerMP : UnitMP
{
	protected override void InitComponent()
	{
		mpSlider = Singleton<SliderPlayer>.Instance.GetMpSlider();
	}

	public void SetMpRegenPlus(int i)
	{
		mpRegen += i;
		if (!(mpSlider == null))
		{
			mpSlider.SetHpNum1(mpRegen);
		}
	}

	public void GodsStrength(float dur)
	{
		mpSlider.GodsStrength(dur);
	}

	public bool CostToAttack(int cost)
	{
		// With CurrentMP 5 and cost 8, the bar blinks, false is returned and nothing is deducted.
		if (CurrentMP < cost)
		{
			mpSlider.AnimBlink();
			return false;
		}
		CurrentMP -= cost;
		mpSlider.UpdateValue(CurrentMP, MaximumMP);
		return true;
	}

	public bool EnoughMP(int cost)
	{
		if (CurrentMP < cost)
		{
			return false;
		}
		return true;
	}

	public void CostMP(int cost)
	{
		CurrentMP -= cost;
		CurrentMP = Mathf.Clamp(CurrentMP, 0, MaximumMP);
		mpSlider.UpdateValue(CurrentMP, MaximumMP);
	}

	public void MpSliderBlink()
	{
		mpSlider.AnimBlink();
	}

	/// <summary>
	/// Must be run through StartCoroutine; it pauses the per-second regen for dur seconds.
	/// </summary>
	public IEnumerator MpSetRegeningT(float dur)
	{
		SetRegening(false);
		yield return new WaitForSeconds(dur);
		SetRegening(true);
	}
}
