/*
 * While its object is active, clears the linked Damager's ignore list at once, then again every
 * clearCD seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamagerAutoClear : MonoBehaviour
{
    [SerializeField]
    Damager damager;
    [SerializeField]
    float clearCD = 1f; //清除CD
    WaitForSeconds wfsCD;

    private void OnEnable()
    {
        // A clearCD of 0 starts no loop. Deactivating the object stops the coroutine, and each
        // enable starts a new one.
        if (clearCD != 0)
        {
            wfsCD = new WaitForSeconds(clearCD);
            StartCoroutine(ClearCD());
        }
    }

    IEnumerator ClearCD()
    {
        while (true)
        {
            ClearIgnoredList();
            yield return wfsCD;
        }
    }

    protected void ClearIgnoredList()
    {
        damager.ClearIgnoreList();
    }
}
