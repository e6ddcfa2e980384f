/*
 * VersusUI drives the Versus screen. On Start it loads all stage info and fills pooled VersusCell
 * cards, one per id in stageGroup, each with its boss icon from Resources and its best clear time.
 * Clicking a card calls SetStageInfo, which shows that boss and selects the stage. BtnOK then
 * starts level mode 3, but only once a card has been chosen. The boss info panel shows a radar
 * chart or an alternative panel depending on the stage's loading type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VersusUI : MonoBehaviour
{
    [SerializeField]
    private AudioClip bgm;
    [SerializeField]
    private AudioClip[] bossAnswer;
    private int stageID = -1;
    /// <summary>
    /// These are the card ids in display order. Each is also used as an index into bossAnswer and
    /// allStageInfo.stageInfos, so both must cover the largest id.
    /// </summary>
    private readonly int[] stageGroup = new int[25]
    {
        31,
        45,
        46,
        28,
        26,
        41,
        30,
        47,
        48,
        43,
        42,
        44,
        29,
        50,
        51,
        49,
        33,
        38,
        39,
        34,
        27,
        25,
        52,
        32,
        35
    };
    private AllStageInfo allStageInfo;
    private List<GameObject> _pooledGameObjects = new List<GameObject>();
    private GameObject go;
    [Header("CellGroup")]
    [SerializeField]
    private GameObject GameObjectToPool;
    [SerializeField]
    private Transform _waitingPool;
    [Header("StageInfo")]
    [SerializeField]
    private Image bossImage;
    [SerializeField]
    private Text bossName;
    private int loadingType;
    [Header("Radar")]
    [SerializeField]
    private GameObject[] rbGo;
    [SerializeField]
    private Radar radar;
    [SerializeField]
    private GameObject info;
    [SerializeField]
    private Animator bossInfo;
    private int curCard = -1;
    private int stageResultsClearTime;
    private int stageResultsM;
    private int stageResultsS;
    private string stageResultsString = "";

    private void Start()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBgm(bgm);
        allStageInfo = PersistentSingleton<ReadAllText>.Instance.AllStageInfo();
        Init();
    }

    private void Init()
    {
        // Deactivating every pooled cell first lets the loop reuse them in order instead of adding
        // new ones on a repeated Init.
        PooledGameObjectsActiveFalse();
        for (int i = 0; i < stageGroup.Length; i++)
        {
            // Each cell is activated before the next request, so every call returns a different
            // inactive cell or a new one.
            go = GetPooledGameObject();
            go.GetComponent<VersusCell>().UpdateContent(Resources.Load<Sprite>("ArcBoss/" + stageGroup[i]), StageClearTime(stageGroup[i]), stageGroup[i], this);
            go.SetActive(true);
        }
    }

    private GameObject GetPooledGameObject()
    {
        for (int i = 0; i < _pooledGameObjects.Count; i++)
        {
            if (!_pooledGameObjects[i].activeSelf)
            {
                return _pooledGameObjects[i];
            }
        }
        return AddOneObjectToThePool();
    }

    /// <summary>
    /// New cells start inactive under _waitingPool and are named with their pool index, for example
    /// "Cell-0".
    /// </summary>
    protected virtual GameObject AddOneObjectToThePool()
    {
        GameObject gameObject = Instantiate(GameObjectToPool);
        gameObject.SetActive(false);
        gameObject.transform.SetParent(_waitingPool.transform, false);
        gameObject.name = GameObjectToPool.name + "-" + _pooledGameObjects.Count;
        _pooledGameObjects.Add(gameObject);
        return gameObject;
    }

    private void PooledGameObjectsActiveFalse()
    {
        for (int i = 0; i < _pooledGameObjects.Count; i++)
        {
            _pooledGameObjects[i].SetActive(false);
        }
    }

    public void SetStageInfo(int cardID)
    {
        // Clicking the current card again returns early, so its boss clip is not replayed.
        if (cardID == curCard)
        {
            return;
        }
        curCard = cardID;
        if (bossAnswer[cardID] != null)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAnswer[cardID]);
        }
        bossImage.sprite = Resources.Load<Sprite>("ArcBoss/" + cardID);
        bossName.text = allStageInfo.stageInfos[cardID].Name;
        stageID = cardID;
        loadingType = allStageInfo.stageInfos[stageID].LoadingType;
        // The info object is hidden when the loading type is 2.
        info.SetActive(loadingType != 2);
    }

    public void BtnOK()
    {
        if (stageID == -1)
        {
            return;
        }
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        TempData.InitLevel(3, stageID);
        CharacterUI.onUiSwitch?.Invoke(true);
    }

    public void BtnBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemBack();
        LoadScene.Named("StageSelect");
    }

    private void SetRadar()
    {
        // Type 0 shows the first radar object with the stage's six stats, and type 1 shows the
        // second object instead. For any other type both objects keep their previous state.
        if (loadingType == 0)
        {
            rbGo[0].SetActive(true);
            rbGo[1].SetActive(false);
            radar.SetRadar(allStageInfo.stageInfos[stageID].DestructivePower, allStageInfo.stageInfos[stageID].Speed, allStageInfo.stageInfos[stageID].Range, allStageInfo.stageInfos[stageID].Persistence, allStageInfo.stageInfos[stageID].Precision, allStageInfo.stageInfos[stageID].DevelopmentalPotential);
        }
        else if (loadingType == 1)
        {
            rbGo[0].SetActive(false);
            rbGo[1].SetActive(true);
        }
    }

    public void BossInfoEnter()
    {
        bossInfo.Play("toOn");
        SetRadar();
    }

    public void BossInfoExit()
    {
        // Leaving the panel resets all six radar values to 6.
        radar.SetRadar(6, 6, 6, 6, 6, 6);
        bossInfo.Play("toOff");
    }

    private string StageClearTime(int stageID)
    {
        stageResultsClearTime = StageResultSL.GetStageClearTime(stageID);
        // The sentinel from GetUnclear turns into the "not cleared" text instead of a time.
        if (stageResultsClearTime == StageResultSL.GetUnclear())
        {
            return "未通关";
        }
        return IntToTime(stageResultsClearTime);
    }

    private string IntToTime(int i)
    {
        // This splits seconds into minutes and seconds and pads the seconds to two digits: 125
        // gives "2:05" and 600 gives "10:00".
        stageResultsM = i / 60;
        stageResultsS = i - stageResultsM * 60;
        string text = ":";
        if (stageResultsS < 10)
        {
            text = ":0";
        }
        stageResultsString = stageResultsM + text + stageResultsS;
        return stageResultsString;
    }

    public void TimeInfoEnter()
    {
        // This toggles every pooled cell, including inactive ones.
        for (int i = 0; i < _pooledGameObjects.Count; i++)
        {
            _pooledGameObjects[i].GetComponent<VersusCell>().TimeGO(on: true);
        }
    }

    public void TimeInfoExit()
    {
        for (int i = 0; i < _pooledGameObjects.Count; i++)
        {
            _pooledGameObjects[i].GetComponent<VersusCell>().TimeGO(on: false);
        }
    }
}
