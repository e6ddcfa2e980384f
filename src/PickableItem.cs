using UnityEngine;

/// <summary>
/// Base of the items the player picks up by touching them: a "Player" entering the trigger
/// calls Pick, then the item turns off (coins go back to their pool).
/// </summary>
public class PickableItem : MonoBehaviour
{
    protected Collider2D _collider;

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (!collider.CompareTag("Player"))
        {
            return;
        }
        _collider = collider;
        Pick();
        gameObject.SetActive(false);
    }

    protected virtual void Pick()
    {
    }
}
