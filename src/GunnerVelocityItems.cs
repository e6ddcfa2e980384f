using UnityEngine;

/// <summary>
/// GunnerVelocity that launches pooled coins worth 1 gold each.
/// </summary>
public class GunnerVelocityItems : GunnerVelocity
{
    protected override void Launch(GameObject go, int angle, bool isFacingRight)
    {
        go.SetActive(true);
        go.GetComponent<Coin>().Init(1, angle);
    }
}
