using UnityEngine;

/// <summary>
/// The gate that keeps a boss room's exit shut; it opens when the room's boss dies.
/// </summary>
public class GateBossExit : MonoBehaviour
{
    public void SetBoss(AIRogue ai)
    {
        ai.OnEnemyDeath += OnEnemyDeathResponse;
    }

    public void OnEnemyDeathResponse()
    {
        gameObject.SetActive(false);
    }
}
