/*
 * Cross projectile that, once StartMove is called, flies to traget0, slows for the last unit, then
 * flies to traget1 and deactivates; it stays still while step is -1 or theWorld is set.
 */
using UnityEngine;

public class AISimonCross : Bullet
{
    float moveSpeed = 12;
    Vector2 traget0;
    Vector2 traget1;
    private int step = -1;

    Damager damager;

    public override void Update()
    {
        base.Update();

        if(!theWorld)
        {
            if(step == 0)
            {
                transform.position = Vector2.MoveTowards(transform.position, traget0, Time.deltaTime * moveSpeed);
                if (Vector2.Distance(traget0, transform.position) < 1)
                {
                    moveSpeed = 1;
                    // MoveTowards can land exactly on the target, so exact equality ends step 0;
                    // the ignore list is cleared so the return leg can hit again.
                    if (Vector2.Distance(traget0, transform.position) == 0)
                    {
                        moveSpeed = 12;
                        damager.ClearIgnoreList();
                        step = 1;
                    }
                }
            }
            else if (step == 1)
            {
                transform.position = Vector2.MoveTowards(transform.position, traget1, Time.deltaTime * moveSpeed);
                // Deactivates within 1 unit of traget1, without slowing.
                if (Vector2.Distance(traget1, transform.position) < 1)
                {
                    // destory me
                    gameObject.SetActive(false);
                }
            }
        }
    }

    public void StartMove(Vector2 p0, Vector2 p1, int dmg)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bulletAudio, transform.position);
        traget0 = p0;
        traget1 = p1;
        step = 0;
        damager = GetComponent<Damager>();
        damager.ClearIgnoreList();
        damager.SetDmg(dmg);
    }
}
