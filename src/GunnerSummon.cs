using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Summons pooled objects at its position and remembers them, so ListActiveFalse can dismiss them
/// all.
/// </summary>
public class GunnerSummon : MonoBehaviour
{
    [SerializeField]
    private SimpleObjectPooler objectPooler;
    private readonly List<GameObject> summoned = new List<GameObject>();

    public void Fire()
    {
        FireGO().SetActive(true);
    }

    /// <summary>
    /// Returns the summon placed but inactive, so the caller can initialise it before activation.
    /// </summary>
    public GameObject FireGO()
    {
        GameObject go = objectPooler.GetPooledGameObject();
        go.transform.position = transform.position;
        if (!summoned.Contains(go))
        {
            summoned.Add(go);
        }
        return go;
    }

    public void ListActiveFalse()
    {
        for (int i = 0; i < summoned.Count; i++)
        {
            summoned[i].SetActive(false);
        }
    }
}
