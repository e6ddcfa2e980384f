/*
 * Stores achievements 0 to 3 in PlayerPrefs under the key Achievement plus the id, with 0 meaning
 * locked and 1 unlocked.
 */
using UnityEngine;

/// <summary>
/// 実績可能化時の管理するSL
/// </summary>
public static class AchievementSL 
{
    /// <summary>
    /// 新たな実績をセーブする
    /// </summary>
    public static void SaveNewAchievements()
    {
        PlayerPrefs.SetInt("Achievement0", 0);
        PlayerPrefs.SetInt("Achievement1", 0);
        PlayerPrefs.SetInt("Achievement2", 0);
        PlayerPrefs.SetInt("Achievement3", 0);
    }

    /// <summary>
    /// idを求めて、achievementの実績をセーブする
    /// </summary>
    public static void SaveAchievement(int id)
    {
        PlayerPrefs.SetInt("Achievement" + id, 1);
    }

    /// <summary>
    /// idを求めて、そのidに対応する実績状態をパスする
    /// </summary>
    public static int GetAchievement(int id)
    {
        // A missing flag reads as 0, so the first read ever sets all four achievements to 0 and
        // the flag to 1; later reads skip this step.
        if(PlayerPrefs.GetInt("Achievementnew") == 0)
        {
            SaveNewAchievements();
            PlayerPrefs.SetInt("Achievementnew", 1);
        }
        return PlayerPrefs.GetInt("Achievement" + id);
    }
}
