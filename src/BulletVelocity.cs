/*
 * Launches the bullet at an angle at Speed through its Rigidbody2D and can add ay to the vertical
 * speed on each physics step. The launch velocity is kept so that freezing can zero it and
 * unfreezing can put it back.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class BulletVelocity : Bullet
{
    public float Speed;
    public bool rotation;
    public float ay;
    /// <summary>
    /// Set by VelocityZero to stop the ay pull, and cleared on each enable.
    /// </summary>
    private bool vy0;
    private Vector2 initVelocity;

    void OnEnable()
    {
        vy0 = false;
    }

    void FixedUpdate()
    {
        if (ay == 0f) return;

        if (theWorld) return;

        if (vy0) return;

        // Vertical speed stays between -30 and 30 however long ay acts.
        body2d.velocity = new Vector2(body2d.velocity.x,
                                                    Mathf.Clamp(body2d.velocity.y + ay, -30, 30));
    }

    public void SetVelocity(int angle, bool isFacingRight)
    {
        ResetDur();
        PersistentSingleton<SoundManager>.Instance.PlaySE(bulletAudio, transform.position);
        if (rotation)
        {
            // When the bullet faces left (cos below 0, for example 135 or 180 degrees), Y is
            // flipped so the rotated sprite is not upside down.
            if (IntToCos(angle) >= 0)
            {
                _spriteRenderer.flipY = false;
            }
            else
            {
                _spriteRenderer.flipY = true;
            }

            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
        else if (_spriteRenderer != null)
        {
            _spriteRenderer.flipX = !isFacingRight;
        }

        // Degrees are converted to radians: angle 90 with Speed 10 gives a velocity of (0, 10).
        float berad = Mathf.PI * (angle / 180f);
        float velocityX = Mathf.Cos(berad) * Speed;
        float velocityY = Mathf.Sin(berad) * Speed;

        body2d.velocity = new Vector2(velocityX, velocityY);
        initVelocity = body2d.velocity;
    }

    public void VelocityZero()
    {
        vy0 = true;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        initVelocity = Vector2.zero;
    }

    public override void TheWorld()
    {
        base.TheWorld();
        // A second freeze sees zero velocity and keeps the stored value instead of overwriting it.
        if (body2d.velocity != Vector2.zero) initVelocity = body2d.velocity;
        body2d.velocity = Vector2.zero;
    }

    public override void TheWorldExit()
    {
        base.TheWorldExit();
        body2d.velocity = initVelocity;
    }

    private float IntToCos(int shootAngle)
    {
        return Mathf.Cos(Mathf.PI * (shootAngle / 180f));
    }
}
