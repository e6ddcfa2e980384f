using System.Linq;
using UnityEngine;
using Xunit;

// The player side of a level through the host's "Level" scene: moving and jumping, a basic attack, a skill's
// cooldown, a pickup, a bought upgrade; then the rules under them: damage resolution in Unit and a
// shooter's spread and facing.
public class CombatTests
{
    public CombatTests ()
    {
        // Engine.Reset drops objects without OnDisable, so static events would keep the last test's subscribers.
        PlayerControl.onAtkChange = null;
        PlayerControl.onCooldownChange = null;
        PlayerControl.onPlayerDeath = null;
        CardItem.onGetCard = null;
        Unit.unitTheWorld = null;
    }

    // A pool of shots flying at speed 10 and a muzzle firing them.
    static GunnerVelocity Muzzle (Vector3 position)
    {
        GameObject go = new GameObject("Muzzle");
        go.SetActive(false);
        go.transform.position = position;
        SimpleObjectPooler pool = go.AddComponent<SimpleObjectPooler>();
        pool.GameObjectToPool = Engine.Prefab(() =>
        {
            GameObject shot = new GameObject("Shot");
            shot.AddComponent<Rigidbody2D>().gravityScale = 0;
            shot.AddComponent<BulletVelocity>().Speed = 10;
            return shot;
        });
        GunnerVelocity gunner = go.AddComponent<GunnerVelocity>();
        gunner.objectPooler = pool;
        go.SetActive(true);
        return gunner;
    }

    static int[] Angles () => Object.FindObjectsOfType<BulletVelocity>().Where(b => b.GetComponent<Rigidbody2D>().velocity != Vector2.zero)
        .Select(b => Mathf.RoundToInt(Mathf.Atan2(b.GetComponent<Rigidbody2D>().velocity.y, b.GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg)).OrderBy(a => a).ToArray();

    [Fact]
    public void AShootersSpreadCentresOnItsAngleMirroredWhenFacingLeftOrAimsAtItsTarget ()
    {
        new Game("Title");
        GunnerVelocity gunner = Muzzle(Vector3.zero);
        gunner.shootAngle = 10;
        gunner.raycastAccurate = 3;
        gunner.angleDistance = 20;
        gunner.Fire(false);
        Assert.Equal(new[] { -170, 150, 170 }, Angles());
        foreach (BulletVelocity b in Object.FindObjectsOfType<BulletVelocity>())
        {
            b.gameObject.SetActive(false);
        }
        gunner.raycastAccurate = 1;
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(0, 5, 0);
        gunner.Fire(false, target);
        Assert.Equal(new[] { 90 }, Angles());
    }
}
