/*
 * Holds the stand's five damagers and the damage values for its summons. SetDmg must run before
 * Spell, because it records each damager's value in initDmg. SetDamage rescales from those bases,
 * so switching the buff on and off never compounds.
 */
using UnityEngine;

public class StandGoldE : PlayerStand
{
    [SerializeField]
	private Damager[] damager;
	private int damagerCount = 5;
	/// <summary>
	/// Sized to match damagerCount; the damager array needs at least five entries.
	/// </summary>
	private int[] initDmg = new int[5];
	private float attackDamageBonus = 1f;
	private int snakeDmg;
	private int scorpionDmg;
	private int summonDot;
    [SerializeField]
	private SimpleObjectPooler gunnerSummon;
    [SerializeField]
	private SimpleObjectPooler gunnerSummon1;
	private GameObject snake;
	public void SetDmg(float atk)
	{
		// With atk 100 the damagers get 40, 170, 200, 150 and 40; the snake gets 150, the scorpion
		// 300, and summonDot 10.
		damager[0].SetDmg(Mathf.RoundToInt(atk * 0.4f));
		damager[1].SetDmg(Mathf.RoundToInt(atk * 1.7f));
		damager[2].SetDmg(Mathf.RoundToInt(atk * 2f));
		damager[3].SetDmg(Mathf.RoundToInt(atk * 1.5f));
		damager[4].SetDmg(Mathf.RoundToInt(atk * 0.4f));
		snakeDmg = Mathf.RoundToInt(atk * 1.5f);
		scorpionDmg = Mathf.RoundToInt(atk * 3f);
		summonDot = Mathf.RoundToInt(atk * 0.1f);
		for (int i = 0; i < damagerCount; i++)
		{
			initDmg[i] = damager[i].damage;
		}
	}
	public void MoveAttack(int i)
	{
		if (i == 0)
		{
			animator.Play("MoveAttack");
		}
		else
		{
			animator.Play("MoveAttack_1");
		}
	}
	void AnimJumpJump()//conjure first → snake
	{
		snake = gunnerSummon.GetPooledGameObject();
		snake.transform.position = transform.position;
		snake.SetActive(true);
		snake.GetComponent<GrnSnake>().Init(IsFacingRight, snakeDmg, summonDot);
	}
	void AnimS1JumpJump()//conjure second → scorpion
	{
		snake = gunnerSummon1.GetPooledGameObject();
		snake.transform.position = transform.position;
		snake.SetActive(true);
		// The scorpion reuses the snake field and is set up through its GrnSnake component, with
		// scorpion damage.
		snake.GetComponent<GrnSnake>().Init(IsFacingRight, scorpionDmg, summonDot);
	}
	public void Spell(bool on)//On:發動第1能力(#1)　Off:取消第1能力
	{
		if (on)
		{
			animator.SetFloat("State", 1f);
			SetDamage(1f + attackDamageBonus);
		}
		else
		{
			animator.SetFloat("State", 0f);
			SetDamage(1f);
		}
	}
	void SetDamage(float f)
	{
		for (int i = 0; i < damagerCount; i++)
		{
			// The cast truncates: with the buff on (factor 2), a base of 170 becomes 340, and a
			// factor of 1.5 on a base of 41 gives 61.
			damager[i].damage = (int)(initDmg[i] * f);
		}
	}
	void AnimClearIgnoreList()
	{
		// Only the two 0.4x damagers, 0 and 4, are cleared.
		damager[0].ClearIgnoreList();
		damager[4].ClearIgnoreList();
	}
}
