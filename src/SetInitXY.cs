/*
 * Snaps the position on Awake: x to the nearest 0.5 and y to the nearest whole unit, with z set to
 * 0 by the Vector2 assignment. For example, (1.3, 2.6) becomes (1.5, 3).
 */
using UnityEngine;

public class SetInitXY : MonoBehaviour
{
    private void Awake()
    {
        float x = Mathf.Round(transform.position.x * 2) / 2F;
        float y = Mathf.Round(transform.position.y);
        transform.position = new Vector2(x, y);
    }
}
