/*
 * Sizes a pit from its center collider at start, and sends any object tagged Player that enters
 * its trigger to PlayerControl.Abysm with the start point's position.
 */
using UnityEngine;

/// <summary>
/// 奈落
/// </summary>
public class Abysm : MonoBehaviour
{
    [Header("Abysm")]

    [SerializeField] Transform startPoint;

    [SerializeField] BoxCollider2D center;
    [SerializeField] Transform left;
    [SerializeField] Transform right;
    [SerializeField] BoxCollider2D bottom;

    /// <summary>
    /// The edges sit half a unit beyond each half-width, measured from this object's x rather than
    /// from the collider's offset. For example, x 10 and center width 4 give a 4 by 1 bottom, left
    /// at 7.5 and right at 12.5.
    /// </summary>
    private void Start()
    {
        var x = this.transform.position.x;
        var length = center.size.x;
        bottom.size = new Vector2(length, 1);
        length = center.size.x / 2;
        var edge = x - length - 0.5f;
        left.position = new Vector2(edge, left.position.y);
        edge = x + length + 0.5f;
        right.position = new Vector2(edge, right.position.y);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") { return; }
        collision.gameObject.GetComponent<PlayerControl>().Abysm(startPoint.position);
    }
}
