/*
 * Knocks a player back: removes control for dur, shifts by offset, then sets velocity to
 * knockback. SetKnockbackX changes the horizontal part.
 */
using UnityEngine;

public class DamagerKnockback : MonoBehaviour
{
    [SerializeField]
    public float dur;
    [SerializeField]
    public Vector2 offset;

    [SerializeField]
    public Vector2 knockback;

    public void SetKnockback(PlayerControl pc)
    {
        pc.CtrlFalse(dur);
        pc.Offset(offset);
        pc.RigidbodyVelocityV2(knockback);
    }

    public void SetKnockbackX(float x)
    {
        knockback.x = x;
    }
}
