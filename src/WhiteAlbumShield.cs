/*
 * Turns each object tagged Bullet that enters the trigger into a pooled WhiteAlbumGunner at the
 * same spot, sharing this shield's gunner, damage and target.
 */
using UnityEngine;

public class WhiteAlbumShield : MonoBehaviour {
    [SerializeField] ObjectPooler pooler;
    [SerializeField] GunnerVelocityDmg gunnerVelocityDmg;

    GameObject go;
    Transform player;

    public void Init(int dmg, Transform p) {
        gunnerVelocityDmg.Init(dmg);
        player = p;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Bullet") {
            collision.gameObject.SetActive(false);
            go = pooler.GetPooledGameObject();
            go.transform.position = collision.transform.position;
            go.GetComponent<WhiteAlbumGunner>().Init(gunnerVelocityDmg, player);
            go.SetActive(true);
        }
    }
}
