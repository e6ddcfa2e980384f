/*
 * A pause-screen viewer for upgrade cards collected during a level. While enabled, each
 * CardItem.onGetCard appends the ID to tempList. BtnDecks, also reachable through the static
 * onDecks action, freezes time, disables control and fills a scroll list with pooled DecksCard
 * rows. BtnBack restores time and control and deactivates every row. Clicking a row calls
 * UpdateCard, which shows the card's icon, name and description.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DecksUI : MonoBehaviour
{
    /// <summary>
    /// Duplicates are kept, so each pickup gets its own row even for the same ID.
    /// </summary>
    public List<int> tempList = new List<int>();

    [SerializeField]
    RectTransform content;
    [SerializeField]
    Animator anim;
    AllArcadeUpgrade allArcadeUpgrade;

    #region

    /// <summary>
    /// Static, so invoking it opens the deck on every enabled DecksUI.
    /// </summary>
    public static System.Action onDecks;
    public GameObject GameObjectToPool;  // The GameObject you want to use with the pooler.
    protected List<GameObject> _pooledGameObjects = new List<GameObject>(); // A collection that will be used to store our pooled GameObjects.

    [SerializeField]
    private Transform _waitingPool; // We will store our disabled pooled GameObjects beneath this object in the hierarchy.

    #endregion

    #region card
    [Header("card")]
    [SerializeField]
    GameObject cardGo;
    [SerializeField]
    Image cardIcon;
    [SerializeField]
    Text cardName;
    [SerializeField]
    Text cardDes;
    #endregion


    private void Start()
    {
        allArcadeUpgrade = PersistentSingleton<ReadAllText>.Instance.AllArcadeUpgrade();
    }

    private void OnEnable()
    {
        onDecks += BtnDecks;
        CardItem.onGetCard += GetCard;
    }

    private void OnDisable()
    {
        onDecks -= BtnDecks;
        CardItem.onGetCard -= GetCard;
    }

    public void BtnDecks()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(1);
        Singleton<TimeScale>.Instance.SetTimeScale0();
        Singleton<ControlManager>.Instance.ControlOff();
        Init();
        anim.Play("toOn");
    }

    public void BtnBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        Singleton<TimeScale>.Instance.SetTimeScale1();
        Singleton<ControlManager>.Instance.ControlOn();
        PooledGameObjectsActiveFalse();
        anim.Play("toOff");
    }

    void GetCard(int _id)
    {
        tempList.Add(_id);
    }

    //创建预设
    void Init()
    {
        int count = tempList.Count;
        // With no cards, the list is not resized and no rows are shown.
        if (count == 0)
            return;

        // Each row takes 16 units of height, so 5 cards give a height of 80; the width is kept.
        content.sizeDelta = new Vector2(content.sizeDelta.x, 16 * count);

        for (int i = 0; i < count; i++)
        {
            //创建
            GameObject go = GetPooledGameObject();
            DecksCard decksCard = go.GetComponent<DecksCard>();
            decksCard.UpdateContent(this, tempList[i], allArcadeUpgrade.arcadeUpgrades[tempList[i]].Name);
            go.SetActive(true);
        }
    }

    #region 实例池
    protected GameObject GetPooledGameObject()
    {
        for (int i = 0; i < _pooledGameObjects.Count; i++)
        {
            if (!_pooledGameObjects[i].gameObject.activeInHierarchy)
            {
                return _pooledGameObjects[i];
            }
        }

        return AddOneObjectToThePool();
    }

    protected virtual GameObject AddOneObjectToThePool()
    {
        if (GameObjectToPool == null)
        {
            Debug.LogWarning("The " + gameObject.name + " ObjectPooler doesn't have any GameObjectToPool defined.", gameObject);
            return null;
        }

        // New rows start inactive under _waitingPool and are named by pool index, giving the
        // prefab name plus "-0", "-1" and so on.
        GameObject newGameObject = (GameObject)Instantiate(GameObjectToPool);
        newGameObject.gameObject.SetActive(false);
        // We set the parent of our newly created object. If you want, you can define a parent in your ObjectPooler instead of _waitingPool, and use this one instead, for better hierarchical organization.
        newGameObject.transform.SetParent(_waitingPool.transform, false);
        newGameObject.name = GameObjectToPool.name + "-" + _pooledGameObjects.Count;
        _pooledGameObjects.Add(newGameObject);
        return newGameObject;
    }

    // 全关
    void PooledGameObjectsActiveFalse()
    {
        for (int i = 0; i < _pooledGameObjects.Count; i++)
        {
            _pooledGameObjects[i].SetActive(false);
        }
    }
    #endregion

    public void UpdateCard(int i)
    {
        cardName.text = allArcadeUpgrade.arcadeUpgrades[i].Name;
        cardDes.text = allArcadeUpgrade.arcadeUpgrades[i].Description;
        cardIcon.sprite = Resources.Load<Sprite>("ArcUpgrade/" + i.ToString());

        // Once shown, the detail panel stays active and later selections just overwrite its
        // contents.
        if (!cardGo.activeSelf)
        {
            cardGo.SetActive(true);
        }
    }
}
