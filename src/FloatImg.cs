using UnityEngine;
using TMPro;

/// <summary>
/// Floating numbers over units: types 0 and 1 damage, 2 heal, 3 to 5 other styles; negative types
/// are pictures without a number (-1 a dodge). Shown only while the FloatImg option is on.
/// </summary>
public class FloatImg : Singleton<FloatImg>
{
    [SerializeField] GameObject floatNumber;

    public void FloatNumber(Vector2 pos, int type, int num = 0)
    {
        if (OptionsSL.GetOptions("FloatImg") != 1)
        {
            return;
        }
        GameObject go = Instantiate(floatNumber, pos, Quaternion.identity, transform);
        go.GetComponentInChildren<TMP_Text>().text = type < 0 ? "" : num.ToString();
        go.GetComponent<Animator>().Play("Type" + type);
        Destroy(go, 1f);
    }
}
