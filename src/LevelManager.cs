using System;
using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Runs one level: brings in the character and the stage's boss that TempData holds, starts the
/// boss's intro, keeps the level's time and answers the end of the level.
/// </summary>
public class LevelManager : Singleton<LevelManager>
{
    /// <summary>
    /// Plain fields, not events: some bosses invoke onVictory directly after a null check.
    /// </summary>
    public static Action onVictory;
    public static Action onLose;
    public static Action onVictorySec5;

    [SerializeField] TMP_Text timerText;

    GameObject player;
    int stageID;
    float levelTime;
    bool levelOver;
    readonly WaitForSeconds wfsBack = new WaitForSeconds(5);

    private void OnEnable()
    {
        onVictory += Victory;
        onLose += Lose;
        onVictorySec5 += VictorySec5;
    }

    private void OnDisable()
    {
        onVictory -= Victory;
        onLose -= Lose;
        onVictorySec5 -= VictorySec5;
    }

    void Start()
    {
        stageID = TempData.GetStageID();
        timerText.gameObject.SetActive(OptionsSL.GetOptions("LevelTimerOn") == 1);
        // The player comes first, since a boss looks for the "Player" tag when it wakes.
        player = Instantiate(Resources.Load<GameObject>("Player/" + TempData.GetCharacterID()));
        // Stages 20 and 21 are the rogue runs: their dungeon brings its own rooms and bosses.
        if (stageID == 20 || stageID == 21)
        {
            Instantiate(Resources.Load<GameObject>("Rogue/Dungeon"));
            return;
        }
        StartCoroutine(Intro(Instantiate(Resources.Load<GameObject>("Boss/" + stageID)).GetComponent<AI>()));
    }

    IEnumerator Intro(AI boss)
    {
        // Named as its prefab, as a boss placed in the scene is: the stage's props find it by name.
        boss.name = boss.name.Replace("(Clone)", "");
        // One frame later, so the boss's own Start has run before its intro.
        yield return null;
        boss.BossIntro();
    }

    void Update()
    {
        if (levelOver)
        {
            return;
        }
        int shown = Mathf.FloorToInt(levelTime);
        levelTime += Time.deltaTime;
        // The text changes once a second.
        if (Mathf.FloorToInt(levelTime) != shown)
        {
            timerText.text = IntToTime(Mathf.FloorToInt(levelTime));
        }
    }

    public GameObject GetPlayer()
    {
        return player;
    }

    /// <summary>
    /// Seconds as m:ss, for example 125 gives 2:05.
    /// </summary>
    string IntToTime(int i)
    {
        return i / 60 + (i % 60 < 10 ? ":0" : ":") + i % 60;
    }

    bool IsArcade()
    {
        return TempData.GetLevelType() == 1;
    }

    void Victory()
    {
        // A second report of the end (a boss pair, or the player falling after the win) is ignored.
        if (levelOver)
        {
            return;
        }
        levelOver = true;
        player.GetComponent<PlayerControl>().OnVictory();
        StageResultSL.SaveStageClearTime(stageID, Mathf.FloorToInt(levelTime));
        PersistentSingleton<AchievementManager>.Instance.StageCleard(stageID);
        if (IsArcade())
        {
            TempData.Set3rdVL(1);
        }
        StartCoroutine(Back());
    }

    void Lose()
    {
        if (levelOver)
        {
            return;
        }
        levelOver = true;
        if (IsArcade())
        {
            TempData.Set3rdVL(2);
        }
        StartCoroutine(Back());
    }

    /// <summary>
    /// The rogue run's win: its last boss has died; the run ends five seconds later.
    /// </summary>
    void VictorySec5()
    {
        StartCoroutine(VictoryLater());
    }

    IEnumerator VictoryLater()
    {
        yield return wfsBack;
        Victory();
    }

    /// <summary>
    /// Goes back where the level came from after the victory or defeat has played.
    /// </summary>
    IEnumerator Back()
    {
        yield return wfsBack;
        LoadScene.Named(IsArcade() ? "Arcade" : "StageSelect");
    }
}
