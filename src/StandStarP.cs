/*
 * A stand with four damagers whose damage comes from the attack stat, with the base values kept in
 * initDmg. On each AnimAttackClear event, if the critical upgrade is on, a 20% roll doubles all
 * four for the next hits; otherwise the base values are restored. Every damager's ignore list is
 * then cleared so targets can be hit again.
 */
using UnityEngine;

public class StandStarP : PlayerStand
{
    [SerializeField]
    private Damager[] damager;//damager0-範圍 1-光束 2-上 3-下

    [SerializeField]
    private GunnerPosition jjArt;
    [SerializeField]
    private DamagerFloatNumber damagerFloatNumber;
    private int[] initDmg = new int[4];// 0-範圍 1-光束 2-上 3-下
    private readonly float procChance = 0.2f;
    private readonly float criticalDamage = 2f;
    private bool criticalStrike;

    public void SetSkin() { animator.SetFloat("Skin", 1f); }

    public void SetDmg(float atk)
    {
        damager[0].SetDmg(Mathf.RoundToInt(atk * 0.60f));
        damager[1].SetDmg(Mathf.RoundToInt(atk * 2.4f));
        damager[2].SetDmg(Mathf.RoundToInt(atk * 2f));
        damager[3].SetDmg(Mathf.RoundToInt(atk * 1.5f));

        // Snapshot of the base damage so CriticalStrike can reset to it; atk 10 gives 6, 24, 20
        // and 15.
        for (int i = 0; i < initDmg.Length; i++)
        {
            initDmg[i] = damager[i].damage;
        }
    }

    public void CriticalStrikeInit()
    {
        criticalStrike = true;
    }
    private void CriticalStrike()
    {
        if (!criticalStrike)
        {
            return;
        }
        if (Random.value < procChance)
        {
            damagerFloatNumber.type = 3;
            for (int i = 0; i < initDmg.Length; i++)
            {
                // Truncates the product; for example, a base of 24 becomes 48 on a critical roll.
                damager[i].damage = (int)(initDmg[i] * criticalDamage);
            }
        }
        else
        {
            damagerFloatNumber.type = 0;
            for (int i = 0; i < initDmg.Length; i++)
            {
                damager[i].damage = initDmg[i];
            }
        }
    }

    private void AnimAttackClear()//由動畫event呼叫，rapidFire攻擊前先清除damager ignore
    {
        CriticalStrike();
        for (int i = 0; i < damager.Length; i++)
        {
            damager[i].ClearIgnoreList();
        }
    }

    public void AnimJumpJumpArt()
    {
        jjArt.Fire(true);
    }
    //叼抓地
    public void MoveAttackFinger()
    {
        animator.SetFloat("finger", 1f);
    }
    //跳上
    public void JumpJumpUp()
    {
        // Overrides damager 3 with a fixed 20 and updates initDmg so critical rolls keep that
        // value; a later SetDmg overwrites it again.
        damager[3].damage = 20;
        initDmg[3] = damager[3].damage;
    }
}
