/*
 * On pickup, heals the collider's player to full and refills MP when PlayerMP exists.
 */
using UnityEngine;

public class WaterRunes : PickableItem
{
    protected override void Pick()
    {
        _collider.GetComponent<PlayerControl>().HealMax();
        if (_collider.GetComponent<PlayerMP>() != null)
        {
            _collider.GetComponent<PlayerMP>().SetCurMpMax();
        }
    }
}
