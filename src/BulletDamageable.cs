/*
 * On damage this plays the enemy-hit sound, then runs whichever Explosion override is in use.
 */
using UnityEngine;

public class BulletDamageable : BulletHit
{
    public virtual void GetDamage()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySeDamageEnemy(transform.position);
        Explosion();
    }
}
