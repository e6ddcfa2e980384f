/*
 * Once colliders is non-empty, the area stops its own BulletVelocity if it has one, broadcasts its
 * position through the static onBomb event and deactivates; re-enabling it rearms check.
 */
using System;
using UnityEngine;


public class EsidisiLiquid : Area
{
    public static Action<Vector2> onBomb;

    private void OnEnable()
    {
        check = true;
        ClearIgnoredList();
    }
    protected override void DoArea()
    {
        if (colliders.Length == 0)
        {
            return;
        }

        check = false;

        if (GetComponent<BulletVelocity>() != null)
        {
            GetComponent<BulletVelocity>().VelocityZero();
        }

        onBomb?.Invoke(transform.position);
        gameObject.SetActive(false);
    }
}
