using UnityEngine;

/// <summary>
/// Game state shared by the scenes. The level being started lives for the session; what the player
/// buys or picks is kept in PlayerPrefs, each key prefixed with "TempData".
/// </summary>
public static class TempData
{
    // Level types: 0 story, 1 arcade, 2 rogue, 3 versus.
    private static int levelType;
    private static int stageID;
    private static int selectCell;
    private static int stageCompleteness;
    private static int thirdVL;

    private static void SaveNewData()
    {
        // Defaults: bosses at 100% HP and attack, in the options and in the arcade run.
        PlayerPrefs.SetInt("TempDataBossHP", 100);
        PlayerPrefs.SetInt("TempDataBossAtk", 100);
        PlayerPrefs.SetInt("TempDataArcBossHP", 1000);
        PlayerPrefs.SetInt("TempDataArcBossAtk", 10);
    }

    private static int Get(string key)
    {
        // An unset flag reads as 0, so defaults are written once, on the first read of any value.
        if (PlayerPrefs.GetInt("TempDatanew") == 0)
        {
            SaveNewData();
            PlayerPrefs.SetInt("TempDatanew", 1);
        }
        return PlayerPrefs.GetInt("TempData" + key);
    }

    private static void Set(string key, int value)
    {
        // Reading first writes the defaults, so they can never overwrite this value later.
        Get(key);
        PlayerPrefs.SetInt("TempData" + key, value);
    }

    public static void InitLevel(int stageID)
    {
        TempData.stageID = stageID;
    }

    public static void InitLevel(int levelType, int stageID)
    {
        TempData.levelType = levelType;
        TempData.stageID = stageID;
    }

    public static int GetStageID()
    {
        return stageID;
    }

    public static void SetLevelType(int i)
    {
        levelType = i;
    }

    public static int GetLevelType()
    {
        return levelType;
    }

    public static void SetSelectCell(int stageID)
    {
        selectCell = stageID;
    }

    public static void SetStageCompleteness(int i)
    {
        stageCompleteness = i;
    }

    public static int GetStageCompleteness()
    {
        return stageCompleteness;
    }

    public static void Set3rdVL(int i)
    {
        thirdVL = i;
    }

    /// <summary>
    /// The last arcade level's result: 0 none, 1 victory, 2 defeat.
    /// </summary>
    public static int Get3rdVL()
    {
        return thirdVL;
    }

    public static void SetCharacterID(int id)
    {
        Set("CharacterID", id);
    }

    public static int GetCharacterID()
    {
        return Get("CharacterID");
    }

    /// <summary>
    /// 1 once the card is bought with skill points, else 0.
    /// </summary>
    public static int GetBasicUpgrade(int id)
    {
        return Get("BasicUpgrade" + id);
    }

    public static void SetBasicUpgrade(int id)
    {
        Set("BasicUpgrade" + id, 1);
    }

    /// <summary>
    /// The support charm of a character, 0 for none.
    /// </summary>
    public static int GetSupportUpgrade(int charID)
    {
        return Get("SupportUpgrade" + charID);
    }

    public static void SetSupportUpgrade(int charID, int id)
    {
        Set("SupportUpgrade" + charID, id);
    }

    public static int GetRogueUpgradeLv(int id)
    {
        return Get("RogueUpgradeLv" + id);
    }

    public static void SetRogueUpgradeLv(int id, int lv)
    {
        Set("RogueUpgradeLv" + id, lv);
    }

    /// <summary>
    /// All the gold ever picked up; the shop subtracts what the current levels cost.
    /// </summary>
    public static int GetRogueGold()
    {
        return Get("RogueGold");
    }

    public static void OnGetGold(int gold)
    {
        Set("RogueGold", GetRogueGold() + gold);
    }

    public static int GetRogueStage()
    {
        return Get("RogueStage");
    }

    public static void SetRogueStage(int i)
    {
        Set("RogueStage", i);
    }

    public static int GetAvatarJot()
    {
        return Get("AvatarJot");
    }

    public static void SetAvatarJot(int i)
    {
        Set("AvatarJot", i);
    }

    public static int GetAvatarDio()
    {
        return Get("AvatarDio");
    }

    public static void SetAvatarDio(int i)
    {
        Set("AvatarDio", i);
    }

    /// <summary>
    /// The options' boss sliders, in percent.
    /// </summary>
    public static int GetBossHP()
    {
        return Get("BossHP");
    }

    public static void SetBossHP(int i)
    {
        Set("BossHP", i);
    }

    public static int GetBossAtk()
    {
        return Get("BossAtk");
    }

    public static void SetBossAtk(int i)
    {
        Set("BossAtk", i);
    }

    /// <summary>
    /// The arcade step's boss, as HP (600 is 60% of a boss's 1000) and attack (6 is 60% of 10).
    /// </summary>
    public static void SetArcBossHP(int i)
    {
        Set("ArcBossHP", i);
    }

    public static void SetArcBossAtk(int i)
    {
        Set("ArcBossAtk", i);
    }

    /// <summary>
    /// In an arcade level the run's step sets the boss; in any other level the options do.
    /// </summary>
    public static float GetBossHPMultiply()
    {
        return levelType == 1 ? Get("ArcBossHP") / 1000f : GetBossHP() / 100f;
    }

    public static float GetBossAtkMultiply()
    {
        return levelType == 1 ? Get("ArcBossAtk") / 10f : GetBossAtk() / 100f;
    }

    public static int GetArcUpgrade(int id)
    {
        return Get("ArcUpgrade" + id);
    }

    public static void SetArcUpgrade(int id)
    {
        Set("ArcUpgrade" + id, 1);
    }

    /// <summary>
    /// Clears every arcade card, ids 0 to 66.
    /// </summary>
    public static void SetArcUpgradeNone()
    {
        for (int i = 0; i <= 66; i++)
        {
            Set("ArcUpgrade" + i, 0);
        }
    }
}
