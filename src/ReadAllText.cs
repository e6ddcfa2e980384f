/*
 * Each accessor parses its table with JsonUtility on first call and caches it in its own field, so
 * tables nobody asks for are never loaded and later calls return the same object.
 */
using UnityEngine;

/// <summary>
/// Reads the game's data tables from Resources/Data once and keeps them.
/// </summary>
public class ReadAllText : PersistentSingleton<ReadAllText>
{
    private AllStageInfo allStageInfo;
    private AllArcadeUpgrade allArcadeUpgrade;
    private AllRogueUpgrade allRogueUpgrade;
    private AllEnemiesStats allEnemiesStats;
    /// <summary>
    /// Bosses share the enemy stats type but come from their own table.
    /// </summary>
    private AllEnemiesStats allBossesStats;

    private static T Read<T>(string name)
    {
        // Loads the TextAsset at Data/name; if none exists, Load returns null and reading its text
        // throws.
        return JsonUtility.FromJson<T>(Resources.Load<TextAsset>("Data/" + name).text);
    }

    public AllStageInfo AllStageInfo()
    {
        if (allStageInfo == null) allStageInfo = Read<AllStageInfo>("AllStageInfo");
        return allStageInfo;
    }

    public AllArcadeUpgrade AllArcadeUpgrade()
    {
        if (allArcadeUpgrade == null) allArcadeUpgrade = Read<AllArcadeUpgrade>("AllArcadeUpgrade");
        return allArcadeUpgrade;
    }

    public AllRogueUpgrade AllRogueUpgrade()
    {
        if (allRogueUpgrade == null) allRogueUpgrade = Read<AllRogueUpgrade>("AllRogueUpgrade");
        return allRogueUpgrade;
    }

    public AllEnemiesStats AllEnemiesStats()
    {
        if (allEnemiesStats == null) allEnemiesStats = Read<AllEnemiesStats>("AllEnemiesStats");
        return allEnemiesStats;
    }

    public AllEnemiesStats AllBossesStats()
    {
        if (allBossesStats == null) allBossesStats = Read<AllEnemiesStats>("AllBossesStats");
        return allBossesStats;
    }
}
