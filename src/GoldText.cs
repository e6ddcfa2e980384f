/*
 * Shows a "+N" gold label sized by how large the amount is and tosses it upward with a random
 * sideways speed.
 */
using UnityEngine;
using TMPro;

public class GoldText : MonoBehaviour
{

    [SerializeField] TMP_Text hpNum;
    Rigidbody2D body2d;
    void Awake()
    {
        body2d = GetComponent<Rigidbody2D>();
    }

    public void Fire(int gold)
    {
        // For example, 5 gets size 0.5, 42 gets 1 and 150 gets 1.5.
        if (gold < 10)
        {
            hpNum.fontSize = 0.5f;
        }
        else if(gold < 100)
        {
            hpNum.fontSize = 1f;
        }
        else
        {
            hpNum.fontSize = 1.5f;
        }
        hpNum.text = "+" + gold.ToString();
        // The sideways speed is drawn from -1.5 to 1.5, and the upward speed is always 6.
        body2d.velocity = new Vector2(UnityEngine.Random.Range(-1.5f, 1.5f), 6f);
    }
}
