/*
 * Runs the pit-fall sequence. IggyStart picks an animation and a sound by type, spends one of the
 * remaining falls, moves the vehicles object onto the player and parents it there, and reports the
 * new count after a delay. IggyEnd parents the vehicles back to this object and sets an animator
 * trigger by type. vehiclesAnim is fetched in Start, so both calls need Start to have run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 奈落の文化構造物を管理するSingleton
/// </summary>
public class AbysmManager : Singleton<AbysmManager>
{
    /// <summary>
    /// Only 0 and 1 select an animation and sound; any other value still spends a fall and moves
    /// the vehicles.
    /// </summary>
    [SerializeField] int type;

    [SerializeField] GameObject vehicles;
    Animator vehiclesAnim;

    [SerializeField] int times = 3;

    [SerializeField] AudioClip[] dieSE;

    PlayerControl playerControl;

    /// <summary>
    /// 現在のタイプをパスする
    /// </summary>
    /// <returns></returns>
    public int GetAbysmType()
    {
        return type;
    }

    /// <summary>
    /// 何回落とされても良いかパスする
    /// </summary>
    /// <returns></returns>
    public int GetAbysmTimes()
    {
        return times;
    }

    #region//初期化
    // Start is called before the first frame update
    void Start()
    {
        vehiclesAnim = vehicles.GetComponent< Animator >();
    }

    #endregion

    /// <summary>
    /// Abysm().を呼びされる際に、最初に走り出すモジュール
    /// </summary>
    public void IggyStart(PlayerControl pc)
    {
        if(type == 0)
        {
            Singleton<GameEvent>.Instance.PlayAnim(3, times);
            // dieSE is indexed by the count before the decrement, so with times 3 it needs at
            // least four clips.
            SoundManager.Instance.PlaySE(dieSE[times], transform.position);
            vehiclesAnim.SetTrigger("iggy");
        }
        else if (type == 1)
        {
            Singleton<GameEvent>.Instance.PlayAnim(4, times);
            SoundManager.Instance.PlaySE(dieSE[0], transform.position);
            vehiclesAnim.SetTrigger("pop");
        }
        times--;
        StartCoroutine(UpdataNum());
        playerControl = pc;
        vehicles.transform.position = playerControl.transform.position;
        vehicles.transform.parent = playerControl.transform;
    }

    /// <summary>
    /// 自身を転送する際呼びし、そして自身を起動位置から降ろす
    /// </summary>
    public void IggyEnd()
    {
        vehicles.transform.parent = this.transform;
        if(type == 0) 
        {
            vehiclesAnim.SetTrigger("none");
        }
        else if (type == 1)
        {
            vehiclesAnim.SetTrigger("popExit");
        }
    }

    /// <summary>
    /// 奈落を落とされた回数を更新する
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdataNum()
    {
        // times is read after the wait, so a second fall within 0.8 seconds makes both reports
        // show the latest count.
        yield return new WaitForSeconds(0.8f);
        Singleton<GameEvent>.Instance.SetNum(times);
        yield break;
    }
}
