using UnityEngine;

/// <summary>
/// Mover of a dropped item such as a coin: launched at an angle, it falls under ay and stops on the
/// first platform beneath it. Angle -1 is an item placed at a fixed point, which does not move.
/// </summary>
public class BulletItems : Bullet
{
    public float Speed = 10f;
    public float ay = -1f;
    private bool landed;

    public void Init(int angle)
    {
        ResetDur();
        landed = angle == -1;
        if (landed)
        {
            return;
        }
        float berad = Mathf.PI * (angle / 180f);
        body2d.velocity = new Vector2(Mathf.Cos(berad) * Speed, Mathf.Sin(berad) * Speed);
    }

    void FixedUpdate()
    {
        if (landed || theWorld) return;

        body2d.velocity = new Vector2(body2d.velocity.x, Mathf.Max(body2d.velocity.y + ay, -30));
        if (body2d.velocity.y < 0 && Physics2D.Raycast(transform.position, Vector2.down, 0.5f, LayerMask.GetMask("Platforms")))
        {
            landed = true;
            body2d.velocity = Vector2.zero;
        }
    }
}
