/*
 * Runs seven independent launchers that start only after StartFire and pause while the last
 * unitTheWorld event reported true. Each launcher fires at its own interval from a random integer
 * x between 0 and 24 at height -1.
 */
using UnityEngine;
public class StoneManager : MonoBehaviour
{
    public GunnerVelocity[] gunnerVelocities;
    public float[] attackSpeed;
    /// <summary>
    /// The timers start at 0, so all seven launchers fire on the first active frame;
    /// gunnerVelocities and attackSpeed need at least seven entries.
    /// </summary>
    private float[] attackTimer = new float[7];
    private bool playerTheWorld = false;
    private Vector2 v2 = new(12.5f, -1);
    private bool sleep = true;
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
    private void Update()
    {
        if (sleep)
        {
            return;
        }
        if (playerTheWorld)
        {
            return;
        }
        for (int i = 0; i < 7; i++)
        {
            // When its timer runs out, a launcher fires and its timer is refilled with its
            // attackSpeed interval.
            if (attackTimer[i] > 0) attackTimer[i] -= Time.deltaTime;
            else
            {
                attackTimer[i] = attackSpeed[i];
                Fire(i);
            }    
        }
    }
    private void Fire(int i)
    {
        v2.x = Random.Range(0,25);
        gunnerVelocities[i].transform.position = v2;
        gunnerVelocities[i].Fire(true);
    }
    public void StartFire()
    {
        sleep = false;
    }
}
