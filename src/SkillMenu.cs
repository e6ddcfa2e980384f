/*
 * Shows four upgrade cards for the selected character, fills each from the arcade upgrade table
 * loaded in Start, and sets each card's buy button from its saved unlock state and the current
 * skill points. Refresh stores the character ID, reads skill points from stage completeness, then
 * rebuilds the cards. BtnPurchase records the chosen upgrade and calls Refresh again. Start must
 * run before Refresh, since card setup reads allArcadeUpgrade. The first title tap sets
 * testUnlock, which makes every not-yet-owned card's button interactable whatever the points.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillMenu : Singleton<SkillMenu>
{
    #region Header SkillMenu
    [Header("SkillMenu")]
    [SerializeField] private Animator animCharacterUI;

    #endregion

    #region Header Header
    [Header("Header")]
    [SerializeField] private Text skillPointCount;

    private int stageCompleteness;
    private int skillPoint;
    #endregion

    #region Header SelectUpgrade
    [Header("SelectUpgrade")]
    [SerializeField] private Image[] cardIcon;           // 技能圖示
    [SerializeField] private Text[] cardName;            // 技能名稱
    [SerializeField] private Text[] cardDes;             // 技能敘述

    [SerializeField] private GameObject[] bgCost;        // 要spcost的物件
    [SerializeField] private Button[] purchase;          // 按下購買花spcost

    [SerializeField] private GameObject[] unlock;



    private AllArcadeUpgrade allArcadeUpgrade;
    private int[] upgradeID = new int[4];
    private int characterID;

    private int tapTitleTimes;
    private bool testUnlock;
    #endregion

    private void Start()
    {
        // The table is loaded once here, and SetSelectUpgradeUI indexes into it, so a Refresh
        // before Start would meet a null reference.
        allArcadeUpgrade = PersistentSingleton<ReadAllText>.Instance.AllArcadeUpgrade();
    }

    public void Refresh(int charID)
    {
        characterID = charID;
        RefreshSkillPoint();
        RefreshNodes();
    }

    private void RefreshSkillPoint()
    {
        stageCompleteness = TempData.GetStageCompleteness();
        // Skill points equal stage completeness directly, and nothing here subtracts spent points,
        // so buying an upgrade does not lower this count.
        skillPoint = stageCompleteness;
        skillPointCount.text = skillPoint.ToString();
    }

    private void RefreshNodes()
    {
        // Each listed character ID maps to four consecutive table indices; IDs 5, 8 and any others
        // match no branch, so the cards keep whatever the last refresh drew.
        if (characterID == 0)
        {
            SetSelectUpgradeUI(27, 28, 29, 30);
        }
        else if (characterID == 1)
        {
            SetSelectUpgradeUI(31, 32, 33, 34);
        }
        else if (characterID == 2)
        {
            SetSelectUpgradeUI(35, 36, 37, 38);
        }
        else if (characterID == 3)
        {
            SetSelectUpgradeUI(39, 40, 41, 42);
        }
        else if (characterID == 4)
        {
            SetSelectUpgradeUI(43, 44, 45, 46);
        }
        else if (characterID == 6)
        {
            SetSelectUpgradeUI(47, 48, 49, 50);
        }
        else if (characterID == 7)
        {
            SetSelectUpgradeUI(51, 52, 53, 54);
        }
        else if (characterID == 9)
        {
            SetSelectUpgradeUI(55, 56, 57, 58);
        }
    }

    private void SetSelectUpgradeUI(int s, int s1, int s2, int s3)
    {
        for (int i = 0; i < 4; i++)
        {
            // Maps loop position i onto the matching parameter, so card i shows table entry s, s1,
            // s2 or s3.
            int index = 0;

            switch (i)
            {
                case 0: index = s; break;
                case 1: index = s1; break;
                case 2: index = s2; break;
                case 3: index = s3; break;
            }

            cardName[i].text = allArcadeUpgrade.arcadeUpgrades[index].Name;
            cardDes[i].text = allArcadeUpgrade.arcadeUpgrades[index].Description;
            // The stored ID, not the table index, is what BtnPurchase saves and what names the
            // icon sprite under the ArcUpgrade resources folder.
            upgradeID[i] = allArcadeUpgrade.arcadeUpgrades[index].ID;
            cardIcon[i].sprite = Resources.Load<Sprite>("ArcUpgrade/" + upgradeID[i].ToString());

            // Owned upgrades hide the cost and button and show the unlock marker; this check comes
            // first, so owned cards still show as unlocked after testUnlock is set.
            if (TempData.GetBasicUpgrade(index) == 1)
            {
                bgCost[i].SetActive(false);
                purchase[i].interactable = true;
                purchase[i].gameObject.SetActive(false);
                unlock[i].SetActive(true);
            }
            else if (testUnlock)
            {
                bgCost[i].SetActive(true);
                purchase[i].interactable = true;
                purchase[i].gameObject.SetActive(true);
                unlock[i].SetActive(false);
            }
            else if (skillPoint < 4 * i + 4)
            {
                bgCost[i].SetActive(true);
                purchase[i].interactable = false;
                purchase[i].gameObject.SetActive(true);
                unlock[i].SetActive(false);
            }
            else
            {
                bgCost[i].SetActive(true);
                purchase[i].interactable = true;
                purchase[i].gameObject.SetActive(true);
                unlock[i].SetActive(false);
            }
        }
    }

    public void BtnPurchase(int id)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        // id is the card slot 0 to 3 set on the button; it becomes the upgrade ID captured at the
        // last refresh, then Refresh redraws so that card can flip to unlocked.
        TempData.SetBasicUpgrade(upgradeID[id]);
        Refresh(characterID);
    }
    public void BtnTitleUnlock()
    {
        tapTitleTimes++;
        // Only the first tap acts; later taps just raise the counter, and testUnlock stays true
        // for the life of this component.
        if (tapTitleTimes == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
            testUnlock = true;
            RefreshNodes();
        }
    }
    public void BtnBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        // Leaving the menu is handed to the animator trigger; this method does not deactivate
        // anything itself.
        animCharacterUI.SetTrigger("upgradeBack");
    }
}
