/*
 * Each frame, damages whatever is newly inside a box around this object, then applies optional
 * add-on components to each damaged unit on a player layer. Update gathers the overlaps, skips
 * objects in the ignore list and adds each new one to it. An object is therefore hit at most once
 * until the list is cleared on enable or a subclass takes it out through AddList. Bullet targets
 * get only their own GetDamage call. Units on Player1 or Player2 get damage plus color, speed, hit
 * effect, life shot, buff and control effects while still alive. MP gain, lifesteal and bullet
 * explosion then run once for that frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Damager : MonoBehaviour
{
    /// <summary>
    /// Objects already hit, which Update skips; OnEnable empties it so a reused damager can hit the
    /// same targets again.
    /// </summary>
    public List<GameObject> _ignoredGameObjects = new List<GameObject>();
    public Vector2 size;
    public LayerMask Layers;

    [Header("Damage")]
    public int damage = 1;

    public Transform attacker;
    private Collider2D[] colliders;
    protected GameObject collidedObject;

    public PlayerControl.AnimDmg anim;
    public PlayerControl.PlayerGetDamageCtrlFalseDur PlayerGetDamageCtrlFalseDur;

    [Header("Comp")]
    private BulletHit bulletHit;

    [SerializeField]
    private DamagerColor damagerColor;

    [SerializeField]
    private DamagerMoveSpeed damagerMoveSpeed;

    [SerializeField]
    private DamagerFloatNumber damagerFloatNumber;
    private int floatNumberType;

    [SerializeField]
    private DamagerHitEffect damagerHitEffect;

    [SerializeField]
    private DamagerLifeShot damagerLifeShot;

    public Buff buff;

    [SerializeField]
    private DamagerLifesteal damagerLifesteal;

    [SerializeField]
    private DamagerMpToGive damagerMpToGive;

    private PlayerControl playerControl;
    private Unit unit;

    void Awake()
    {
        // With no attacker assigned, the damager's own position is the hit source passed to
        // Damageable and GetDamage.
        if(attacker == null)
        {
            attacker = transform;
        }

        bulletHit = GetComponent<BulletHit>();
    }

    void OnEnable()
    {
        ClearIgnoreList();
    }

    void Update()
    {
        // Runs every frame, not on trigger events, so overlaps are tested even without rigidbody
        // contacts. Objects already hit are left out, so a frame with no new target does nothing.
        colliders = System.Array.FindAll(Physics2D.OverlapAreaAll(((Vector2)transform.position - size / 2), ((Vector2)transform.position + size / 2), Layers), c => !_ignoredGameObjects.Contains(c.gameObject));
        if (colliders.Length == 0)
        {
            return;
        }

        foreach (Collider2D c in colliders)
        {   
            collidedObject = c.gameObject;
            if (_ignoredGameObjects.Contains(collidedObject))
            {
                // Another collider of an object hit earlier in this frame.
                continue;
            }
            // AddList is virtual, so a subclass can later remove the object again and allow repeat
            // hits.
            AddList();

            // A BulletDamageable target takes only its own GetDamage; none of the unit add-ons
            // below apply to it.
            if(collidedObject.GetComponent<BulletDamageable>() !=  null)
            {
                collidedObject.GetComponent<BulletDamageable>().GetDamage();
            }
            else if(collidedObject.layer == LayerMask.NameToLayer("Player1") || collidedObject.layer == LayerMask.NameToLayer("Player2"))
            {
                unit = collidedObject.GetComponent<Unit>();
                
                // A unit that fails either check stays in the ignore list, so it is not tried
                // again until the list is cleared.
                if(unit.Damageable(attacker.position, damage) && !unit.ReturnInvulnerable())
                {
                    // Zero damage skips GetDamage but still applies the add-ons below.
                    if(damage != 0)
                    {
                        // Without a DamagerFloatNumber component, the float-number type is 0.
                        if(damagerFloatNumber == null)
                        {
                            floatNumberType = 0;
                        }
                        else
                        {
                            floatNumberType = damagerFloatNumber.type;
                        }
                        unit.GetDamage(attacker.position, damage, floatNumberType, 0, true);
                    }

                    // CurrentHP is read after GetDamage, so only units still above 0 HP get the
                    // add-ons.
                    if(unit.CurrentHP > 0)
                    {
                        if(damagerColor != null)
                        {
                            damagerColor.SetUnitColor(unit);
                        }
                        if(damagerMoveSpeed != null)
                        {
                            damagerMoveSpeed.SetMoveSpeed(unit);
                        }
                        if(damagerHitEffect != null)
                        {
                            damagerHitEffect.Fire((Vector2)collidedObject.transform.position);
                        }
                        if(damagerLifeShot != null)
                        {
                            damagerLifeShot.Fire(unit, transform.position);
                        }
                        if(buff != null)
                        {
                            buff.StartBuff(unit);
                        }

                        // Only targets with a PlayerControl get the control lockout and damage
                        // animation, both taken from the public fields.
                        playerControl = collidedObject.GetComponent<PlayerControl>();
                        if(playerControl != null)
                        {
                            playerControl.PlayerGetDamageCtrlFalse(PlayerGetDamageCtrlFalseDur);
                            playerControl.PlayerAnimDamage(anim);
                        }
                    }
                }
            }
        }

        // These run once per frame that had new targets, even if every one of them was immune.
        if(damagerMpToGive != null)
        {
            damagerMpToGive.UpdataMP();
        }
        if(damagerLifesteal != null)
        {
            // Heals by one hit's damage, not by the number of targets hit this frame.
            damagerLifesteal.Heal(damage);
        }

        if(bulletHit != null)
        {
           // A bullet explodes on the first frame it overlaps anything new on the layers.
           bulletHit.Explosion();
        }
        return;
    }

    /// <summary>
    /// Called once for each new object; the base version only records it.
    /// </summary>
    protected virtual void AddList()
    {
        _ignoredGameObjects.Add(collidedObject);
    }

    public void ClearIgnoreList()
    {
        _ignoredGameObjects.Clear();
    }

    public void SetDmg(int i)
    {
        damage = i;
    }

    /// <summary>
    /// Draws the damage box in the editor, the same area Update searches.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, new Vector3(size.x, size.y, 1));
    }
}
