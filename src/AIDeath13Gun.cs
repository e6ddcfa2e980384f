/*
 * Relays its fire step to the AIDeath13 boss that spawned it.
 */
using UnityEngine;

public class AIDeath13Gun : MonoBehaviour
{
    private AIDeath13 death13;
    public void SetDeath13(AIDeath13 ai)
    {
        death13 = ai;
    }
    private void AnimFire()
    {
        death13.Fire();
    }
}
