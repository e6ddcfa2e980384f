/*
 * Tracks the player's experience level from 1 to 25. The static OnExperienceChange event carries
 * gains into HandleExperienceChange, which carries overflow across as many levels as the gain
 * covers. For each level it calls the player's RiskLevelUp, and it then updates the slider and
 * plays level-up effects. At the top level it zeroes the bar and unsubscribes.
 */
using UnityEngine;
using System;

public class ExperienceManager : MonoBehaviour
{
	readonly int maxLv = 25;
	[SerializeField] int level;
	[SerializeField] int curExp;
    /// <summary>
    /// Experience needed to leave each level, indexed by level - 1. There are 25 entries, one per
    /// level up to maxLv.
    /// </summary>
    readonly int[] neededExp = new int[] {240, 400, 520, 600, 680, 760, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2200, 2400, 2600, 2800, 3000, 4000};
    UISlider expSlider;
    public static Action<int> OnExperienceChange;
    [SerializeField] private SimpleObjectPooler lvUpFxPooler;//升级fx
    [SerializeField] private AudioClip lvUpSE;
	void Start()
	{
		level = 1;//缺省初始化第一个经验等级
		curExp = 0;
        expSlider = Singleton<SliderPlayer>.Instance.GetExpSlider();
		expSlider.gameObject.SetActive(true);
        expSlider.UpdateValue(curExp, neededExp[level - 1]);
        expSlider.SetLv(level);
    }
    void OnEnable()
    {
        OnExperienceChange += HandleExperienceChange;
    }
    void OnDisable()
	{
        OnExperienceChange -= HandleExperienceChange;
    }
	public void HandleExperienceChange(int amount)
	{
        // Example: at level 1 with 0 exp, gaining 700 gives 460 at level 2, then 60 at level 3,
        // where it stops because 60 < 520.
        curExp += amount;
        if (curExp >= neededExp[level - 1])//溢出
        {
            // RiskLevelUp and PlayTips run once per level gained, but the effect below plays once
            // per call.
            while (curExp >= neededExp[level - 1] && level < maxLv)
            {
                curExp -= neededExp[level - 1];
                level++;
                Singleton<LevelManager>.Instance.GetPlayer().GetComponent<PlayerControl>().RiskLevelUp();
                Singleton<GameEvent>.Instance.PlayTips();
            }
            // OnEnable runs before Start, so a gain that arrives before Start finds expSlider
            // null.
            if(expSlider!=null)
            {
                expSlider.SetLv(level);
            }            
            LevelUpFX(Singleton<LevelManager>.Instance.GetPlayer().transform.position);
            // At max level the bar is zeroed and the handler is removed, so later events no longer
            // reach this instance.
            if (level == maxLv)
			{
                curExp = 0;//经验条清零
                OnExperienceChange -= HandleExperienceChange;
            }
        }
		if (expSlider != null)
		{
			expSlider.UpdateValue(curExp, neededExp[level - 1]);
		}
    }

    public void LevelUpFX(Vector2 v2)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(lvUpSE, v2);//sound
        GameObject fx = lvUpFxPooler.GetPooledGameObject();
        fx.transform.position = v2;
        fx.SetActive(true);
    }
}
