/*
 * Starts the High Priestess intro the first time a Player-tagged object enters this 2D trigger,
 * and ignores every later entry.
 */
using UnityEngine;

public class AIHighPriestessTrigger : MonoBehaviour
{
    [SerializeField] private AIHighPriestess aIHighPriestess;

    private bool alreadyTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag!="Player")
        {
            return;
        }

        if (alreadyTriggered)
        {
            return;
        }
        alreadyTriggered = true;
        aIHighPriestess.Intro();
    }
}
