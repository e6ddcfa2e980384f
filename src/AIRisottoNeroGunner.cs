/*
 * Marks a spawned gunner with a firing type and reports it through the static onFire event. InitH
 * sets type 0 or 1 by facing; InitV sets 2 or 3 and rotates the object 90 degrees. AnimFire sends
 * the position and type, then hides the object.
 */
using System;
using UnityEngine;

public class AIRisottoNeroGunner : MonoBehaviour
{
    public static Action<Vector2,int> onFire;

    private int type;

    public void InitH(bool _isFacingRight)
    {
        if(_isFacingRight)
        {
            type=0;
        }else
        {
            type=1;
        }
        transform.rotation=Quaternion.identity;
        GetComponent<SpriteRenderer>().flipX=!_isFacingRight;
    }

    public void InitV(bool up)
    {
        if(!up)
        {
            type=2;
            GetComponent<SpriteRenderer>().flipX=true;
        }else
        {
            type=3;
            GetComponent<SpriteRenderer>().flipX=false;
        }
        transform.rotation=Quaternion.Euler(0,0,90);
    }

    private void AnimFire()
    {
        onFire?.Invoke(transform.position,type);
        gameObject.SetActive(false);
    }
}
