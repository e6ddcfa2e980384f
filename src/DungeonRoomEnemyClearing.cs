/*
 * A wave room that, once entered, checks every second and spawns the next wave whenever all
 * tracked enemies are gone and playerTheWorld is false. Each spawned enemy is added to enemyList
 * and removed through its OnEnemyDeath event, so the list count decides when a wave is cleared.
 * Waves 0 to 10 mix blue and red ninjas and monks, and wave 10 registers its red monk with the
 * music and exit gate. Ninjas take five x positions in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungeonRoomEnemyClearing : DungeonRoom
{
    [Header("EnemyClearing")]
    [SerializeField] private RogueRoomBgm thenPlayStageBgm = null;
    [SerializeField] private GateBossExit gateBossExit = null;
    private List<GameObject> enemyList = new List<GameObject>();
    /// <summary>
    /// A single one-second wait is reused on every pass of Fire.
    /// </summary>
    private readonly WaitForSeconds wfs01f = new WaitForSeconds(1);
    private bool playerTheWorld = false;
    private int curWave = 0;
    /// <summary>
    /// Spawn positions and the area given to the manager sit 25 units right of the room position.
    /// </summary>
    private Vector2 enemyClearingRoomOffset = new Vector2(25,0);

    private AIRogue aiRogueGO;
    /// <summary>
    /// Ninja x offsets are cycled by ninjasP, which wraps from 5 back to 0; three blue then two red
    /// ninjas use 2, 7, 12 and then 17, 22.
    /// </summary>
    private readonly int[] ninjasPX = {2,7,12,17,22};
    private int ninjasP = 0;

    protected override void SpawnUnit()
    {
        StartCoroutine(Fire());
    }
    private void OnEnable()
    {
        // The subscription follows enable and disable, so playerTheWorld tracks Unit.unitTheWorld
        // only while this room is active.
        Unit.unitTheWorld += OnTheWorld;
    }
    private void OnDisable()
    {
        Unit.unitTheWorld -= OnTheWorld;
    }
    public void OnTheWorld(bool b)
    {
        playerTheWorld = b;
    }
    private void AddEnemy(GameObject go)
    {
        enemyList.Add(go);
    }
    private void RemoveEnemy(GameObject go)
    {
        enemyList.Remove(go);
    }
    private void SubscribeToEnemyDeath(AIRogue aiRogue)
    {
        // The handler captures aiRogue, so each death removes the matching object from enemyList.
        aiRogue.OnEnemyDeath += delegate
        {
            RemoveEnemy(aiRogue.gameObject);
        };
    }
    private bool EnemyCount0()
    {
        return enemyList.Count == 0;
    }
    private void AddEnemySubscribeDeath()
    {
        AddEnemy(aiRogueGO.gameObject);
        SubscribeToEnemyDeath(aiRogueGO);
    }
    #region spawnUnit
    private IEnumerator Fire()
    {
        yield return wfs01f;
        if (EnemyCount0() && !playerTheWorld)
        {
            SpawnEnemyList();
        }
        // Fire restarts itself each time, so polling goes on as long as the coroutine runs.
        StartCoroutine(Fire());
    }
    private void SpawnEnemyList()
    {
        switch (curWave)
        {
    //0
            case 0: SpawnBlueNinjas(1); break;
    //1
            case 1: SpawnBlueNinjas(2); break;
    //2
            case 2: SpawnBlueNinjas(2);break;
    //3
            case 3: SpawnRedNinjas(1);break;
    //4
            case 4: SpawnBlueNinjas(2);break;
    //5
            case 5: SpawnBlueNinjas(1); SpawnRedNinjas(1);break;
    //6
            case 6: SpawnBlueMonks(1); break;
    //7
            case 7: SpawnBlueNinjas(2); SpawnRedNinjas(1);break;
    //8
            case 8: SpawnRedNinjas(2);break;
    //9
            case 9: SpawnBlueNinjas(2); SpawnRedNinjas(1); break;
    //10
            case 10: SpawnRedMonks(); break;
        }
        // curWave keeps rising past 10, and later values match no case, so nothing more spawns
        // after the last wave.
        ++curWave;
    }
    private void SpawnEnemy(int id, Vector2 enemyV2)
    {
        // Position and area are both shifted by enemyClearingRoomOffset, and the area size is
        // always one.
        aiRogueGO = RogueEnemyManager.Instance.SpawnEnemy(id,enemyV2 + thisRoomV2 + enemyClearingRoomOffset,thisRoomV2 + enemyClearingRoomOffset, Vector2.one);
    }
    private void SpawnBlueNinjas(int num)
    {
        for (int i = 0; i < num; i++)
        {
            // The ninja lands at the current ninjasPX slot at height 15, and the slot advances
            // after each ninja.
            SpawnEnemy(11,new Vector2(ninjasPX[ninjasP],15));
            AddEnemySubscribeDeath();
            ninjasP++;
            if (ninjasP == 5)
            {
                ninjasP = 0;
            }
        }
    }
    private void SpawnRedNinjas(int num)
    {
        for (int i = 0; i < num; i++)
        {
            SpawnEnemy(12,new Vector2(ninjasPX[ninjasP],15));
            AddEnemySubscribeDeath();
            ninjasP++;
            if (ninjasP == 5)
            {
                ninjasP = 0;
            }
        }
    }
    private void SpawnBlueMonks(int num)
    {
        for (int i = 0; i < num; i++)
        {
            // Each monk lands at x 5 or 20 with even odds.
            SpawnEnemy(13, new Vector2(Random.value < 0.5f ? 5 : 20,15));
            AddEnemySubscribeDeath();
        }
    }
    private void SpawnRedMonks()
    {
        // A single red monk at x 12.5 is handed to the music and gate the way a boss room hands
        // over its boss.
        SpawnEnemy(14,new Vector2(12.5f, 15));
        AddEnemySubscribeDeath();
        if (thenPlayStageBgm != null)
        {
            thenPlayStageBgm.SetBoss(aiRogueGO);
        }
        if (gateBossExit != null)
        {
            gateBossExit.SetBoss(aiRogueGO);
        }
    }
    #endregion
}
