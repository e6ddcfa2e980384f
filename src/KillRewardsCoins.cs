/*
 * Drops coins on a kill by firing them from the shared CoinPooler at this position, with shoot
 * angle 100 and this component's raycast and angle-offset values.
 */
using UnityEngine;

public class KillRewardsCoins : KillRewards
{
    [SerializeField]
    private int raycastAccurate = 1;
    [SerializeField]
    int angleDistance;
    public override void Drop(bool isFacingRight)
    {
        Singleton<CoinPooler>.Instance.FireCoin(transform.position, isFacingRight, 100, raycastAccurate, angleDistance);
    }
}
