/*
 * Stops a falling bottle the first time it drops below y = 3, plays its Death animation and places
 * a copy of go on that line. OnEnable re-arms it for reuse.
 */
using UnityEngine;

public class AIEbonyDevilBottle : MonoBehaviour
{
    public GameObject go;

    private bool alreadyTriggered;
    private void OnEnable()
    {
        alreadyTriggered = false;
    }

    private float platformsY = 3;
    void Update()
    {
        if (alreadyTriggered)
        {
            return;
        }
        if (transform.position.y < platformsY)
        {
            alreadyTriggered = true;
            GetComponent<Animator>().Play("Death");
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GameObject obj = Instantiate(go, transform.position, Quaternion.identity);
            // The x position is snapped to the nearest half unit: x = 7.3 gives Round(14.6) / 2 =
            // 7.5.
            obj.transform.position = new Vector2(Mathf.Round(transform.position.x * 2) / 2, platformsY);
        }
    }
}
