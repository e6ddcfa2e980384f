/*
 * A room that spawns one boss picked at random from enemyID when the player enters and hands it to
 * the cutscene, music and exit gate where these are set. For a full boss it raises the victory
 * event when the boss dies.
 */
using UnityEngine;

public class DungeonRoomBoss: DungeonRoom
{
    [Header("Boss")]
    [SerializeField] private int[] enemyID;
    [SerializeField] private bool miniBoss = false;
    [SerializeField] private TTCutscene cutscene = null;
    [SerializeField] private RogueRoomBgm thenPlayStageBgm = null;
    [SerializeField] private GateBossExit gateBossExit = null;

    protected override void SpawnUnit()
    {
        // The integer Random.Range excludes its upper bound, so every index of enemyID can be
        // picked.
        int randomBoss = Random.Range(0, enemyID.Length);
        AIRogue ai = RogueEnemyManager.Instance.SpawnBoss(enemyID[randomBoss], thisRoomV2);
        if (cutscene != null)
        {
            cutscene.SetBoss(ai);
        }
        if (thenPlayStageBgm != null)
        {
            thenPlayStageBgm.SetBoss(ai);
        }
        if (gateBossExit != null)
        {
            gateBossExit.SetBoss(ai);
        }
        // Mini bosses skip the death hook, so only a non-mini boss's death invokes onVictorySec5.
        if (!miniBoss)
        {
            ai.OnEnemyDeath += OnEnemyDeathResponse;
        }
    }
    private void OnEnemyDeathResponse()
    {
        LevelManager.onVictorySec5?.Invoke();
    }
}
