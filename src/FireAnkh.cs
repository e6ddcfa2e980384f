using UnityEngine;

/// <summary>
/// Avdol's ankh gunner: a GunnerVelocityDmg whose projectiles also carry the burning buff when it
/// is enabled.
/// </summary>
public class FireAnkh : GunnerVelocityDmg
{
    private bool burningEnable;
    private BuffBurning buffBurning;

    public void Init(bool _burningEnable, BuffBurning _buffBurning, int _damage)
    {
        burningEnable = _burningEnable;
        buffBurning = _buffBurning;
        Init(_damage);
    }

    protected override void Launch(GameObject go, int angle, bool isFacingRight)
    {
        if (burningEnable)
        {
            go.GetComponent<Damager>().buff = buffBurning;
        }
        base.Launch(go, angle, isFacingRight);
    }
}
