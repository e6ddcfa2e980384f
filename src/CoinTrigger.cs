using UnityEngine;

/// <summary>
/// Places coins at the points the first time the player enters.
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
        if (collision.gameObject.tag != "Player")
        {
            return;
        }
        alreadyTriggered = true;
        Singleton<GoldManager>.Instance.SetCoinsPosition(points);
    }

}
