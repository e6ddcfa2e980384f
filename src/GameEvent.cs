using UnityEngine;
using TMPro;

/// <summary>
/// The full-screen event banner (by id, with an optional counter) and the level-up tip.
/// </summary>
public class GameEvent : Singleton<GameEvent>
{
    [SerializeField] Animator animator;
    [SerializeField] TMP_Text numText;

    /// <summary>
    /// A num of -1 shows the banner without its counter.
    /// </summary>
    public void PlayAnim(int id, int num = -1)
    {
        numText.gameObject.SetActive(num != -1);
        SetNum(num);
        animator.Play("Event" + id);
    }

    public void PlayTips()
    {
        animator.Play("Tips");
    }

    public void SetNum(int n)
    {
        numText.text = n.ToString();
    }
}
