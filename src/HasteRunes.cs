/*
 * On pickup, starts the serialized buff on the colliding object's Unit.
 */
using UnityEngine;

public class HasteRunes : PickableItem
{
    [SerializeField]
    Buff buff;
    protected override void Pick()
    {
        buff.StartBuff(_collider.gameObject.GetComponent<Unit>());
    }
}
