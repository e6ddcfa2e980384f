/*
 * Base for timed effects. A template Buff on a damager receives the hit unit through StartBuff,
 * and subclasses add their own component to that unit. SetCoroutine starts the expiry timer, while
 * ReCoroutine first stops any running timer, so a repeated hit restarts the full duration instead
 * of adding a second timer.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class Buff : MonoBehaviour
{
    protected Unit targetUnit;
    protected Unit buffTarget;
    private Coroutine coroutine;

    #region controler
    public void StartBuff(Unit unit)
    {
        targetUnit = unit;
        AddBuff();
    }

    protected virtual void AddBuff()
    {
        
    }
    #endregion

    #region coroutine
    protected void SetCoroutine(float dur)
    {
        coroutine = StartCoroutine(BuffExit(dur));
    }

    protected void ReCoroutine(float dur)
    {
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(BuffExit(dur));
    }

    IEnumerator BuffExit(float dur)
    {
        yield return new WaitForSeconds(dur);
        RemoveBuff();
    }

    public virtual void RemoveBuff()
    {
        
    }
    #endregion

}
