/*
 * Explodes by raising WeaponDeath13.onEffect at its position, then deactivates.
 */
using UnityEngine;

public class BulletHitWeaponDeath13 : BulletHit
{
    public override void Explosion()
    {
        WeaponDeath13.onEffect?.Invoke(transform.position);
        gameObject.SetActive(false);
    }
}
