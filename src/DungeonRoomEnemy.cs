/*
 * Spawns a fixed list of enemies on first entry, each at its enemyV2 offset from the room, and
 * passes each the same area starting originV2 from the room with size sizeV2.
 */
using UnityEngine;

public class DungeonRoomEnemy : DungeonRoom
{
    [Header("Enemy")]
    [SerializeField] private Vector2 sizeV2 = Vector2.one;
    [SerializeField] private Vector2 originV2 = Vector2.zero;
    [SerializeField] private int[] enemyID;
    [SerializeField] private Vector2[] enemyV2;

    protected override void SpawnUnit()
    {
        // enemyV2 needs at least as many entries as enemyID.
        for (int i = 0; i < enemyID.Length; i++)
        {
            RogueEnemyManager.Instance.SpawnEnemy(enemyID[i], enemyV2[i] + thisRoomV2,thisRoomV2 + originV2, sizeV2);
        }
    }
}
