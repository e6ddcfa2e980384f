using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD slot of a skill cooldown: its icon with a fill over it that drains from full to empty while
/// the skill cools.
/// </summary>
public class PlayerCD : MonoBehaviour
{
    [SerializeField] Image icon;
    [SerializeField] Image fill;//图片类型必须是Filled
    Coroutine cdCoroutine;

    public void SetIcon(Sprite sprite)
    {
        icon.sprite = sprite;
    }

    /// <summary>
    /// Starts the display for a cooldown of cd seconds; a new call restarts it.
    /// </summary>
    public void MortalStrike(float cd)
    {
        if (cdCoroutine != null)
            StopCoroutine(cdCoroutine);
        cdCoroutine = StartCoroutine(_MortalStrike(cd));
    }

    IEnumerator _MortalStrike(float cd)
    {
        float cdValue = cd;
        while (cdValue > 0)
        {
            fill.fillAmount = cdValue / cd;
            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0.0f);//cd值
            yield return null;
        }
        fill.fillAmount = 0f;
    }
}
