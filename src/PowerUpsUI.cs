/*
 * Runs the rogue power-up shop panel. Opening it through onUiSwitch(true) plays the toOn
 * animation, recomputes spendable gold and rebuilds one pooled PowerUpsCell per upgrade. Purchases
 * and resets change the levels stored in TempData and then repeat the same two refreshes. Spent
 * gold is never stored: RefreshGold derives it from the total and the current levels, and
 * RefreshAllCell reads that result, so it must run after RefreshGold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpsUI : MonoBehaviour
{
    private AllRogueUpgrade allRogueUpgrade;

    [SerializeField] private Text textGold;
    private int gold;

    private GameObject updateContentGo;
    private int updateContentCurLv;
    private int updateContentMaxLv;
    private string updateContentData;
    private bool updateContentAbleLvUp;
    /// <summary>
    /// Once BtnTest sets it, it stays true and lets every cell level up regardless of gold.
    /// </summary>
    private bool testLvUp;

    [Header("CellGroup")]
    [SerializeField] private GameObject GameObjectToPool;
    [SerializeField] private Transform _waitingPool;
    private List<GameObject> _pooledGameObjects = new List<GameObject>();

    [SerializeField] Animator anim;

    public static Action<bool> onUiSwitch;

    private void Start()
    {
        allRogueUpgrade = PersistentSingleton<ReadAllText>.Instance.AllRogueUpgrade();
    }

    private void RefreshGold()
    {
        gold = TempData.GetRogueGold();
        // Subtracts each upgrade's AllCost entry at its current level. For example, a total of 100
        // with entries 30 and 20 leaves 50.
        for (int i = 0; i < allRogueUpgrade.upgradeNum; i++)
        {
            gold -= allRogueUpgrade.rogueUpgrades[i].AllCost[GetLv(i)];
        }
        textGold.text = gold.ToString();
    }

    private void RefreshAllCell()
    {
        // All cells are hidden first, so GetPooledGameObject hands them out again in list order,
        // one per upgrade.
        PooledGameObjectsActiveFalse();
        for (int i = 0; i < allRogueUpgrade.upgradeNum; i++)
        {
            updateContentCurLv = GetLv(i);
            // Description holds one entry per level starting at 0, so its last index is the max
            // level.
            updateContentMaxLv = allRogueUpgrade.rogueUpgrades[i].Description.Length - 1;
            // At max level only the current text is shown, inside the colour tag. Otherwise the
            // current and next level texts are joined, with the next one coloured.
            if (updateContentCurLv == updateContentMaxLv)
            {
                updateContentData = "<color=#52dd71>" + allRogueUpgrade.rogueUpgrades[i].Description[updateContentCurLv] + "</color>";
            }
            else
            {
                updateContentData = allRogueUpgrade.rogueUpgrades[i].Description[updateContentCurLv] + " 至 " + "<color=#52dd71>"
                   + allRogueUpgrade.rogueUpgrades[i].Description[updateContentCurLv + 1] + "</color>";
            }
            if (testLvUp)
            {
                updateContentAbleLvUp = true;
            }
            else
            {
                // Affordability compares gold with the cost of the next step, which is Cost at the
                // current level.
                updateContentAbleLvUp = (gold >= allRogueUpgrade.rogueUpgrades[i].Cost[updateContentCurLv]);
            }
            updateContentGo = GetPooledGameObject();
            updateContentGo.GetComponent<PowerUpsCell>().UpdateContent(this, i,
                allRogueUpgrade.rogueUpgrades[i].Name,
                updateContentData,
                allRogueUpgrade.rogueUpgrades[i].Cost[updateContentCurLv],
                updateContentMaxLv,
                updateContentCurLv,
                updateContentAbleLvUp);
            updateContentGo.SetActive(true);
        }
    }

    public void CellLvUp(int _cellID)
    {
        // There is no gold check here. The cost shows up because RefreshGold recomputes gold from
        // the new level.
        SetLv(_cellID, GetLv(_cellID) + 1);
        RefreshGold();
        RefreshAllCell();
    }

    public void BtnReset()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        for (int i = 0; i < allRogueUpgrade.upgradeNum; i++)
        {
            SetLv(i,0);
        }
        RefreshGold();
        RefreshAllCell();
    }

    public void BtnBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemBack();
        onUiSwitch?.Invoke(false);
    }

    public void BtnTest()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        testLvUp = true;
        RefreshAllCell();
    }

    private int GetLv(int id)
    {
        return TempData.GetRogueUpgradeLv(id);
    }

    private void SetLv(int id, int lv)
    {
        TempData.SetRogueUpgradeLv(id, lv);
    }

    private GameObject GetPooledGameObject()
    {
        // Returns the first inactive pooled cell, or makes a new one if none is free.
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
        // New cells are created inactive under the waiting pool, keep their local layout, and are
        // named by their index in the pool.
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

    private void UiSwitch(bool on)
    {
        if (on)
        {
            anim.Play("toOn");
            RefreshGold();
            RefreshAllCell();
        }
        else
        {
            anim.Play("toOff");
        }
    }
}
