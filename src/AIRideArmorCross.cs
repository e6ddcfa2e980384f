/*
 * Projectile that flies to a given point, slows for the last unit, then returns to a transform and
 * deactivates. StartMove must be called to launch it, because at step -1 Update only runs the base
 * logic.
 */
using UnityEngine;

public class AIRideArmorCross : Bullet
{
    private float moveSpeed = 12f;
    private int step = -1;
    private Vector2 traget0;
    private Transform tragetTransform;
    private Damager damager;

    public override void Update()
    {
        base.Update();
        if (theWorld)
        {
            return;
        }

        //前往点0
        if (step == 0)
        {
            // At 12 units per second the last unit is covered at 1 per second. MoveTowards lands
            // exactly on the target, so the zero-distance check is eventually met.
            transform.position = Vector2.MoveTowards(transform.position, traget0, Time.deltaTime * moveSpeed);
            if (Vector2.Distance(traget0, transform.position) < 1)
            {
                moveSpeed = 1;
                if (Vector2.Distance(traget0, transform.position) == 0)
                {
                    moveSpeed = 12;
                    // Clearing the ignore list lets the same targets be hit again on the way back.
                    damager.ClearIgnoreList();
                    step = 1;
                }
            }
        }
        //返回起点
        else if (step == 1)
        {
            // The return target is read every frame, so the projectile follows startT if it moves.
            transform.position = Vector2.MoveTowards(transform.position, tragetTransform.position, Time.deltaTime * moveSpeed);
            if (Vector2.Distance(tragetTransform.position, transform.position) < 1)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 开始移动，中间点，然后结束
    /// </summary>
    /// <param name="p0">中间点</param>
    /// <param name="startT">返回的终点</param>
    /// <param name="dmg">伤害</param>
    public void StartMove(Vector2 p0, Transform startT, int dmg)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bulletAudio, transform.position);
        traget0 = p0;
        tragetTransform = startT;

        step = 0;
        damager = GetComponent<Damager>();
        damager.ClearIgnoreList();
        damager.SetDmg(dmg);
    }
}
