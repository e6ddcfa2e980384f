/*
 * Places four coins in a line once, the first time the player enters the trigger, going up-right,
 * right or down-right by type, one coin every 0.05 seconds.
 */
using System.Collections;
using UnityEngine;

public class CoinTriggerArrow : MonoBehaviour
{
    [SerializeField] private int type; //0 uph 1 pvt 2 dwh

    private bool alreadyTriggered; //单次触发
    private Vector2[] vu = new Vector2[4] { new Vector2(1f, 1f), new Vector2(2f, 2f), new Vector2(3f, 3f), new Vector2(4f, 4f) },
        vf = new Vector2[4] { new Vector2(1f, 0f), new Vector2(2f, 0f), new Vector2(3f, 0f), new Vector2(4f, 0f) },
        vd = new Vector2[4] { new Vector2(1f, -1f), new Vector2(2f, -2f), new Vector2(3f, -3f), new Vector2(4f, -4f) },
        v2 = new Vector2[4];
    private WaitForSeconds waitForDelayFill = new WaitForSeconds(0.05f);
    private int p;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
        {
            return;
        }
        if (alreadyTriggered)
        {
            return;
        }
        alreadyTriggered = true;

        // A type outside 0 to 2 leaves v2 as four zero vectors, so every coin lands on the trigger
        // itself.
        if (type == 0)
        {
            v2 = vu;
        }
        else if (type == 1)
        {
            v2 = vf;
        }
        else if (type == 2)
        {
            v2 = vd;
        }
        Vector2 stv2 = new Vector2(transform.position.x, transform.position.y);
        // v2 points at the chosen array, so the offsets are added to it in place; alreadyTriggered
        // keeps this from running twice. At (10, 5) with type 0, coins go at (11, 6) through (14,
        // 9).
        for (int j = 0; j < 4; j++)
        {
            v2[j] += stv2;
        }

        // The sprite is dimmed to alpha 100 to show it is used.
        GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 100);
        StartCoroutine(SetCoinEach());
    }
    
    System.Collections.IEnumerator SetCoinEach()
    {
        // p is never reset, so at most four coins are set in total.
        while (p<4)
        {
            Singleton<GoldManager>.Instance.SetCoin(v2[p]);
            p++;
            yield return waitForDelayFill;
        }
    }
}
