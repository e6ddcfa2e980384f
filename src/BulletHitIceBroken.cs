/// <summary>
/// Explodes with the ice-break effect instead of the death effect, then deactivates.
/// </summary>
public class BulletHitIceBroken : BulletHit
{
    public override void Explosion()
    {
        Singleton<CommonEffectGunner>.Instance.IceBroken(transform.position);
        gameObject.SetActive(false);
    }
}
