/*
 * A returning projectile. Once StartMove gives it an owner and a target point, Update flies it out
 * to that point at moveSpeed[0], then back toward the owner at moveSpeed[1]. Within one unit of
 * the owner, it calls ClackerVolleyBack on a Joestar or AISkeletonHead owner and deactivates
 * itself so it can be reused. It is destroyed when the owner's HP reaches zero, and it does not
 * move while the inherited theWorld flag is true.
 */
using UnityEngine;

public class ClackerVolley : Bullet
{
    [Header("ClackerVolley")]
    [SerializeField]
    private Damager damager;
    [SerializeField]
    private float[] moveSpeed;//0-去 1-回
    private Unit attacker;
    private Vector2 targetV2;//attack時等於attacker position，擋到敵人時=當時目標位置
    /// <summary>
    /// Stays -1 until StartMove runs, so Update moves nothing before then; 0 is the outward leg and
    /// 1 the return leg.
    /// </summary>
    private int step = -1;

    private bool step1clear;

    public override void Update()
    {
        base.Update();
        if (attacker.CurrentHP <= 0) { Destroy(gameObject); }
        if (theWorld) { return; }
        if (step == 0)
        {
            transform.position = Vector2.MoveTowards(transform.position, targetV2, Time.deltaTime * moveSpeed[0]);
            // MoveTowards never overshoots and lands exactly on the target once it is within
            // reach, so an exact zero distance does occur here; the return leg uses a one-unit
            // radius instead because the owner keeps moving.
            if (Vector2.Distance(targetV2, transform.position) == 0)
            {
                step = 1;
                // Clearing the ignore list at the turning point lets the damager hit the same
                // enemies again on the way back.
                if (step1clear) { damager.ClearIgnoreList(); }
            }
        }
        else if (step == 1)
        {
            transform.position = Vector2.MoveTowards(transform.position, attacker.transform.position, Time.deltaTime * moveSpeed[1]);
            if (Vector2.Distance(attacker.transform.position, transform.position) < 1f)
            {
                if (attacker.GetComponent<Joestar>() != null)
                {
                    attacker.GetComponent<Joestar>().ClackerVolleyBack();
                }
                else if (attacker.GetComponent<AISkeletonHead>() != null)
                {
                    attacker.GetComponent<AISkeletonHead>().ClackerVolleyBack();
                }
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Must be called for every launch: it resets step to 0 and stores the owner that Update uses
    /// for the HP check and the return leg.
    /// </summary>
    public void StartMove(Unit _attacker, Vector2 v2, int dmg, bool _step1clear = false)//第一次撞到目標清除damager ignorelist
    {
        damager.damage = dmg;
        PersistentSingleton<SoundManager>.Instance.PlaySE(bulletAudio, transform.position);
        attacker = _attacker;
        targetV2 = v2;
        step = 0;
        step1clear = _step1clear;
    }
}
