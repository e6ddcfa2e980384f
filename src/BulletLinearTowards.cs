/*
 * Moves straight at the transform given to Init at moveSpeed units per second without
 * overshooting. The base class handles lifetime and freezing.
 */
using UnityEngine;

public class BulletLinearTowards : Bullet
{
    [SerializeField] private Damager damager;
    private int moveSpeed;
    private Transform player;

    /// <summary>
    /// Must run before the first Update, which reads player. It clears the freeze like ResetDur but
    /// leaves durTimer as it is.
    /// </summary>
    public void Init(int _moveSpeed, Transform _player, int dmg)
    {
        theWorld = false;
        if (animator != null)
        {
            animator.speed = 1f;
        }
        moveSpeed = _moveSpeed;
        player = _player;
        if (damager != null)
        {
            damager.SetDmg(dmg);
        }
    }

    public override void Update()
    {
        base.Update();
        if (theWorld) return;
        transform.position = Vector2.MoveTowards((Vector2)transform.position, (Vector2)player.position, Time.deltaTime * moveSpeed);
    }

}
