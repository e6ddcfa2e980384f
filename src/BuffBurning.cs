/*
 * Burning damage over time that grows with repeated hits. The template's AddBuff either adds a
 * BuffBurning to a unit that has none or refreshes the existing one. The added component deals
 * damage each second, shows parented art and tints the unit until its 5.5 s timer ends.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class BuffBurning : Buff
{
    [SerializeField]
    private int type = 0;
    private int damage;
    private int lv = 0;

    [SerializeField]
    private GameObject art;
    private GameObject _art;

    private readonly WaitForSeconds wfs = new WaitForSeconds(1);
    private readonly float dur = 5.5f;

    protected override void AddBuff()
    {
        if(targetUnit.gameObject.GetComponent<BuffBurning>() == null)
        {
            // Type 2 only refreshes an existing burn and never starts a new one.
            if(type != 2)
            {
                targetUnit.gameObject.AddComponent<BuffBurning>().Launch(art, damage);
            }
        }
        else
        {
            targetUnit.gameObject.GetComponent<BuffBurning>().OverLaunch(type);
        }   
    }

    #region controler
    private void Launch(GameObject buffer, int _dmg)
    {
        buffTarget = GetComponent<Unit>();
        buffTarget.AddBuff(this);

        buffTarget.GetComponent<BuffBurning>().SetDmg(_dmg);

        _art = Instantiate(buffer, buffTarget.transform.position, Quaternion.identity);
        // Parented so the art follows the unit; RemoveBuff destroys it.
        _art.transform.parent = buffTarget.transform;

        buffTarget.SetSpriteColorDur(2, -1);
        StartCoroutine(Dmg());
        SetCoroutine(dur);
    }

    /// <summary>
    /// Type 0 raises the stack level by one, up to 3; every type restarts the 5.5 s timer.
    /// </summary>
    private void OverLaunch(int type)
    {
        if(type == 0)
        {
            lv = Mathf.Clamp(lv += 1, 0, 3);
        }
        ReCoroutine(dur);
    }

    /// <summary>
    /// Each tick deals (lv + 1) × damage, so with damage 4, level 0 deals 4 and level 3 deals 16. A
    /// burn that is never refreshed ticks five times, at 1 to 5 seconds, before it expires at 5.5
    /// s.
    /// </summary>
    IEnumerator Dmg()
    {
        while(true)
        {
            yield return wfs;
            if(!buffTarget.ReturnInvulnerable())
            {
                if(buffTarget.Damageable(transform.position, (lv + 1) * damage))
                {
                    buffTarget.GetDamage(Vector2.zero, (lv + 1) * damage, 4, -1, false);
                }
            }
        }
    }

    /// <summary>
    /// Destroying the component also ends its damage loop.
    /// </summary>
    public override void RemoveBuff()
    {
        buffTarget.RemoveBuff(this);
        Destroy(_art);
        buffTarget.ReColor();

        Destroy(this);
    }

    public void SetDmg(int i)
    {
        damage = i;
    }
    #endregion
}
