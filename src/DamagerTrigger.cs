/*
 * Checks colliders entering the trigger against a fixed layer and passes each new, damageable unit
 * to the overridable Effect. Every entering collider is recorded, even on other layers, and stays
 * ignored until the list is cleared on enable. The working flag turns detection off without
 * disabling the object.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class DamagerTrigger : MonoBehaviour
{
    /// <summary> 確認碰撞者是否為player 且 沒被忽略 </summary>
    private readonly int layer = 9;                    // player

    [SerializeField]
    protected int damage = 0;

    [SerializeField]
    private bool working = true;                        // 開始碰撞偵測
    public List<Collider2D> _ignoredGameObjects;

    private Unit unit;

    protected virtual void OnEnable()
    {
        ClearIgnoredList();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(!working)
        {
            return;
        }

        // The list holds colliders rather than objects, so a unit with two colliders can reach
        // Effect twice.
        if (_ignoredGameObjects.Contains(collision))
        {
            return;
        }

        _ignoredGameObjects.Add(collision);
        if (collision.gameObject.layer == layer)
        {
            unit = collision.GetComponent<Unit>();

            // Invulnerability is checked first, so Damageable is asked only of units that can take
            // a hit.
            if (!unit.ReturnInvulnerable() && unit.Damageable(transform.position, damage))
            {
                Effect(unit);
            }
        }
    }

    /// <summary> 碰撞前進行動作 </summary>
    protected virtual void Effect(Unit _unit)
    {

    }

    public void WorkingFalse()
    {
        working = false;
    }

    public void WorkingTrue()
    {
        working = true;
    }

    public void ClearIgnoredList()
    {
        _ignoredGameObjects.Clear();
    }
}
