/// <summary>
/// Explodes by raising AIMantisWarrior.onEffect at its position, then deactivates.
/// </summary>
public class BulletHitNinjaGaiden : BulletHit
{
    public override void Explosion()
    {
        AIMantisWarrior.onEffect?.Invoke(transform.position);
        gameObject.SetActive(false);
    }
}
