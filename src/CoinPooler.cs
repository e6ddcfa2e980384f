/*
 * Singleton that places coins by moving a shared gunner and firing it. SetCoins and SetCoin drop
 * coins at given points, and FireCoin launches one with angle and raycast settings.
 */
using UnityEngine;

public class CoinPooler : Singleton<CoinPooler>
{
    [SerializeField]
    GunnerPosition gunnerPosition;

    [SerializeField]
    GunnerVelocityItems gunnerVelocityItems;


    public void SetCoins(Transform[] ts)
    {
        for (int i = 0; i < ts.Length; i++)
        {
            // One gunner is reused, so each point is placed and fired before moving to the next.
            gunnerPosition.transform.position = ts[i].position;
            gunnerPosition.Fire(true);
        }
    }

    public void SetCoin(Vector2 v2)
    {
        gunnerPosition.transform.position = v2;
        gunnerPosition.Fire(true);
    }

    public void FireCoin(Vector2 v2, bool isFacingRight, int angle, int raycastAccurate, int angleDistance)
    {
        gunnerVelocityItems.transform.position = v2;
        gunnerVelocityItems.shootAngle = angle;
        // Stored on the gunner before Fire, because Fire reads these fields.
        gunnerVelocityItems.raycastAccurate = raycastAccurate;
        gunnerVelocityItems.angleDistance = angleDistance; //单发投射角度偏移值 
        gunnerVelocityItems.Fire(isFacingRight);
    }
}
