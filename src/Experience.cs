/*
 * Tracks level and experience in level type 2 only; Start, OnEnable and OnDisable each check that
 * type. It adds every ExperienceManager change amount and levels up through the neededExp table.
 * RiskLevelUp is called once per level gained and ExperienceManager.LevelUp once per gain. The
 * slider shows progress toward the current level's threshold.
 */
using UnityEngine;

//经验和等级
public class Experience : MonoBehaviour
{
    [SerializeField]
    int level;
    [SerializeField]
    int curExp;//当前经验

    int maxLv = 25;
    /// <summary>
    /// neededExp[level - 1] is the experience needed to leave that level. At level 25 the last
    /// entry is only used for the slider display.
    /// </summary>
    int[] neededExp = new int[25] { 240, 400, 520, 600, 680, 760, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2200, 2400, 2600, 2800, 3000, 4000 };

    [SerializeField]
    UISlider expSlider;

    // Use this for initialization
    void Start()
    {
        if (TempData.GetLevelType() == 2) //随机冒险：加载经验数据 
        {
            Init();
        }
    }

    private void OnEnable()
    {
        if (TempData.GetLevelType() == 2) //随机冒险：加载经验数据 
        {
            Singleton<ExperienceManager>.Instance.OnExperienceChange += HandleExperienceChange;
        }
    }

    private void OnDisable()
    {
        if (TempData.GetLevelType() == 2) //随机冒险：加载经验数据 
        {
            Singleton<ExperienceManager>.Instance.OnExperienceChange -= HandleExperienceChange;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        level = 1;
        curExp = 0;

        expSlider.gameObject.SetActive(true);

        if (expSlider != null)
        {
            expSlider.UpdateValue(curExp, neededExp[level - 1]);
            expSlider.SetLv(level);
        }
    }

    /// <summary>
    /// 游戏过程中收集经验 
    /// </summary>
    /// <param name="amount"></param>
    public void HandleExperienceChange(int amount)
    {
        curExp += amount;

        #region 升级
        // Example: at level 1 with 200, a gain of 500 gives 700. Minus 240 gives 460 at level 2,
        // and minus 400 gives 60 at level 3. Since 60 is below 520, the loop stops: RiskLevelUp is
        // called twice and LevelUp once.
        if (curExp >= neededExp[level - 1])
        {
            while (curExp >= neededExp[level - 1] && level < maxLv)
            {
                curExp -= neededExp[level - 1];
                level++;

                GetComponent<PlayerControl>().RiskLevelUp();
            }

            if (expSlider != null)
            {
                expSlider.SetLv(level);
            }

            Singleton<ExperienceManager>.Instance.LevelUp(transform.position);
            // At the cap, the experience is zeroed and the handler unsubscribes, so later gains no
            // longer reach this component.
            if (level == maxLv)
            {
                curExp = 0;
                Singleton<ExperienceManager>.Instance.OnExperienceChange -= HandleExperienceChange;
            }
        }
        #endregion

        if (expSlider != null)
        {
            expSlider.UpdateValue(curExp, neededExp[level - 1]);
        }
    }
}
