/*
 * Drops one item by firing a random gunnerDrop entry; Range's exclusive upper bound keeps the
 * index in range.
 */
using UnityEngine;

public class KillRewardsItems : KillRewards
{
    [SerializeField]
    GunnerVelocity[] gunnerDrop;

    public override void Drop(bool isFacingRight)
    {
        gunnerDrop[Random.Range(0, gunnerDrop.Length)].Fire(isFacingRight, null);
    }
}
