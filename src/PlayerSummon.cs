/*
 * Each activation resets the summon, clears its target and starts a 10-second timer that
 * deactivates it.
 */
using UnityEngine;
using System.Collections;

public class PlayerSummon : AI
{
    protected bool alreadyTriggered;

    protected virtual void OnEnable()
    {
        alreadyTriggered = false;
        StartCoroutine(Destruction());
        Rebirth();
        AlertTarget = null;
    }

    /// <summary>
    /// Created once and reused by every Destruction run.
    /// </summary>
    private readonly WaitForSeconds wfs = new WaitForSeconds(10f);

    private IEnumerator Destruction()
    {
        yield return wfs;
        gameObject.SetActive(false);
    }
}
