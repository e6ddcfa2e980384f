/*
 * Flat damage over time. The template either adds a BuffHaze carrying its damage to a unit that
 * has none, or restarts the existing one's 5.5 s timer. The added component parents its art to the
 * unit, tints it, and deals damage every second while the unit is not invulnerable.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class BuffHaze : Buff
{
    [SerializeField]
    private int damage = 1;

    [SerializeField]
    private GameObject art;
    private GameObject _art;

    private readonly WaitForSeconds wfs = new WaitForSeconds(1);
    private readonly float dur = 5.5f;

    protected override void AddBuff()
    {
        if(targetUnit.gameObject.GetComponent<BuffHaze>() == null)
        {
            targetUnit.gameObject.AddComponent<BuffHaze>().Launch(art, damage);
        }
        else
        {
            targetUnit.gameObject.GetComponent<BuffHaze>().OverLaunch();
        }
    }

    #region controler
    private void Launch(GameObject buffer, int dmg)
    {
        // The damage comes from the template, overwriting the new component's own serialized
        // default.
        damage = dmg;
        buffTarget = GetComponent<Unit>();
        buffTarget.AddBuff(this);

        _art = Instantiate(buffer, buffTarget.transform.position, Quaternion.identity);
        _art.transform.parent = buffTarget.transform;

        buffTarget.SetSpriteColorDur(3, -1);
        StartCoroutine(Dmg());
        SetCoroutine(dur);
    }

    private void OverLaunch()
    {
        ReCoroutine(dur);
    }

    /// <summary>
    /// With damage 1, a haze that is never refreshed deals 5 damage in total, one each second from
    /// 1 to 5 s; repeated hits reset the timer but never raise the amount.
    /// </summary>
    IEnumerator Dmg()
    {
        while(true)
        {
            yield return wfs;
            if(!buffTarget.ReturnInvulnerable())
            {
                if(!buffTarget.ReturnInvulnerable())
                {
                    buffTarget.GetDamage(Vector2.zero, damage, 5, -1, false);
                }
            }
        }
    }

    /// <summary>
    /// Reverses Launch: unregisters the buff, removes the art, restores the color, and destroys the
    /// component along with its damage loop.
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
