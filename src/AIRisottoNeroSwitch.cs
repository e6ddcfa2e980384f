/*
 * Gives the player the meter buff once: the first Player-tagged contact spawns buffGo parented to
 * that player, initialises it and destroys the switch.
 */
using UnityEngine;

public class AIRisottoNeroSwitch : MonoBehaviour
{
    [SerializeField] private GameObject buffGo;

    private bool alreadyTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag!="Player"){return;}
        if(alreadyTriggered){return;}
        alreadyTriggered=true;
        GameObject go=Instantiate(buffGo,collision.transform.position,Quaternion.identity);
        go.transform.parent=collision.transform.transform;
        go.GetComponent<AIRisottoNeroBuff>().Init();
        Destroy(gameObject);
    }
}
