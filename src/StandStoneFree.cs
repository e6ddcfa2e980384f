/*
 * A stand with four damagers set from the attack stat. On each AnimClearIgnoreList event, a 35%
 * critical roll (when enabled) multiplies all four by criticalDamage, and the ignore lists are
 * then cleared. Its move attack is a stretching sprite: AnimMoveAttackFire grows it to
 * moveAttackWidth over 0.1 s with damager 1 riding near its tip, and AnimMoveAttackBack shrinks it
 * back over 0.25 s.
 */
using System.Collections;
using UnityEngine;

public class StandStoneFree : PlayerStand
{
    [SerializeField]
    private Damager[] damager;//damager0-無雙穿 1-移動攻擊 2-上 3-下

    [SerializeField]
    private SpriteRenderer moveAttackSprite;//移動攻擊
    [SerializeField]
    private DamagerFloatNumber damagerFloatNumber;
    private int[] initDmg = new int[4];// 0-無雙穿 1-移動攻擊 2-上 3-下

    /// <summary>
    /// The full sprite width the move attack reaches; SetMoveAttackWidth only supplies whole units.
    /// </summary>
    private float moveAttackWidth = 4f;
    private float cdTime1 = 0.1f;
    private float cdTime = 0.25f;

    private bool criticalStrike;
    private float procChance = 0.35f;
    private float criticalDamage = 1.5f;

    public void SetDmg(float atk)
    {
        damager[0].SetDmg(Mathf.RoundToInt(atk * 0.50f));
        damager[1].SetDmg(Mathf.RoundToInt(atk * 1.8f));
        damager[2].SetDmg(Mathf.RoundToInt(atk * 0.9f));
        damager[3].SetDmg(Mathf.RoundToInt(atk * 0.50f));

        for (int i = 0; i < initDmg.Length; i++)
        {
            initDmg[i] = damager[i].damage;
        }
    }

    public void SetMoveAttackWidth(int width) { moveAttackWidth = width; }

    private void AnimMoveAttackFire()//由動畫event呼叫
    {
        StartCoroutine(MoveAttackFire());
    }
    private IEnumerator MoveAttackFire()
    {
        float cdValue = cdTime1;

        while (cdValue > 0)
        {
            // Progress goes from 0 to 1 as cdValue falls, so halfway with width 4 gives 2; the
            // clamp keeps the length between 1 and 20.
            float length = Mathf.Clamp((1f - cdValue / cdTime1) * moveAttackWidth, 1f, 20f);
            moveAttackSprite.size = new Vector2(length, 1f);
            // Keeps the damager one unit back from the sprite's end.
            damager[1].transform.localPosition = new Vector2(length - 1, 0f);
            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0f);
            yield return null;
        }
        // The loop exits without drawing its final step, so the sprite and damager are snapped to
        // full width here.
        moveAttackSprite.size = new Vector2(moveAttackWidth, 1f);
        damager[1].transform.localPosition = new Vector2(moveAttackWidth - 1, 0f);
    }

    private void AnimMoveAttackBack()//由動畫event呼叫
    {
        StartCoroutine(MoveAttackBack());
    }
    private IEnumerator MoveAttackBack()
    {
        float cdValue = cdTime;

        while (cdValue > 0)
        {
            // Shrinks linearly from full width but never below 1; damager 1 is left where the
            // extend step put it.
            moveAttackSprite.size = new Vector2(Mathf.Clamp((cdValue / cdTime) * moveAttackWidth, 1f, 20f), 1f);
            cdValue = Mathf.Max(cdValue - Time.deltaTime, 0f);
            yield return null;
        }
    }

    public void CriticalStrikeInit(float cd)
    {
        criticalStrike = true;
        // The caller supplies the multiplier, replacing the default 1.5.
        criticalDamage = cd;
    }
    private void CriticalStrike()
    {
        if (!criticalStrike)
        {
            return;
        }
        if (Random.value < procChance)
        {
            damagerFloatNumber.type = 3;
            for (int i = 0; i < initDmg.Length; i++)
            {
                // Truncates the product; for example, a base of 9 times 1.5 gives 13.
                damager[i].damage = (int)(initDmg[i] * criticalDamage);
            }
        }
        else
        {
            damagerFloatNumber.type = 0;
            for (int i = 0; i < initDmg.Length; i++)
            {
                damager[i].damage = initDmg[i];
            }
        }
    }

    private void AnimClearIgnoreList()//由動畫event呼叫
    {
        // The critical roll happens before the clear so the next round of hits uses the new
        // damage.
        CriticalStrike();
        for (int i = 0; i < damager.Length; i++)
        {
            damager[i].ClearIgnoreList();
        }
    }
}
