/*
 * Chasing enemy whose damager is re-enabled on each revival in OnEnable and disabled in Death, so
 * only a living instance deals damage.
 */
using UnityEngine;

public class AIMariahCanned : AI
{
    [Header("AIMariahCanned")]
    [SerializeField] Damager damager;

    void OnEnable()
    {
        Rebirth();
        damager.enabled = true;
    }

    public override void UpdateAction()
    {
        LinearTowardsV2(AlertTarget.transform.position, 1f);
    }

    public override void Death()
    {
        base.Death();
        damager.enabled = false;
    }

}
