/*
 * On pickup, raises the gold event: 100 gold at this position.
 */
using UnityEngine;
public class BountyRunes : PickableItem
{
    readonly int pointsToAdd = 100;
    protected override void Pick()
    {
        GoldManager.onGetGold?.Invoke(transform.position, pointsToAdd);
    }
}
