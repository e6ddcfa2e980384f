/*
 * Spawns rogue-room enemies from per-ID object pools and bosses as fresh instances, configuring
 * each from stats tables loaded lazily through ReadAllText. SpawnEnemy looks up stats by ID,
 * reuses or creates a pooled copy under this transform, positions and activates it, sets its room,
 * start position and stats, then calls Rebirth. SpawnBoss does the same setup without pooling or
 * Rebirth.
 */
using System.Collections.Generic;
using UnityEngine;
public class RogueEnemyManager : Singleton<RogueEnemyManager>
{
    private EnemiesStats enemiesStats;
    private GameObject go;
    private AllEnemiesStats allEnemiesStats;
    private AllEnemiesStats allBossesStats;
    /// <summary>
    /// One pool per enemy ID, so enemy IDs must fall in 0 to 19; the lists are created on the first
    /// SpawnEnemy.
    /// </summary>
    List<GameObject>[] pooledList = new List<GameObject>[20];
    public AIRogue SpawnEnemy(int enemyID, Vector2 enemyV2, Vector2 rogueRoomV2, Vector2 rogueRoomSize)
    {
        if (allEnemiesStats == null)
        {
            allEnemiesStats = PersistentSingleton<ReadAllText>.Instance.AllEnemiesStats();
            for (int i = 0; i < pooledList.Length; i++) // init list
            {
                pooledList[i] = new List<GameObject>();
            }
        }
        enemiesStats = allEnemiesStats.enemiesStats[enemyID];

        // The prefab is loaded from the RogueEnemy resources folder by the stats name on every
        // call.
        go = GetPooledGameObject(Resources.Load<GameObject>("RogueEnemy/" + enemiesStats.Name), transform, pooledList[enemyID]);
        go.transform.position = enemyV2;
        go.SetActive(true);
        go.GetComponent<AIRogue>().SetRogueRoom(rogueRoomV2, rogueRoomSize);
        go.GetComponent<AIRogue>().SetRogueInitPosition(go.transform.position);
        go.GetComponent<AIRogue>().RogueInit(enemiesStats.HP, enemiesStats.MoveSpeed, enemiesStats.Atk, enemiesStats.XP, enemiesStats.Gold);
        go.GetComponent<AI>().Rebirth();
        return go.GetComponent<AIRogue>();
    }
    GameObject GetPooledGameObject(GameObject go, Transform waitingPool, List<GameObject> pooledList)
    {
        for (int i = 0; i < pooledList.Count; i++)
        {
            // The first inactive copy is reused; a new one is made only when every copy is active.
            if (!pooledList[i].gameObject.activeInHierarchy)
            {
                return pooledList[i];
            }
        }
        return AddOneObjectToThePool(go, waitingPool, pooledList);
    }

    GameObject AddOneObjectToThePool(GameObject go, Transform waitingPool, List<GameObject> pooledList)
    {
        GameObject gm = Instantiate(go);
        // Copies start inactive, so SpawnEnemy positions them before activating.
        gm.gameObject.SetActive(false);
        gm.transform.SetParent(waitingPool.transform, false);
        // The suffix is the pool index before adding, e.g. the fourth copy ends in -3.
        gm.name = go.name + "-" + pooledList.Count;
        pooledList.Add(gm);
        return gm;
    }
    private Vector2 bossRoomOffset = new Vector2(25, 0);
    public AIRogue SpawnBoss(int enemyID, Vector2 thisRoomV2)
    {
        if (allBossesStats == null)
        {
            allBossesStats = PersistentSingleton<ReadAllText>.Instance.AllBossesStats();
        }
        enemiesStats = allBossesStats.enemiesStats[enemyID];
        // Each call instantiates a new unparented copy.
        go = Instantiate(Resources.Load<GameObject>("RogueBoss/" + enemiesStats.Name));
        go.transform.position = thisRoomV2 + enemiesStats.SpawnV2;
        // The boss room is 25 units right of the given room, with size one.
        go.GetComponent<AIRogue>().SetRogueRoom(thisRoomV2 + bossRoomOffset, Vector2.one);
        go.GetComponent<AIRogue>().SetRogueInitPosition(go.transform.position);
        go.GetComponent<AIRogue>().RogueInit(enemiesStats.HP, enemiesStats.MoveSpeed, enemiesStats.Atk, enemiesStats.XP, enemiesStats.Gold);
        return go.GetComponent<AIRogue>();
    }

}
