/*
 * Area projectile that, on the first check finding any collider, stops its BulletVelocity if
 * present, raises onBomb with its position and type, and disables itself. OnEnable resets check
 * and the ignored list, so a pooled object starts fresh each time.
 */
using System;
using UnityEngine;
//detector AoE damager

public class YellowTemperanceLiquid : Area
{
    public static System.Action<Vector2, int> onBomb;
    //Area and AI YellowTemperance
    [SerializeField] private int type;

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
        onBomb?.Invoke(transform.position, type);
        gameObject.SetActive(false);
    }
}
