using UnityEngine;

/// <summary>
/// The snake or scorpion Gold Experience conjures: it turns to the stand's facing, bites for dmg
/// with its damager and hurts for dot with its second damager, which its DamagerAutoClear lets hit
/// again every clear.
/// </summary>
public class GrnSnake : MonoBehaviour
{
    [SerializeField]
    private Damager damager;
    [SerializeField]
    private Damager damagerDot;

    public void Init(bool isFacingRight, int dmg, int dot)
    {
        transform.rotation = Quaternion.Euler(0f, isFacingRight ? 0f : 180f, 0f);
        damager.SetDmg(dmg);
        damagerDot.SetDmg(dot);
    }
}
