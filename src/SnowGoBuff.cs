/*
 * Calls SwitchSnowGo on the PlayerControl of the first Player-tagged collider that enters, only
 * once.
 */
using UnityEngine;
//复活雪人获取默认装备

public class SnowGoBuff : MonoBehaviour
{
    private bool alreadyTriggered; //单次触发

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
        collision.gameObject.GetComponent<PlayerControl>().SwitchSnowGo();
    }
}
