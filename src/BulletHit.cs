/*
 * Plays the death effect at the bullet's position, then deactivates it.
 */
using UnityEngine;

public class BulletHit : MonoBehaviour
{
    public virtual void Explosion()
    {
        Singleton<CommonEffectGunner>.Instance.Death(transform.position);
        gameObject.SetActive(false);
    }
}
