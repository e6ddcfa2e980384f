/*
 * Speed buff for a player unit that multiplies move speed, raises jump velocity and leaves
 * afterimages for 20 s. The template copies its inspector values onto a new BuffHaste on the unit,
 * because AddComponent creates the component with default field values. A second hit only restarts
 * the 20 s timer and does not stack the bonus.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class BuffHaste : Buff
{
    [SerializeField]
    private float moveSpeedMult = 2;
    [SerializeField]
    private float jumpVelocity = 25;

    private SpriteRenderer spriteRenderer;

    private readonly WaitForSeconds wfs = new WaitForSeconds(0.05f);
    private readonly float dur = 20f;

    protected override void AddBuff()
    {
        if(targetUnit.gameObject.GetComponent<BuffHaste>() == null)
        {
            var haste = targetUnit.gameObject.AddComponent<BuffHaste>();
            haste.moveSpeedMult = moveSpeedMult;
            haste.jumpVelocity = jumpVelocity;
            haste.Launch();
        }
        else
        {
            targetUnit.gameObject.GetComponent<BuffHaste>().OverLaunch();
        }
    }

    #region controler
    private void Launch()
    {
        buffTarget = GetComponent<Unit>();
        spriteRenderer = buffTarget.GetComponent<SpriteRenderer>();
        buffTarget.AddBuff(this);

        StartCoroutine(Shadow());

        buffTarget.SetMoveSpeedMult(moveSpeedMult);
        // Needs a PlayerControl on the unit; RemoveBuff restores both values through
        // RejumpVelocity and ReMoveSpeedMult.
        buffTarget.GetComponent<PlayerControl>().SetJumpData(jumpVelocity, -1);
        SetCoroutine(dur);
    }

    private void OverLaunch()
    {
        ReCoroutine(dur);
    }

    /// <summary>
    /// Every 0.05 s takes a pooled ghost and copies the unit's current sprite, position and
    /// rotation onto it, about 20 afterimages a second; this loop only activates the ghosts.
    /// </summary>
    IEnumerator Shadow()
    {
        while(true)
        {
            var shadow = Singleton<CommonEffectGunner>.Instance.GetGhost();
            shadow.GetComponent<SpriteRenderer>().sprite = spriteRenderer.sprite;
            shadow.transform.position = gameObject.transform.position;
            shadow.transform.rotation = gameObject.transform.rotation;
            shadow.SetActive(true);

            yield return wfs;
        }
    }

    public override void RemoveBuff()
    {
        buffTarget.RemoveBuff(this);
        buffTarget.ReMoveSpeedMult();
        buffTarget.GetComponent<PlayerControl>().RejumpVelocity();
        // Destroying the component also ends the afterimage loop.
        Destroy(this);
    }
    #endregion
}
