using UnityEngine;

/// <summary>
/// Best clear time of each stage in seconds, kept in PlayerPrefs, each key prefixed with
/// "StageResultSL".
/// </summary>
public static class StageResultSL
{
    public static int GetUnclear()
    {
        return -1;
    }

    private static void SaveNewResults()
    {
        // Every stage starts uncleared.
        for (int i = 0; i < PersistentSingleton<ReadAllText>.Instance.AllStageInfo().stageInfos.Length; i++)
        {
            PlayerPrefs.SetInt("StageResultSL" + i, GetUnclear());
        }
    }

    public static int GetStageClearTime(int stageID)
    {
        // An unset flag reads as 0, so the uncleared marks are written once, on the first read.
        if (PlayerPrefs.GetInt("StageResultSLnew") == 0)
        {
            SaveNewResults();
            PlayerPrefs.SetInt("StageResultSLnew", 1);
        }
        return PlayerPrefs.GetInt("StageResultSL" + stageID);
    }

    /// <summary>
    /// Keeps the time if the stage was uncleared or the time beats the saved one.
    /// </summary>
    public static void SaveStageClearTime(int stageID, int seconds)
    {
        int best = GetStageClearTime(stageID);
        if (best == GetUnclear() || seconds < best)
        {
            PlayerPrefs.SetInt("StageResultSL" + stageID, seconds);
        }
    }
}
