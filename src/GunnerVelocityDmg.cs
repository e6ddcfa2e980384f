using UnityEngine;

/// <summary>
/// GunnerVelocity whose projectiles carry a Damager; Init only stores the damage, which each
/// projectile's Damager gets as it is fired.
/// </summary>
public class GunnerVelocityDmg : GunnerVelocity
{
    protected int damage;

    public void Init(int _damage)
    {
        damage = _damage;
    }

    protected override void Launch(GameObject go, int angle, bool isFacingRight)
    {
        go.GetComponent<Damager>().SetDmg(damage);
        base.Launch(go, angle, isFacingRight);
    }
}
