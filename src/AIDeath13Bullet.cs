/*
 * Animation event helper that fires its velocity gunner at the object tagged Player, which is
 * looked up again on every shot.
 */
using UnityEngine;

public class AIDeath13Bullet : MonoBehaviour
{
    [SerializeField] GunnerVelocity gunnerVelocity;

    void AnimFire()
    {
        gunnerVelocity.Fire(true, GameObject.FindGameObjectWithTag("Player").transform);
    }
}
