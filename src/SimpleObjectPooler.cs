using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of one prefab. Awake fills it with PoolSize inactive copies kept under a waiting-pool
/// object; GetPooledGameObject returns an inactive one, growing the pool when PoolCanExpand.
/// </summary>
public class SimpleObjectPooler : ObjectPooler
{
    public GameObject GameObjectToPool;  // The GameObject you want to use with the pooler.
    public int PoolSize = 20;
    public bool PoolCanExpand = true;

    protected GameObject _waitingPool; // Disabled pooled GameObjects are stored beneath this object.
    protected List<GameObject> _pooledGameObjects = new List<GameObject>();

    protected virtual void Awake()
    {
        _waitingPool = new GameObject("[SimpleObjectPooler] " + name);
        for (int i = 0; i < PoolSize; i++)
        {
            AddOneObjectToThePool();
        }
    }

    /// <summary>
    /// Returns an inactive pooled object, or null when all are in use and the pool cannot grow.
    /// </summary>
    public override GameObject GetPooledGameObject()
    {
        for (int i = 0; i < _pooledGameObjects.Count; i++)
        {
            if (!_pooledGameObjects[i].gameObject.activeInHierarchy)
            {
                return _pooledGameObjects[i];
            }
        }

        if (PoolCanExpand)
        {
            return AddOneObjectToThePool();
        }
        return null;
    }

    protected virtual GameObject AddOneObjectToThePool()
    {
        if (GameObjectToPool == null)
        {
            Debug.LogWarning("The " + gameObject.name + " ObjectPooler doesn't have any GameObjectToPool defined.", gameObject);
            return null;
        }

        GameObject newGameObject = (GameObject)Instantiate(GameObjectToPool);
        newGameObject.gameObject.SetActive(false);
        newGameObject.transform.SetParent(_waitingPool.transform, false);
        // Objects are named with their pool index to tell them apart.
        newGameObject.name = GameObjectToPool.name + "-" + _pooledGameObjects.Count;
        _pooledGameObjects.Add(newGameObject);
        return newGameObject;
    }

    /// <summary>
    /// The parent of every pooled object; moving it moves the whole pool.
    /// </summary>
    public GameObject GetWaitingPool()
    {
        return _waitingPool;
    }
}
