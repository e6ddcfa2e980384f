using UnityEngine;

/// <summary>
/// Muzzle that fires pooled BulletVelocity projectiles from its position: raycastAccurate shots,
/// angleDistance degrees apart around shootAngle (0 is right), mirrored when facing left, or aimed
/// at the target when one is given.
/// </summary>
public class GunnerVelocity : MonoBehaviour
{
    public SimpleObjectPooler objectPooler;
    public int shootAngle;
    public int raycastAccurate = 1;
    public int angleDistance;
    [SerializeField]
    protected Mode shootAngleType = Mode.Target;
    private Vector2 protoTarget;

    /// <summary>
    /// buff is the facing flag every caller passes: true fires to the right.
    /// </summary>
    public virtual void Fire(bool buff = true, Transform target = null)
    {
        int angle = buff ? shootAngle : 180 - shootAngle;
        if (target != null && shootAngleType != Mode.Angle)
        {
            Vector2 d = (shootAngleType == Mode.Rotate90ProtoPlayer ? protoTarget : (Vector2)target.position) - (Vector2)transform.position;
            protoTarget = target.position;
            angle = Mathf.RoundToInt(Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
            if (shootAngleType != Mode.Target)
            {
                // The shot never turns more than 90 degrees away from the facing.
                int front = buff ? 0 : 180;
                angle = front + Mathf.Clamp((angle - front + 540) % 360 - 180, -90, 90);
            }
        }
        for (int i = 0; i < raycastAccurate; i++)
        {
            GameObject go = objectPooler.GetPooledGameObject();
            go.transform.position = transform.position;
            Launch(go, angle + angleDistance * i - angleDistance * (raycastAccurate - 1) / 2, buff);
        }
    }

    protected virtual void Launch(GameObject go, int angle, bool isFacingRight)
    {
        go.SetActive(true);
        go.GetComponent<BulletVelocity>().SetVelocity(angle, isFacingRight);
    }

    public void SetRaycastAccurate(int i)
    {
        raycastAccurate = i;
    }

    public void SetObjectPooler(SimpleObjectPooler pooler)
    {
        objectPooler = pooler;
    }

    public void SetShootAngleType(Mode mode)
    {
        shootAngleType = mode;
    }

    public void SetShootAngleType(int i)
    {
        shootAngleType = (Mode)i;
    }
}
