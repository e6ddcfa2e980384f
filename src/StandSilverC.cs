/*
 * Stand whose three attack damagers and spell gunner are sized from the player's attack. Spell
 * toggles spell firing and, with avdSpt, a 20% damage boost and animator State 1, scaled from the
 * values SetDmg saved.
 */
using UnityEngine;

public class StandSilverC : PlayerStand
{
    [SerializeField] private Damager[] damager;
    [SerializeField] private GunnerVelocityDmg gunnerSpell;

    private int[] initDmg = new int[3];

    private bool spellShoot;

    private float attackDamageBonus = 0.2f;

    public void SetDmg(float atk)
    {
        // atk 10 gives 5, 20 and 25, plus 20 for the spell gunner.
        damager[0].SetDmg(Mathf.RoundToInt(atk * 0.5f));
        damager[1].SetDmg(Mathf.RoundToInt(atk * 2f));
        damager[2].SetDmg(Mathf.RoundToInt(atk * 2.5f));

        for (int i = 0; i < initDmg.Length; i++)
            initDmg[i] = damager[i].damage;

        gunnerSpell.Init(Mathf.RoundToInt(atk * 2f));

    }

    public void IggyJump()
    {
        animator.SetTrigger("IggyJump");
    }

    public void Guard()
    {
        animator.SetTrigger("Guard");
    }

    private void AnimAttack()
    {
        damager[0].ClearIgnoreList();
    }

    public void Spell(bool on, bool avdSpt)
    {
        if (on)
        {
            spellShoot = true;
            if (avdSpt)
            {
                SetDamage(1f + attackDamageBonus);
                animator.SetFloat("State", 1f);
            }
        }
        else
        {
            spellShoot = false;
            if (avdSpt)
            {
                SetDamage(1f);
                animator.SetFloat("State", 0f);
            }
        }

    }

    private void SetDamage(float f)
    {
        for (int i = 0; i < 3; i++)
        {
            // Truncates: with the 1.2 boost, 25 becomes 30 and 7 becomes 8. initDmg is all zeros
            // until SetDmg runs.
            damager[i].damage = (int)(initDmg[i] * f);
        }
    }

    private void AnimSpellFire()
    {
        // Fires only while the spell is on.
        if (spellShoot)
            gunnerSpell.Fire(IsFacingRight, null);
    }
}
