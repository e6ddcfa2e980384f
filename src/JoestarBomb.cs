/*
 * An area trigger that, the first time it detects any collider, stops its own bullet movement if
 * it has any, reports its position through the static onBomb event and deactivates itself;
 * re-enabling it rearms the check.
 */
using System;
using UnityEngine;

public class JoestarBomb : Area
{
    public static Action<Vector2> onBomb;

    private void OnEnable()
    {
        check = true;
        ClearIgnoredList();
    }

    protected override void DoArea()
    {
        if (colliders.Length == 0) { return; }
        check = false;
        if (GetComponent<BulletVelocity>() != null)
        {
            GetComponent<BulletVelocity>().VelocityZero();
        }
        onBomb?.Invoke(transform.position);
        gameObject.SetActive(false);
    }
}
