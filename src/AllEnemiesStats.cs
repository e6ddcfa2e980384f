using System;
using UnityEngine;

/// <summary>
/// Rogue enemies (or bosses) by id; Name is the prefab under RogueEnemy/ (or RogueBoss/).
/// </summary>
[Serializable]
public class AllEnemiesStats
{
    public EnemiesStats[] enemiesStats;
}

[Serializable]
public class EnemiesStats
{
    public string Name;
    public int HP;
    public int MoveSpeed;
    public int Atk;
    public int XP;
    public int Gold;
    // Bosses only: where the boss appears, from the room's corner.
    public Vector2 SpawnV2;
}
