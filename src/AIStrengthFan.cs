/*
 * Moves a bullet in two legs: first straight to the point given to StartMove, then 27 units
 * sideways toward the side the player was on when the first leg ended. It deactivates itself near
 * the end so its owner can reactivate and reuse it.
 */
using UnityEngine;

public class AIStrengthFan : Bullet
{
    private Vector2 traget0;
    private Transform playerTransform;
    private Vector2 traget1;
    private readonly float moveSpeed = 12;
    /// <summary>
    /// -1 keeps the bullet still until StartMove sets it to 0.
    /// </summary>
    private int step = -1;

    public override void Update()
    {
        base.Update();
        // While theWorld is set the bullet does not move, and it resumes from the same step
        // afterwards.
        if (theWorld) return;

        if (step == 0)
        {
            transform.position = Vector2.MoveTowards(transform.position, traget0, Time.deltaTime * moveSpeed);
            // An exact zero check works here because MoveTowards returns the target itself once it
            // is within one frame's distance.
            if (Vector2.Distance(traget0, transform.position) == 0)
            {
                step = 1;
                if (playerTransform.position.x > transform.position.x)
                {
                    traget1 = new Vector2(transform.position.x + 27, transform.position.y);
                }
                else
                {
                    traget1 = new Vector2(transform.position.x - 27, transform.position.y);
                }
            }
        }
        else if (step == 1)
        {
            transform.position = Vector2.MoveTowards(transform.position, traget1, Time.deltaTime * moveSpeed);
            // Deactivates within 1 unit of the end instead of at exact arrival.
            if (Vector2.Distance(traget1, transform.position) < 1)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void StartMove(Vector2 p0, Transform player, int dmg)
    {
        traget0 = p0;
        playerTransform = player;
        step = 0;
        GetComponent<Damager>().SetDmg(dmg);
    }
}
