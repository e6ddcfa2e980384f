/*
 * Pickup that, on contact with a Player-tagged collider, plays a sound, spawns buffGo parented to
 * the player so it follows, then destroys itself.
 */
using UnityEngine;

public class AIMariahSwitch : MonoBehaviour
{
    [SerializeField] GameObject buffGo;
    [SerializeField] AudioClip se;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") return;

        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
        GameObject go = Instantiate(buffGo, collision.transform.position, Quaternion.identity);
        go.transform.parent = collision.transform.transform;
        Destroy(gameObject);
    }
}
