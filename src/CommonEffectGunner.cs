/*
 * Places pooled effect objects for jumping, landing, dashing, death and breaking ice. Each method
 * takes a free object from its pooler, moves it to the given point and activates it, and skips the
 * effect when the pool returns null.
 */
using UnityEngine;

/// <summary>
/// キャラ共通の3のモジュール、ジャンプ、走り、ダッシュ、残影、死亡エイフェクトを管理するSingleton
/// </summary>
public class CommonEffectGunner : Singleton<CommonEffectGunner>
{

    [SerializeField] SimpleObjectPooler poolerJump;

    [SerializeField] SimpleObjectPooler poolerGround;

    [SerializeField] SimpleObjectPooler poolerDash;

    [SerializeField] SimpleObjectPooler poolerGhost;

    [SerializeField] SimpleObjectPooler poolerDeath;

    [SerializeField] SimpleObjectPooler poolerIceBroken;

    [SerializeField] AudioClip seIceBroken;

    public void Jump(Vector2 v2)
    {
        GameObject go = poolerJump.GetPooledGameObject();
        if (go != null)
        {
            go.transform.position = v2;
            go.SetActive(true);
        }
    }
    public void Ground(Vector2 v2)
    {
        GameObject go = poolerGround.GetPooledGameObject();
        if (go != null)
        {
            go.transform.position = v2;
            go.SetActive(true);
        }
    }

    public void Dash(Vector2 v2, bool flip)
    {
        GameObject go = poolerDash.GetPooledGameObject();
        if (go != null)
        {
            go.transform.position = v2;
            // A flip of true leaves the sprite unmirrored, and false mirrors it.
            go.GetComponent<SpriteRenderer>().flipX = !flip;
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike the other methods, this only hands out the object, which may be null, and leaves
    /// positioning and activation to the caller.
    /// </summary>
    public GameObject GetGhost()
    {
        return poolerGhost.GetPooledGameObject();
    }

    public void Death(Vector2 v2)
    {
        GameObject go = poolerDeath.GetPooledGameObject();
        if (go != null)
        {
            go.transform.position = v2;
            go.SetActive(true);
        }
    }

    /// <summary>
    /// 氷のブロックの変身、壊れるモジュール
    /// </summary>
    /// <param name="v2"></param>
    public void IceBroken(Vector2 v2)
    {
        GameObject go = poolerIceBroken.GetPooledGameObject();
        if (go != null)
        {
            // The sound plays only when an object was available, so an exhausted pool also
            // silences it.
            SoundManager.Instance.PlaySE(seIceBroken, v2);
            go.transform.position = v2;
            go.SetActive(true);
        }
    }
}
