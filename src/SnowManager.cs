/*
 * Fires seven projectile emitters on independent timers and skips all timing while the last
 * unitTheWorld event passed true.
 */
using UnityEngine;

public class SnowManager : MonoBehaviour
{

    public GunnerVelocity[] gunnerVelocities;
    public float[] attackSpeed;
    /// <summary>
    /// Sized seven to match the loop, so both public arrays need at least seven entries; the
    /// starting zeros make every emitter fire on the first frame.
    /// </summary>
    float[] attackTimer = new float[7];
    Vector2 v2 = new Vector2(0, 15);

    bool playerTheWorld;

    private void OnEnable()
    {
        Unit.unitTheWorld += OnTheWorld;
    }


    private void OnDisable()
    {
        Unit.unitTheWorld -= OnTheWorld;
    }

    public void OnTheWorld(bool b)
    {
        playerTheWorld = b;
    }


    void Update()
    {
        if (playerTheWorld) { return; }
        for(int i = 0;i < 7;i++)
        {
            if (attackTimer[i] > 0)
            {
                attackTimer[i] -= Time.deltaTime;
                continue;
            }
            attackTimer[i] = attackSpeed[i];
            Fire(i);
        }
    }
    
    void Fire(int i) 
    {
        // Integer Random.Range excludes its max, so x runs from -5 to 29 at height 15 and the
        // angle from 255 to 284.
        v2.x = Random.Range(-5, 30);
        gunnerVelocities[i].transform.position = v2;
        gunnerVelocities[i].shootAngle = 270 + Random.Range(-15, 15);
        gunnerVelocities[i].Fire();
    }

}
