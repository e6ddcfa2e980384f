/*
 * Sets damage for two damagers, the fire candles and the fire ankh from attack; for example, atk
 * 100 gives 200, 200, 150 and 500. BurningEnable attaches the burning buff to both damagers and
 * sets a flag, so candles and ankhs spawned afterwards carry it too. Each candle receives this
 * stand through Init so that it can call FireCandleArtistic back.
 */
using UnityEngine;

public class StandMRed : PlayerStand
{
    [SerializeField]
	private Damager[] damager;
    [SerializeField]
	private GunnerSummon gunnerSummon;
    [SerializeField]
	private GunnerPosition gunnerFireCandleArtistic;
	private GameObject fireCandle;
	private int fireCandleDmg;
    [SerializeField]
	private FireAnkh gunnerSpell;
	private int fireAnkhDmg;
	private BuffBurning buffBurning;
	private bool burningEnable;
	public void SetDmg(float atk)
	{
		damager[0].SetDmg(Mathf.RoundToInt(atk * 2f));
		damager[1].SetDmg(Mathf.RoundToInt(atk * 2f));
		fireCandleDmg = Mathf.RoundToInt(atk * 1.5f);
		fireAnkhDmg = Mathf.RoundToInt(atk * 5f);
	}
	public void AttackBuffEnable()
	{
		damager[0].gameObject.SetActive(false);
		damager[1].gameObject.SetActive(true);
	}
	void AnimJumpJump()
	{
		fireCandle = gunnerSummon.FireGO();
		fireCandle.GetComponent<FireCandle>().Init(this, IsFacingRight, burningEnable, buffBurning, fireCandleDmg);
		fireCandle.SetActive(true);
	}
	public void FireCandleArtistic(Vector2 p)
	{
		gunnerFireCandleArtistic.transform.position = p;
		gunnerFireCandleArtistic.Fire(true);
	}
	void AnimSpellShoot()
	{
		gunnerSpell.Init(burningEnable, buffBurning, fireAnkhDmg);
		gunnerSpell.Fire(IsFacingRight);
	}
	public void BurningEnable(BuffBurning _buffBurning)
	{
		buffBurning = _buffBurning;
		damager[0].buff = buffBurning;
		damager[1].buff = buffBurning;
		burningEnable = true;
	}
}
