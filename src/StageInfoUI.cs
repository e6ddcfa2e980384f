/*
 * Builds the stage record screen once in Start. SetClearTime fills per-stage names and best times
 * while summing totals, then SetMain shows the completed count and total time and saves the count
 * to TempData, where UpgradeUI reads it as skill points. The order matters because SetMain reads
 * the totals that SetClearTime accumulates.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageInfoUI : MonoBehaviour
{
    [SerializeField] private Animator canvasAnim;

    [SerializeField] private Text[] main;
    [SerializeField] private GameObject btnPhoto;

    [SerializeField] private Text[] stageName;
    [SerializeField] private Text[] clearTime;

    private AllStageInfo allStageInfo;

    private float allStageInfoStageNum;
    private int stageResultsClearTime;

    private string stageResultsString = "";
    private int stageResultsM;
    private int stageResultsS;

    private int stageCompleteness;
    private int stageClearTime;

    /// <summary>
    /// Set by InitInfo and cleared on exit, so BtnExitInfo responds once per opening.
    /// </summary>
    private bool infoOn;

    private void Start()
    {
        allStageInfo = PersistentSingleton<ReadAllText>.Instance.AllStageInfo();
        allStageInfoStageNum = allStageInfo.stageNum;

        SetClearTime();
        SetMain();
    }

    public void InitInfo()
    {
        infoOn = true;
    }

    public void BtnExitInfo()
    {
        if (!infoOn)
        {
            return;
        }
        infoOn = false;
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("exitInfo");
    }

    private void SetMain()
    {
        // The denominator is stageNum minus two; indices 19 and 20 never add to the count.
        main[0].text = "关卡进度    " + stageCompleteness.ToString() + "/" + (allStageInfoStageNum - 2).ToString();
        TempData.SetStageCompleteness(stageCompleteness);
        main[1].text = "通关时长    " + IntToTime(stageClearTime);
        btnPhoto.SetActive(AchievementSL.GetAchievement(3) == 1 ? true : false);
    }

    private void SetClearTime()
    {
        for (int i = 0; i < allStageInfoStageNum; i++)
        {
            stageName[i].text = allStageInfo.stageInfos[i].Name;
            stageResultsClearTime = StageResultSL.GetStageClearTime(i);
            // Indices 19 and 20 get a blank time and are left out of both totals. A time of -1
            // marks a stage that has not been cleared.
            if (i == 19)
            {
                clearTime[i].text = "";
            }
            else if (i == 20)
            {
                clearTime[i].text = "";
            }
            else if (stageResultsClearTime == -1)
            {
                clearTime[i].text = "未通关";
            }
            else
            {
                clearTime[i].text = IntToTime(stageResultsClearTime);
                stageClearTime += stageResultsClearTime;
                stageCompleteness++;
            }
        }
    }

    private string IntToTime(int i)
    {
        // Formats seconds as minutes and zero-padded seconds; 125 gives 2:05.
        stageResultsM = i / 60;
        stageResultsS = i - (stageResultsM * 60);

        string x = ":";
        if (stageResultsS < 10)
        {
            x = ":0";
        }

        stageResultsString = stageResultsM.ToString() + x + stageResultsS.ToString();

        return stageResultsString;
    }
}
