/*
 * Enemy that drifts straight toward its alert target on each update. While its object stays
 * active, it fires its gunner every two seconds. SetDmg passes a damage value on to its damager.
 */
using System.Collections;
using UnityEngine;

public class AIAvdolFireCandle : AI
{
    [Header("AIAvdolFireCandle")]
    [SerializeField] GunnerPosition gunnerFireCandleArtistic;
    [SerializeField] Damager damager;

    /// <summary>
    /// Cached and reused by Art, so each loop pass waits on the same object.
    /// </summary>
    WaitForSeconds wfs = new WaitForSeconds(2);

    void OnEnable()
    {
        Rebirth();
        StartCoroutine(Art());
    }

    public override void UpdateAction()
    {
        LinearTowardsV2(AlertTarget.transform.position, 1f);
    }

    IEnumerator Art()
    {
        while (gameObject.activeSelf)
        {
            yield return wfs;
            gunnerFireCandleArtistic.Fire(true, null);
        }
    }

    public void SetDmg(int i)
    {
        damager.SetDmg(i);
    }

}
