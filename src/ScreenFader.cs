/*
 * Fades a full-screen Image. FaderOn makes it opaque black and starts FadeImage. FadeImage blends
 * alpha from the current value to the target colour's alpha with SmoothStep over duration seconds,
 * then sets the final colour and hides the image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour
{
    public Image Fader;

    public virtual void FaderOn(bool state, float duration)
    {
        if (Fader != null)
        {
            Fader.gameObject.SetActive(true);

            Color c = new Color(0, 0, 0, 1);
            Fader.color = c;


            if (state)
            {
                // Alpha stays at 1 on both ends, so the image holds opaque at this colour for the
                // duration and then hides.
                StartCoroutine(FadeImage(Fader, duration, new Color(255, 255, 255, 1)));
            }
            else
            {
                StartCoroutine(FadeImage(Fader, duration, new Color(0, 0, 0, 0)));
            }
        }
    }

    public static IEnumerator FadeImage(Image target, float duration, Color color)
    {
        if (target == null)
            yield break;

        float alpha = target.color.a;

        // t advances by scaled deltaTime over duration. At time scale 0 the fade never advances,
        // and a duration of 0 makes t infinite, ending the fade after one frame.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
        {
            if (target == null)
                yield break;

            Color newColor = new Color(color.r, color.g, color.b, Mathf.SmoothStep(alpha, color.a, t));
            target.color = newColor;
            yield return null;
        }

        target.color = color;
        target.gameObject.SetActive(false);
    }
}
