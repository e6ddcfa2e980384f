/*
 * On a hit, makes the player kinematic, zeroes its velocity and takes away control, each for dur.
 */
using UnityEngine;

public class DamagerCaught : MonoBehaviour
{
    //被摇柄命中
    [SerializeField]
    float dur;

    public void SetKinematic(PlayerControl pc)
    {
        pc.RigidbodyKinematic(dur);
        pc.RigidbodyVelocity0();
        pc.CtrlFalse(dur);
    }
}
