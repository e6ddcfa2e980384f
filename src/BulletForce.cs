/*
 * Zeroes the attached AreaEffector2D force while frozen and restores the saved magnitude on exit,
 * so the bullet pushes nothing while frozen.
 */
using UnityEngine;

public class BulletForce : Bullet
{
    private AreaEffector2D areaEffector;
    private float initForce;

    void Start()
    {
        areaEffector = GetComponent<AreaEffector2D>();
    }

    public override void TheWorld()
    {
        base.TheWorld();
        initForce = areaEffector.forceMagnitude;
        areaEffector.forceMagnitude = 0f;
    }

    public override void TheWorldExit()
    {
        base.TheWorldExit();

        areaEffector.forceMagnitude = initForce;
    }

}
