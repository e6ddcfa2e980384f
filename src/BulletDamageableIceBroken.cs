/// <summary>
/// Shows the ice-break effect and deactivates on both explosion and damage. Unlike the base
/// GetDamage, it plays no damage sound.
/// </summary>
public class BulletDamageableIceBroken : BulletDamageable
{
    public override void Explosion()
    {
        Singleton<CommonEffectGunner>.Instance.IceBroken(transform.position);
        gameObject.SetActive(false);
    }

    public override void GetDamage()
    {
        Singleton<CommonEffectGunner>.Instance.IceBroken(transform.position);
        gameObject.SetActive(false);
    }
}
