using UnityEngine;

/// <summary>
/// A room's music: the boss theme while the room's boss lives, then the stage music again.
/// </summary>
public class RogueRoomBgm : MonoBehaviour
{
    [SerializeField] private AudioClip bossBgm;
    [SerializeField] private AudioClip stageBgm;

    public void SetBoss(AIRogue ai)
    {
        PersistentSingleton<SoundManager>.Instance.PlayBgm(bossBgm);
        ai.OnEnemyDeath += OnEnemyDeathResponse;
    }

    private void OnEnemyDeathResponse()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBgm(stageBgm);
    }
}
