/*
 * Sets the two damagers from attack (0.6x and 2x), clears all their ignore lists when called, and
 * sets lifesteal to 0.15 for an upgrade.
 */
using UnityEngine;

public class StandTheWorld : PlayerStand
{
    [SerializeField]
	private Damager[] damager;
    [SerializeField]
	private DamagerLifesteal damagerLifesteal;
	public void SetDmg(float atk)
	{
		damager[0].SetDmg(Mathf.RoundToInt(atk * 0.6f));
		damager[1].SetDmg(Mathf.RoundToInt(atk * 2f));
	}
	public void AnimListClear()
	{
		for (int i = 0; i < damager.Length; i++)
		{
			damager[i].ClearIgnoreList();
		}
	}
	public void MoveAttackUp()
	{
		damagerLifesteal.SetLifesteal(0.15f);
	}
}
