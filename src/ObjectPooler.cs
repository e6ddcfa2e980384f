using UnityEngine;

/// <summary>
/// Base of the object pools: hands out a pooled GameObject for the caller to place and activate.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public virtual GameObject GetPooledGameObject()
    {
        return null;
    }
}
