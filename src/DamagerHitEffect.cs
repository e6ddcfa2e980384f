/*
 * Moves itself to the hit point before firing, so the gunner spawns the effect at the target.
 */
using UnityEngine;

[RequireComponent(typeof(GunnerPosition))]
public class DamagerHitEffect : MonoBehaviour
{
    [SerializeField]
    private GunnerPosition gunnerDamagerHitEffect;

    public void Fire(Vector2 v2)
    {
        transform.position = v2;
        gunnerDamagerHitEffect.Fire(true, null);
    }
}
