using UnityEngine;

/// <summary>
/// Places coins at the points the first time any collider enters.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class CoinTrigger : MonoBehaviour
{
    [SerializeField] private Transform[] points;
    private bool alreadyTriggered;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (alreadyTriggered)
        {
            return;
        }
        // The flag is set before the tag check, so a non-player entering first uses the trigger up
        // and no coins appear.
        alreadyTriggered = true;
        if (collision.gameObject.tag != "Player")
        {
            return;
        }
        Singleton<GoldManager>.Instance.SetCoinsPosition(points);
    }

}
