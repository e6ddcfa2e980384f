/*
 * Explodes by raising Kakyoin.onEffect with its position and type, if anything listens, then
 * deactivates.
 */
using UnityEngine;

public class BulletHitKakyoin : BulletHit
{
    [SerializeField] private int type;

    public override void Explosion()
    {
        Kakyoin.onEffect?.Invoke(transform.position, type);
        gameObject.SetActive(false);
    }
}
