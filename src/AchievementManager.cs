/*
 * Unlocks an achievement the first time stage 0, 1, 2 or 18 is cleared. It saves the unlock
 * through AchievementSL, then shows a banner with a sound that hides after five seconds.
 * Achievement 3 first chains a second banner, id 1003, which is only displayed and never saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 実績可能化時の管理するSingleton
/// </summary>
public class AchievementManager : PersistentSingleton<AchievementManager>
{
    [SerializeField] Text achievementText;
    [SerializeField] Animator animator;
    [SerializeField] AudioClip se;
    /// <summary>
    /// One cached wait is reused by both coroutines.
    /// </summary>
    private readonly WaitForSeconds wfs = new WaitForSeconds(5);
    private Coroutine bufferedFillingCoroutine;

    public void StageCleard(int stageID)
    {
        int achievementID = -1;
        switch (stageID)
        {
            case 0: achievementID = 0; break;
            case 1: achievementID = 1; break;
            case 2: achievementID = 2; break;
            case 18: achievementID = 3; break;
        }
        // Any other stage returns here, as does an achievement already stored as non-zero, so each
        // achievement is announced once.
        if (achievementID == -1 || AchievementSL.GetAchievement(achievementID) != 0) return;
        AchievementSL.SaveAchievement(achievementID);
        UnlockAchievementUI(achievementID);
    }

    private void UnlockAchievementUI(int id)
    {
        // Stopping the pending coroutine keeps an earlier banner's off trigger or chained banner
        // from firing over this one.
        if (bufferedFillingCoroutine != null)
        {
            StopCoroutine(bufferedFillingCoroutine);
        }
        SoundManager.Instance.PlaySE(se, transform.position);
        bool nextPart = false;
        // An id with no case keeps the previous text but still shows the banner.
        switch (id)
        {
            case 0: achievementText.text = "解锁角色：阿布德尔"; break;
            case 1: achievementText.text = "解锁角色：花京院典明"; break;
            case 2: achievementText.text = "解锁角色：波魯納雷夫"; break;
            case 3:
                achievementText.text = "解锁角色：迪奧";
                nextPart = true;
                break;
            case 1003:
                achievementText.text = "解锁照片：星尘十字军";
                break;
        }
        animator.SetTrigger("on");
        if (nextPart)
        {
            bufferedFillingCoroutine = StartCoroutine(PlayNextPart(id + 1000));
        }
        else
        {
            bufferedFillingCoroutine = StartCoroutine(FadeOut());
        }
    }

    IEnumerator FadeOut()
    {
        yield return wfs;
        animator.SetTrigger("off");
        yield break;
    }

    IEnumerator PlayNextPart(int id)
    {
        yield return wfs;
        UnlockAchievementUI(id);
        yield break;
    }
}
