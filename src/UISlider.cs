/*
 * Bar widget. UpdateValue sets the main fill to value/maxValue at once. If a second fill image is
 * set, it animates that image from its old amount to the new one over one second, which gives a
 * trailing bar. It also writes "value/max" text, shows a shrinking timer bar for GodsStrength, and
 * puts regeneration or level text in a second label.
 */
using TMPro;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISlider : MonoBehaviour
{
    [SerializeField] protected Image fillImage;//1图片类型必须是Filled,2Filled Method必须是Horizontal，否则color会无法正常显示血量
    [SerializeField] Image fill1Image;//1图片类型必须是Filled,2Filled Method必须是Horizontal，否则color会无法正常显示血量
    public Animator animator;
    [SerializeField] TMP_Text hpNum;//剩餘血量
    [SerializeField] TMP_Text hpNum1;//隨時間變化數目

    Coroutine bufferedFillingCoroutine;
    float effectLength;
    float elapsedTime;

    [SerializeField] Image godsStrengthBg;
    [SerializeField] Image godsStrengthFill;
    float GodsStrengthDur;
    public virtual void UpdateValue(int value, int maxValue)
    {
        // Example: value 30 and maxValue 120 give 0.25. maxValue must be above 0, because float
        // division by 0 yields infinity or NaN.
        fillImage.fillAmount = (float)value / maxValue;// 因为是int类型，所以需要显式的转成float类型

       if (fill1Image != null)
        {
            // A new update restarts the trailing animation from wherever fill1Image currently
            // stands.
            if (bufferedFillingCoroutine != null) 
                StopCoroutine(bufferedFillingCoroutine);

            bufferedFillingCoroutine = StartCoroutine(BufferedFillingCoroutine());
        }

        if (hpNum != null)
        {
            hpNum.text = value + "/" + maxValue;
        }
    }

    IEnumerator BufferedFillingCoroutine()
    {
        // effectLength is the gap between the trailing fill and the main fill. The loop lerps from
        // the old trailing amount to the main fill as elapsedTime runs from 0 to 1 second.
        // Example: trailing 0.8 and main 0.5 give a gap of 0.3, and after 0.5 seconds the trailing
        // fill is 0.65.
        effectLength = fill1Image.fillAmount - fillImage.fillAmount;
        elapsedTime = 0;

        while (elapsedTime < 1f && effectLength != 0) //差值大于0插值会出现问题
        {
            elapsedTime += Time.deltaTime;

            fill1Image.fillAmount = Mathf.Lerp(fillImage.fillAmount + effectLength, fillImage.fillAmount, elapsedTime);
            yield return null;
        }

        // Snaps exactly onto the main fill, because the last frame can stop short of elapsedTime
        // 1.
        fill1Image.fillAmount = fillImage.fillAmount;
    }

    public void GodsStrength(float dur)
    {
        godsStrengthBg.gameObject.SetActive(true);
        godsStrengthFill.gameObject.SetActive(true);
        GodsStrengthDur = dur;
        StartCoroutine(_GodsStrength());
    }

    IEnumerator _GodsStrength()
    {
        float cdValue = GodsStrengthDur;
        // The fill runs from 1 down to 0 over dur seconds. A dur of 0 skips the loop and hides the
        // bar at once.
        while (cdValue > 0)
        {
            godsStrengthFill.fillAmount = cdValue / GodsStrengthDur;
            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0.0f);//cd值
            yield return null;
        }
        godsStrengthBg.gameObject.SetActive(false);
        godsStrengthFill.gameObject.SetActive(false);
    }

    public void SetHpNum1(int regen)
    {
        if(hpNum1 == null)
        {
            return;
        }    
        // A regen of 0 clears the label. A positive value such as 5 shows as "+5".
        if(regen == 0)
        {
            hpNum1.text = "";
            return;
        }
        hpNum1.text = "+" + regen;
    }

    public void SetLv(int lv)
    {
        hpNum1.text = lv + "";
    }

    public void AnimBlink()
    {
        if (animator != null)
        {
            animator.SetTrigger("Blink");
        }
    }
}
