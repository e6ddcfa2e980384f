using UnityEngine;

/// <summary>
/// The intro of a spawned rogue boss: the player stands still while the boss plays its intro, and
/// the boss wakes when the intro ends (SpawnBoss leaves it asleep).
/// </summary>
public class TTCutscene : MonoBehaviour
{
    public void SetBoss(AIRogue ai)
    {
        Singleton<LevelManager>.Instance.GetPlayer().GetComponent<PlayerControl>().Cutscene();
        ai.BossIntro();
    }
}
