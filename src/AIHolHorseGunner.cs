/*
 * Helper for the boss's secondary fire. Fire drops a shot from a random point high above, aimed at
 * the player. A collider carrying AIHolHorseBullet that enters its trigger makes it fire one of
 * two gunners upward from that spot and release a pooled sprite bullet there.
 */
using UnityEngine;

public class AIHolHorseGunner : MonoBehaviour
{
    [SerializeField] AudioClip se;
    [SerializeField] GunnerVelocityDmg gunnerMoveAttack;
    [SerializeField] GunnerVelocityDmg[] gunnerJumpJump;
    [SerializeField] SimpleObjectPooler objectPooler;
    [SerializeField] Sprite[] sprites;
    GameObject go;

    public void InitMoveAttackDmg(int i)
    {
        gunnerMoveAttack.Init(i);
    }

    public void Fire(Transform player)
    {
        // The integer range puts the shot at x 5 to 19, at height 25.
        gunnerMoveAttack.transform.position = new Vector2(Random.Range(5, 20), 25);
        gunnerMoveAttack.Fire(true, player);
    }

    public void InitJumpJumpDmg(int i)
    {
        // Indices 0 and 1 are used here and by the random pick below, so gunnerJumpJump needs at
        // least two entries.
        gunnerJumpJump[0].Init(i);
        gunnerJumpJump[1].Init(i);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.GetComponent<AIHolHorseBullet>() != null)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
            int index = Random.Range(0, 2);
            gunnerJumpJump[index].transform.position = collision.gameObject.transform.position;
            // The gunner is fired upward at 80 to 99 degrees from the spot where the bullet
            // entered.
            gunnerJumpJump[index].shootAngle = Random.Range(80, 100);
            gunnerJumpJump[index].Fire(true);

            // The pooled object must carry a SpriteRenderer and a BulletVelocity, and sprites
            // needs at least four entries for indices 0 to 3.
            go = objectPooler.GetPooledGameObject();
            go.transform.position = collision.gameObject.transform.position;
            go.SetActive(true);
            go.GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, 4)];
            go.GetComponent<BulletVelocity>().SetVelocity(Random.Range(80, 100), true);
        }
    }
}
