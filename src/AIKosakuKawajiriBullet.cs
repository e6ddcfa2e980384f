/*
 * Each update moves the bullet linearly toward its alert target's current position.
 */
using UnityEngine;

public class AIKosakuKawajiriBullet : AI
{
    public override void UpdateAction()
    {
        LinearTowardsV2(AlertTarget.transform.position, 1f);
    }
}
