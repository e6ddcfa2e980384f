/*
 * Damages units that stay inside a trigger, at most once per collider until the ignore list is
 * cleared. When clearCD is nonzero, it also clears the list on a timer. OnTriggerStay2D reports
 * every overlapping collider on each physics step, so the list alone turns a continuous overlap
 * into a single hit. The ClearCD loop then reopens the list every clearCD seconds.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class DamagerTriggerDot : MonoBehaviour
{
    [SerializeField]
    protected int damage = 0;

    [SerializeField]
    private List<Collider2D> _ignoredGameObjects;

    /// <summary> 確認碰撞者是否為player 且 沒被忽略 </summary>
    private readonly int layer = 9;                    // player

    [SerializeField]
    private bool working = true;                        // 開始碰撞偵測

    private Unit unit;


    [SerializeField]
    private float clearCD = 0f;
    private WaitForSeconds wfsCD;

    void OnEnable()
    {
        ClearIgnoredList();

        // With clearCD 0, no timer runs and each unit is hit once per enabling; with clearCD 0.5,
        // a unit standing inside is hit about twice a second.
        if(clearCD != 0)
        {
            wfsCD = new WaitForSeconds(clearCD);
            StartCoroutine(ClearCD());
        }
    }

    IEnumerator ClearCD()
    {
        while(true)
        {
            // Clears before the first wait, so the list is emptied at the start of every pass.
            ClearIgnoredList();
            yield return wfsCD;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(!working)
        {
            return;
        }

        if (_ignoredGameObjects.Contains(collision))
        {
            return;
        }

        _ignoredGameObjects.Add(collision);
        if (collision.gameObject.layer == layer)
        {
            unit = collision.GetComponent<Unit>();

            if (!unit.ReturnInvulnerable() && unit.Damageable(transform.position, damage))
            {
                Effect(unit);
            }
        }
    }

    /// <summary>
    /// The default effect is plain damage from the trigger's own position; subclasses can replace
    /// it.
    /// </summary>
    protected virtual void Effect(Unit unit)
    {
        unit.GetDamage(transform.position, damage, 0, 0, true);
    }

    public void WorkingFalse()
    {
        working = false;
    }

    public void WorkingTrue()
    {
        working = true;
    }

    protected void ClearIgnoredList()
    {
        _ignoredGameObjects.Clear();
    }
}
