/*
 * Base projectile with an optional lifetime and a freeze state. While frozen, Update skips the
 * countdown and the animator is paused. Subclasses add their own motion and check theWorld before
 * moving.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// -1 means no lifetime. Any other value is copied into durTimer by ResetDur, and the object is
    /// deactivated once that time runs out.
    /// </summary>
    public float dur = -1;
    protected Animator animator;
    private float durTimer = 10f;
    protected bool theWorld;


    public AudioClip bulletAudio;
    protected SpriteRenderer _spriteRenderer;
    protected Rigidbody2D body2d;

    public void Awake()
    {
        animator = GetComponent<Animator>();
        ResetDur();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        body2d = GetComponent<Rigidbody2D>();
    }

    public virtual void Update()
    {
        if (theWorld) return;
        if (dur == -1f) return;
        if (durTimer > 0)
        {
            durTimer -= Time.deltaTime;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public virtual void TheWorld()
    {
        theWorld = true;
        if (animator != null)
        {
            animator.speed = 0f;
        }
    }

    public virtual void TheWorldExit()
    {
        theWorld = false;
        if (animator != null)
        {
            animator.speed = 1f;
        }
    }

    public void ResetDur()
    {
        theWorld = false;
        if (animator != null)
        {
            animator.speed = 1f;
        }
        durTimer = dur;
    }
}
