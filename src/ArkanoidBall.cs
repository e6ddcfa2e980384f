/*
 * Ball for the brick mini-game. Fire launches it at a fixed speed, and FixedUpdate keeps that
 * speed while forbidding near-horizontal travel. Once the ball falls below the bottom line, it
 * reports its x to ArkanoidManager, slides to the shared recycle point and deactivates.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class ArkanoidBall : MonoBehaviour
{
    Rigidbody2D body2d;
    bool working;

    float speed = 20f;
    int bottomY = -6;
    Vector2 targetV2;

    void Awake()
    {
        body2d = GetComponent<Rigidbody2D>();
    }

    public void Fire(Vector2 force)
    {
        body2d.velocity = force.normalized * speed;
        working = true;
    }

    void FixedUpdate()
    {
        if (!working)
        {
            return;
        }
        // A vertical speed under 0.5 in size is pushed to 0.5 or -0.5 before renormalising, so the
        // ball cannot move side to side forever; for example, (20, 0.1) becomes (20, 0.5)
        // normalised times 20.
        if (body2d.velocity.y >= 0 && body2d.velocity.y < 0.5f)
        {
            body2d.velocity = new Vector2(body2d.velocity.x, 0.5f).normalized * speed;
        }
        else if (body2d.velocity.y <= 0 && body2d.velocity.y > -0.5f)
        {
            body2d.velocity = new Vector2(body2d.velocity.x, -0.5f).normalized * speed;
        }
        else
        {
            body2d.velocity = body2d.velocity.normalized * speed;
        }

        if (transform.position.y < bottomY)
        {
            working = false;
            body2d.velocity = Vector2.zero;
            // Reported before reading the recycle point: the first ball down sets that point, so
            // its own x becomes the target.
            Singleton<ArkanoidManager>.Instance.BallRecycle(transform.position.x);
            transform.position = new Vector2(transform.position.x, bottomY);
            targetV2 = Singleton<ArkanoidManager>.Instance.GetRecycleV2();
            StartCoroutine(DoMove());
        }
    }

    IEnumerator DoMove()
    {
        // Compares only x: the ball was snapped to y -6, and the recycle point's y is also -6, so
        // the ball reaches it by moving in x alone.
        while (transform.position.x != targetV2.x)
        {
            yield return null;
            transform.position = Vector2.MoveTowards(transform.position, targetV2, Time.deltaTime * speed);
        }
        gameObject.SetActive(false);
    }
}
