/*
 * Every frame, casts 0.3 units straight down against the Platforms layer. On a hit, it deactivates
 * itself and spawns go at its position.
 */
using UnityEngine;

//对着平台会右你的子弹
public class RaycastPlatforms : MonoBehaviour
{
    public GameObject go;

    // Update is called once per frame
    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, .3f, 1 << LayerMask.NameToLayer("Platforms"));
        Debug.DrawRay(transform.position, -Vector2.up * .3f, Color.blue);
        if (hit.collider != null)
        {
            gameObject.SetActive(false);
            // Still runs after SetActive(false), because deactivating doesn't end the current
            // Update call.
            Instantiate(go, transform.position, Quaternion.identity);
        }
    }
}
