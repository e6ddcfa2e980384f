/*
 * Bar variant that copies a unit's current sprite into the fill image whenever it changes and
 * resizes the fill to the sprite's bounds, so the bar takes the unit's own shape. Its fill grows
 * as value falls.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISliderBody : UISlider
{
    SpriteRenderer bossSpriteRenderer;
    RectTransform filledRectTransform;
    Sprite preSprite;

    private void Awake()
    {
        bossSpriteRenderer = GetComponentInParent<Unit>().SetHpSliderBody(this);
        filledRectTransform = transform.GetChild(0).GetComponent<RectTransform>();
    }

    private void Update()
    {
        // Writes only when the sprite differs from the previous frame's, such as on an animation
        // frame swap.
        if (bossSpriteRenderer.sprite != preSprite)
        {
            fillImage.sprite = bossSpriteRenderer.sprite;
            filledRectTransform.sizeDelta = bossSpriteRenderer.sprite.bounds.size;
        }
        preSprite = bossSpriteRenderer.sprite;
    }

    float f;
    public override void UpdateValue(int value, int maxValue)
    {
        // Example: value 25 of 100 gives fill 0.75. When value is 0, f is 1, and the fill is set
        // to 0 instead.
        f = 1 - ((float)value / maxValue);
        if (f == 1)
        {
            fillImage.fillAmount = 0;
            return;
        }
        fillImage.fillAmount = f;

    }

}
