/*
 * Runs the arcade-mode menu. Run progress (arcing flag, step, character ID, stage ID) is kept in
 * PlayerPrefs, so it survives loading the Level scene and coming back. Start loads the stage and
 * upgrade tables, then shows character select when no run is active, or calls InitMain. InitMain
 * reads the last fight's result from TempData. A defeat ends the run. A victory advances the step
 * and offers upgrade cards before the next stage is chosen. SelectStage writes boss HP and attack
 * to TempData and either fixes the stage or offers two. BtnOK hands mode, stage and character to
 * TempData and loads Level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArcadeUI : MonoBehaviour
{
    [SerializeField]
    Animator anim;

    [SerializeField]
    AudioClip bgm;

    AllStageInfo allStageInfo;
    AllArcadeUpgrade allArcadeUpgrade;

    #region 角色
    [Header("SelectChar")]
    [SerializeField]
    GameObject selectCharUI;
    #endregion

    #region SelectStage
    [Header("SelectStage")]
    [SerializeField]
    GameObject selectStageUI;
    [SerializeField]
    Image[] stageCardIcon;
    [SerializeField]
    Text[] stageCardName;
    /// <summary>
    /// Stage IDs behind the two stage cards; BtnStageSelect reads them by card index 0 or 1.
    /// </summary>
    int[] tempSelectStageID = new int[2];
    string stepDes;
    /// <summary>
    /// Stage for the next fight. SetArcMainInfo stores it in PlayerPrefs, BtnOK passes it to
    /// TempData.InitLevel, and BtnBossImage uses it to pick the voice clip.
    /// </summary>
    int stageID;
    #endregion

    #region ArcMainInfo
    [Header("ArcMainInfo")]
    [SerializeField]
    Text stepText;

    [SerializeField]
    Image bossImage;
    [SerializeField]
    Text bossName;
    [SerializeField]
    AudioClip[] bossAnswer;
    #endregion

    #region CharInfo
    [Header("CharInfo")]
    [SerializeField]
    GameObject panelCharInfo;
    [SerializeField]
    Image portrait;
    [SerializeField]
    Sprite[] portraits;
    /// <summary>
    /// Set when the info panel opens, so a repeated exit press plays the exit sound and animation
    /// only once.
    /// </summary>
    bool infoOn;
    #endregion

    #region SelectUpgrade
    [Header("SelectUpgrade")]
    [SerializeField]
    GameObject selectUpgradeUI;
    [SerializeField]
    Image[] cardIcon;
    [SerializeField]
    Text[] cardName;
    [SerializeField]
    Text[] cardDes;
    [SerializeField]
    GameObject selectUpgradeCard2; //默认显示3张卡，否则显示2张，对应的跳过第3张卡的设置 
    /// <summary>
    /// Upgrade IDs behind the cards, indexed by the button id passed to BtnCardUpgrade.
    /// </summary>
    int[] upgradeID = new int[3];

    public List<int> tempList;
    /// <summary>
    /// Upgrade IDs offered to character 6; the same as grnList plus 5 and 7.
    /// </summary>
    List<int> jlnList = new List<int>(12) // 爬
    {
        0,
        1,
        2,
        3,
        6,
        10,
        14,
        17,
        20,
        25, //跑卡加速
        //海肯
        5,
        7
    };
    /// <summary>
    /// Offered to character 5 once upgrade 11 is held; each list leads with its own gate card, 11
    /// here and 12 in tanList1.
    /// </summary>
    List<int> tanList = new List<int>(10)  //单 
    {
        11,
        0,
        1,
        2,
        10, //充能联合 
        13,
        14,
        15,
        16,
        17,
        18
    };
    List<int> tanList1 = new List<int>(10)  //单2 
    {
        12,
        0,
        1,
        2,
        10, //充能联合 
        13,
        14,
        19,
        20,
        21,
        22
    };
    List<int> grnList = new List<int>(10) //rm
    {
        0,
        1,
        2,
        3,
        6,
        10,
        14,
        17,
        20,
        25 //跑卡加速
    };
    #endregion

    #region victory&defeat
    [Header("victory&defeat")]
    [SerializeField]
    GameObject panelVictory;
    [SerializeField]
    GameObject panelDefeat;
    #endregion


    private void Start()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBgm(bgm);

        //读取关卡/升级信息 
        allStageInfo = PersistentSingleton<ReadAllText>.Instance.AllStageInfo();
        allArcadeUpgrade = PersistentSingleton<ReadAllText>.Instance.AllArcadeUpgrade();

        ArcIng();
    }

    void ArcIng()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first launch goes to character
        // select; any value other than 0 or 1 shows neither screen.
        int arcing = GetArcing();
        if (arcing == 0) //没开始游戏
        {
            InitChar();
        }
        else if (arcing == 1) //推进中
        {
            InitMain();
        }
    }

    void SetArcing(int i)
    {
        PlayerPrefs.SetInt("arcing", i);
    }

    /// <summary>
    /// Stage ID -1 matches no stage pair in SetSelectStageUI, so the next run always asks for a
    /// stage choice.
    /// </summary>
    void SetArcingEnd()
    {
        SetArcing(0);
        SetArcStageID(-1);
        TempData.SetArcUpgradeNone();
    }

    int GetArcing()
    {
        return PlayerPrefs.GetInt("arcing");
    }

    //选择角色阶段初始化
    void InitChar()
    {
        selectCharUI.SetActive(true);
    }

    public void BtnSelectChar(int id)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        selectCharUI.SetActive(false);
        // The step and character are stored before InitMain, because InitMain reads the step and
        // the stage lookups depend on it.
        SetArcing(1);
        SetArcStep(1);
        SetArcCharID(id);//记录选择角色
        InitMain();
        TempData.SetArcUpgradeNone(); //第一战不用复原
    }

    void SetArcCharID(int id)
    {
        PlayerPrefs.SetInt("arcCharID", id);
    }

    int GetArcCharID()
    {
        return PlayerPrefs.GetInt("arcCharID");
    }

    //初始化
    void InitMain()
    {
        int arcStageStep = GetArcStep();

        //3结局
        int state = TempData.Get3rdVL();
        // 2 is a defeat and 1 a victory; any other value resumes the current step, as when the
        // player came back via BtnBack. Example: a victory at step 3 gives 4, shows upgrade cards,
        // then fixes stage 43. A victory at step 7 gives 8, which shows the victory panel.
        if (state == 2)
        {
            panelDefeat.SetActive(true);
            SetArcingEnd();
        }
        else if (state == 1)
        {
            arcStageStep++;
            if (arcStageStep == 8) //通关
            {
                panelVictory.SetActive(true);
                SetArcingEnd();
            }
            else
            {
                SetArcStep(arcStageStep);
                ArcUpgrade();
                SelectStage(arcStageStep);
            }
        }
        else
        {
            SelectStage(arcStageStep);
        }

        // Cleared so that re-entering this scene without a new result resumes the same step
        // instead of advancing again.
        TempData.Set3rdVL(0);//归零 再来一次不跳角色选择
    }

    void SetArcStep(int i)
    {
        PlayerPrefs.SetInt("arcStep", i);
    }

    int GetArcStep()
    {
        return PlayerPrefs.GetInt("arcStep");
    }

    /// <summary>
    /// Steps 1 and 4 fix the stage; the other steps offer a pair. Step 7 sets no boss HP or attack.
    /// </summary>
    void SelectStage(int arcStageStep)
    {
        if (arcStageStep == 1)
        {
            stageID = 33;
            stepDes = "关卡1/6";
            TempData.SetArcBossHP(600);
            TempData.SetArcBossAtk(6);
        }
        else if (arcStageStep == 2)
        {
            SetSelectStageUI(38, 41);
            stepDes = "关卡2/6";
            TempData.SetArcBossHP(700);
            TempData.SetArcBossAtk(7);
        }
        else if (arcStageStep == 3)
        {
            SetSelectStageUI(35, 42);
            stepDes = "关卡3/6";
            TempData.SetArcBossHP(700);
            TempData.SetArcBossAtk(7);
        }
        else if (arcStageStep == 4)
        {
            stageID = 43;
            stepDes = "关卡4/6";
            TempData.SetArcBossHP(800);
            TempData.SetArcBossAtk(8);
        }
        else if (arcStageStep == 5)
        {
            SetSelectStageUI(32, 34);
            stepDes = "关卡5/6";
            TempData.SetArcBossHP(800);
            TempData.SetArcBossAtk(8);
        }
        else if (arcStageStep == 6)
        {
            SetSelectStageUI(37, 39);
            stepDes = "最终决戦";
            TempData.SetArcBossHP(1000);
            TempData.SetArcBossAtk(10);
        }
        else if (arcStageStep == 7)
        {
            SetSelectStageUI(36, 40);
            stepDes = "额外关卡";
        }

        // Runs for every step; while the stage cards are up, it shows whatever stageID holds until
        // BtnStageSelect replaces it.
        SetArcMainInfo();
    }

    void SetSelectStageUI(int s, int s1)
    {
        // A stored ID matching either stage of the pair means this step's choice was already made,
        // so it is reused without asking. Example: step 2 with a stored 41 sets stageID to 41.
        int tempID = GetArcStageID();
        if (tempID != s && tempID != s1)
        {
            stageCardIcon[0].sprite = Resources.Load<Sprite>("ArcBoss/" + s.ToString());
            stageCardName[0].text = allStageInfo.stageInfos[s].Name;
            tempSelectStageID[0] = s;

            stageCardIcon[1].sprite = Resources.Load<Sprite>("ArcBoss/" + s1.ToString());
            stageCardName[1].text = allStageInfo.stageInfos[s1].Name;
            tempSelectStageID[1] = s1;

            selectStageUI.SetActive(true);
        }
        else
        {
            stageID = tempID;
            SetArcMainInfo();
        }
    }

    public void BtnStageSelect(int id)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        stageID = tempSelectStageID[id];
        SetArcStageID(tempSelectStageID[id]);
        SetArcMainInfo();
        selectStageUI.SetActive(false);
    }

    public static void SetArcStageID(int i)
    {
        PlayerPrefs.SetInt("arcStageID", i);
    }

    public static int GetArcStageID()
    {
        return PlayerPrefs.GetInt("arcStageID");
    }

    void SetArcMainInfo()
    {
        SetArcStageID(stageID);
        stepText.text = stepDes;
        bossImage.sprite = Resources.Load<Sprite>("ArcBoss/" + stageID.ToString());
        bossName.text = allStageInfo.stageInfos[stageID].Name;
    }

    //boss头像按扭 播放回复语音
    public void BtnBossImage()
    {
        // The clip index is stageID minus 30, so stage 33 plays bossAnswer[3]; the array must
        // reach the highest stage ID used.
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAnswer[stageID - 30]);
    }

    void InitCharInfo()
    {
        panelCharInfo.SetActive(true);
        infoOn = true;
        // Portraits are indexed by character ID, so the array needs an entry for every selectable
        // ID.
        portrait.sprite = portraits[GetArcCharID()];
        anim.Play("info");
    }

    public void BtnCharInfoExit()
    {
        if (!infoOn)
            return;

        infoOn = false;
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        anim.Play("infoExit");
    }

    void AnimCharInfoExit()
    {
        panelCharInfo.SetActive(false);
    }

    /// <summary>
    /// Only characters 6, 5 and 9 get an upgrade offer; any other ID skips the card screen.
    /// </summary>
    void ArcUpgrade()
    {
        //爬
        if (GetArcCharID() == 6)
        {
            SetSelectUpgradeListAndUI(jlnList);
        }
        //单 
        else if (GetArcCharID() == 5) // tanList tanList1
        {
            if (TempData.GetArcUpgrade(11) == 1) //拿了单 
            {
                SetSelectUpgradeListAndUI(tanList);
            }
            else if (TempData.GetArcUpgrade(12) == 1) //拿了单2
            {
                SetSelectUpgradeListAndUI(tanList1);
            }
            else //没拿或者都拿了：拿第一个 
            {
                // Neither gate card is held, so the choice is between 11 and 12 alone; -1 hides
                // the third card.
                SetSelectUpgradeUI(11,12,-1);
            }
        }
        //rm
        else if (GetArcCharID() == 9)
        {
            SetSelectUpgradeListAndUI(grnList);
        }
    }

    public void BtnCardUpgrade(int id)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        selectUpgradeUI.SetActive(false);
        // Records the upgrade as held, which removes it from later offers in
        // SetSelectUpgradeListAndUI.
        TempData.SetArcUpgrade(upgradeID[id]);
    }


    /// <summary>
    /// 第3个值 小于0 则认为 显示2张卡
    /// </summary>
    /// <param name="s"></param>
    /// <param name="s1"></param>
    /// <param name="s2"></param>
    void SetSelectUpgradeUI(int s, int s1, int s2)
    {
        // tempInt indexes the table, but upgradeID and the icon use the record's ID field. A -1
        // hides selectUpgradeCard2 and leaves that slot's texts and upgradeID[2] as they were.
        for (int i = 0; i < 3; i++)
        {
            int tempInt=0;
            switch (i)
            {
                case 0:
                    tempInt = s;
                    break;
                case 1:
                    tempInt = s1;
                    break;
                case 2:
                    tempInt = s2;
                    break;
                default:
                    break;
            }

            if (tempInt==-1) //2张卡
            {
                selectUpgradeCard2.SetActive(false);
            }
            else
            {
                cardName[i].text = allArcadeUpgrade.arcadeUpgrades[tempInt].Name;
                cardDes[i].text = allArcadeUpgrade.arcadeUpgrades[tempInt].Description;
                upgradeID[i] = allArcadeUpgrade.arcadeUpgrades[tempInt].ID;
                cardIcon[i].sprite = Resources.Load<Sprite>("ArcUpgrade/" + upgradeID[i].ToString());
            }
        }

        selectUpgradeUI.SetActive(true);
    }

    void SetSelectUpgradeListAndUI(List<int> playerList)
    {
        // Works on a copy, so removing held upgrades never shrinks the character's list.
        tempList = new List<int>(playerList);
        for (int i = 0; i < playerList.Count; i++)
        {
            //拿了移除选项
            if (TempData.GetArcUpgrade(playerList[i]) != 0)
            {
                tempList.Remove(playerList[i]);
            }
        }

        //洗牌算法
        for (int i = 0; i < tempList.Count; i++)
        {//向后遍历
            // Random.Range with ints excludes its upper bound, so r falls in i..Count-1: a
            // Fisher–Yates shuffle.
            int r = Random.Range(i, tempList.Count);//获取一个范围内的随机数             
            int temp = tempList[i];//记录temp
            tempList[i] = tempList[r];//使当前值和随机数对应的值交换
            tempList[r] = temp;//使随机数位置的值变为当前值，从而达到打乱集合元素顺序的目的
        }

        // At least three upgrades must remain unheld, or this indexing throws.
        SetSelectUpgradeUI(tempList[0], tempList[1], tempList[2]);
    }
    #region 按钮
    /// <summary>
    /// Level type 1 is the value this class sets for arcade fights.
    /// </summary>
    public void BtnOK()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        //设置模式
        TempData.SetLevelType(1);

        //初始化关卡数据
        TempData.InitLevel(stageID);

        //设置角色ID
        TempData.SetCharacterID(GetArcCharID());

        LoadScene.Named("Level");
    }


    public void BtnCharInfo()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        InitCharInfo();
    }

    public void BtnBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        // Unlike BtnQuit, this keeps the run state, so returning to this scene resumes the same
        // step.
        LoadScene.Named("StageSelect");
    }

    //退出并中断街机模式
    public void BtnQuit()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        SetArcingEnd();
        LoadScene.Named("StageSelect");
    }
    #endregion
}
