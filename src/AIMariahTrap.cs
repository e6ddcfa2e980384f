/*
 * Area trap that re-arms on each enable and, once anything is inside, raises onBomb with its
 * position and deactivates.
 */
using System;
using UnityEngine;

public class AIMariahTrap : Area
{
    public static Action<Vector2> onBomb;

    void OnEnable()
    {
        check = true;
        ClearIgnoredList();
    }

    protected override void DoArea()
    {
        if (colliders.Length == 0) return;

        check = false;
        onBomb?.Invoke(transform.position);
        gameObject.SetActive(false);
    }
}
