/*
 * Runs a character's upgrade panel. onUiSwitch(true, id) plays the toOn animation and calls
 * Refresh, which reads skill points, fills four basic upgrade cards chosen by character, and shows
 * the support slot at card index 5. Purchases and support choices are saved in TempData and
 * redrawn through Refresh or RefreshCharms. A pooled list of CardCell objects forms the support
 * picker; CardUpgrade takes a position in the list last shown by SetCharmsUpgradeUI, and -1 clears
 * the slot. Everything reads allArcadeUpgrade, which Start loads, so Refresh depends on Start
 * having run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeUI : MonoBehaviour
{
    private AllArcadeUpgrade allArcadeUpgrade;

    private int characterID;

    [Header("Header")]
    [SerializeField] private Text skillPointCount;

    private int skillPoint;

    [Header("SelectUpgrade")]
    [SerializeField] private Image[] cardIcon;
    [SerializeField] private Text[] cardName;
    [SerializeField] private Text[] cardDes;
    [SerializeField] private GameObject[] bgCost;
    [SerializeField] private Button[] purchase;
    [SerializeField] private GameObject[] cardLight;
    /// <summary>
    /// The ID field of each of the four shown cards, in card order, used by BtnPurchase.
    /// </summary>
    private int[] upgradeID = new int[4];
    /// <summary>
    /// Data indexes of the picker entries by position, with room for ten.
    /// </summary>
    private int[] charmsUpgradeID = new int[10];

    private int tapTitleTimes;

    private bool testUnlock;

    [Header("SelectUpgrade")]
    [SerializeField] private GameObject selectUpgradeUI;
    [SerializeField] private Image card5bg;
    [SerializeField] private Sprite[] cardBgImg;
    private int supportID;

    [Header("ObjectPooler")]
    [SerializeField] private GameObject GameObjectToPool;
    [SerializeField] private Transform _waitingPool;
    private List<GameObject> _pooledGameObjects = new List<GameObject>();

    [SerializeField] Animator anim;

    public static Action<bool, int> onUiSwitch;

    void Start()
    {
        allArcadeUpgrade = PersistentSingleton<ReadAllText>.Instance.AllArcadeUpgrade();
    }

    public void Refresh(int charID)
    {
        characterID = charID;
        RefreshSkillPoint();
        RefreshNodes();
        RefreshCharms();
    }

    private void RefreshSkillPoint()
    {
        // Skill points equal the completed stage count saved by StageInfoUI.
        skillPoint = TempData.GetStageCompleteness();
        skillPointCount.text = skillPoint.ToString();
    }

    private void RefreshNodes()
    {
        // Each character maps to four arcadeUpgrades indexes in card order. An id with no case,
        // such as 8, leaves the cards as they were.
        switch (characterID)
        {
            case 0:
                SetSelectUpgradeUI(27, 28, 29, 30);
                break;
            case 1:
                SetSelectUpgradeUI(31, 32, 33, 34);
                break;
            case 2:
                SetSelectUpgradeUI(35, 36, 37, 38);
                break;
            case 3:
                SetSelectUpgradeUI(39, 40, 41, 42);
                break;
            case 4:
                SetSelectUpgradeUI(43, 44, 45, 46);
                break;
            case 5:
                SetSelectUpgradeUI(15, 16, 17, 18);
                break;
            case 6:
                SetSelectUpgradeUI(49, 48, 50, 47);
                break;
            case 7:
                SetSelectUpgradeUI(51, 52, 53, 54);
                break;
            case 9:
                SetSelectUpgradeUI(55, 56, 57, 58);
                break;
            case 10:
                SetSelectUpgradeUI(19, 20, 21, 22);
                break;
        }
    }

    private void SetSelectUpgradeUI(int s, int s1, int s2, int s3)
    {
        for (int i = 0; i < 4; i++)
        {
            int allDataIndex = 0;
            switch (i)
            {
                case 0:
                    allDataIndex = s;
                    break;
                case 1:
                    allDataIndex = s1;
                    break;
                case 2:
                    allDataIndex = s2;
                    break;
                case 3:
                    allDataIndex = s3;
                    break;
            }
            cardName[i].text = allArcadeUpgrade.arcadeUpgrades[allDataIndex].Name;
            cardDes[i].text = allArcadeUpgrade.arcadeUpgrades[allDataIndex].Description;
            upgradeID[i] = allArcadeUpgrade.arcadeUpgrades[allDataIndex].ID;
            // Icons are looked up by the entry's ID field under ArcUpgrade, not by data index.
            cardIcon[i].sprite =
                Resources.Load<Sprite>("ArcUpgrade/" + upgradeID[i].ToString());
            // Owned cards, checked by data index, hide the cost, button and highlight. Otherwise
            // the test unlock enables every card. Without it, card i needs at least 4*i+4 skill
            // points, so with 9 points cards 0 and 1 are buyable and cards 2 and 3 show a disabled
            // button.
            if (TempData.GetBasicUpgrade(allDataIndex) == 1)
            {
                bgCost[i].SetActive(false);
                purchase[i].interactable = true;
                purchase[i].gameObject.SetActive(false);
                cardLight[i].SetActive(false);
            }
            else if (testUnlock)
            {
                bgCost[i].SetActive(true);
                purchase[i].interactable = true;
                purchase[i].gameObject.SetActive(true);
                cardLight[i].SetActive(true);
            }
            else if (skillPoint < 4 * i + 4)
            {
                bgCost[i].SetActive(true);
                purchase[i].interactable = false;
                purchase[i].gameObject.SetActive(true);
                cardLight[i].SetActive(false);
            }
            else
            {
                bgCost[i].SetActive(true);
                purchase[i].interactable = true;
                purchase[i].gameObject.SetActive(true);
                cardLight[i].SetActive(true);
            }
        }
    }

    public void BtnPurchase(int id)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        // Records the card's ID from upgradeID and spends no points. Refresh then redraws
        // everything for the same character.
        TempData.SetBasicUpgrade(upgradeID[id]);
        Refresh(characterID);
    }

    public void BtnTitle()
    {
        tapTitleTimes++;
        // Later taps only keep counting, so the unlock is applied once and stays on.
        if (tapTitleTimes == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
            testUnlock = true;
            RefreshNodes();
        }
    }

    public void BtnBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemBack();
        onUiSwitch?.Invoke(false, -1);
    }

    private void RefreshCharms()
    {
        supportID = TempData.GetSupportUpgrade(characterID);
        // A stored 0 means an empty slot: the plain background, no icon and blank texts.
        if (supportID == 0)
        {
            card5bg.sprite = cardBgImg[0];
            cardIcon[5].gameObject.SetActive(false);
            cardName[5].text = "";
            cardDes[5].text = "";
            return;
        }
        card5bg.sprite = cardBgImg[1];
        cardIcon[5].gameObject.SetActive(true);
        cardIcon[5].sprite =
            Resources.Load<Sprite>("ArcUpgrade/" + supportID.ToString());
        // The stored value is a data index into arcadeUpgrades, because CardUpgrade saves it from
        // charmsUpgradeID.
        cardName[5].text = allArcadeUpgrade.arcadeUpgrades[supportID].Name;
        cardDes[5].text = allArcadeUpgrade.arcadeUpgrades[supportID].Description;
    }

    public void BtnCharms(int i)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        // The parameter is ignored; every character is offered the same eight entries.
        SetCharmsUpgradeUI(new int[] { 63, 59, 65, 66, 64, 62, 60, 61 });
    }

    private void SetCharmsUpgradeUI(int[] s)
    {
        // Hides all picker cells before reuse, so cells are handed out again in list order.
        PooledGameObjectsActiveFalse();
        for (int i = 0; i < s.Length; i++)
        {
            int allDataIndex = s[i];
            charmsUpgradeID[i] = allDataIndex;
            var o = GetPooledGameObject();
            // Each cell gets its list position, which is the value CardUpgrade expects.
            o.GetComponent<CardCell>().UpdateContent(
                Resources.Load<Sprite>("ArcUpgrade/" + allArcadeUpgrade.arcadeUpgrades[allDataIndex].ID.ToString()),
                allArcadeUpgrade.arcadeUpgrades[allDataIndex].Name,
                allArcadeUpgrade.arcadeUpgrades[allDataIndex].Description,
                i,
                this);
            o.SetActive(true);
        }
        selectUpgradeUI.SetActive(true);
    }

    public void CardUpgrade(int id)
    {
        // -1 stores 0, the empty-slot value that RefreshCharms checks for.
        if (id == -1)
        {
            TempData.SetSupportUpgrade(characterID, 0);
        }
        else
        {
            TempData.SetSupportUpgrade(characterID, charmsUpgradeID[id]);
        }

        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        RefreshCharms();
        selectUpgradeUI.SetActive(false);
    }

    public void BtnSelectUpgradeBg()
    {
        // Closes the picker and redraws the slot without changing the saved support.
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        RefreshCharms();
        selectUpgradeUI.SetActive(false);
    }

    private GameObject GetPooledGameObject()
    {
        // Returns the first inactive pooled cell, or else creates a new inactive one under the
        // waiting pool.
        if (_pooledGameObjects != null)
        {
            for (int i = 0; i < _pooledGameObjects.Count; i++)
            {
                if (!_pooledGameObjects[i].activeSelf)
                {
                    return _pooledGameObjects[i];
                }
            }
        }
        return AddOneObjectToThePool();
    }

    protected virtual GameObject AddOneObjectToThePool()
    {
        GameObject newGameObject = (GameObject)Instantiate(GameObjectToPool);
        newGameObject.SetActive(false);
        newGameObject.transform.SetParent(_waitingPool.transform, false);
        newGameObject.name = GameObjectToPool.name + "-" + _pooledGameObjects.Count;
        _pooledGameObjects.Add(newGameObject);
        return newGameObject;
    }

    private void PooledGameObjectsActiveFalse()
    {
        if (_pooledGameObjects != null)
        {
            for (int i = 0; i < _pooledGameObjects.Count; i++)
            {
                _pooledGameObjects[i].SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        onUiSwitch += UiSwitch;
    }

    private void OnDisable()
    {
        onUiSwitch -= UiSwitch;
    }

    private void UiSwitch(bool on, int i)
    {
        if (on)
        {
            anim.Play("toOn");
            // The int is the character id. BtnBack sends -1, which the off branch ignores.
            Refresh(i);
        }
        else
        {
            anim.Play("toOff");
        }
    }
}
