/*
 * Heals a chosen unit by a fraction of the damage dealt, first playing a sound if one is set.
 */
using UnityEngine;
using TMPro;

public class DamagerLifesteal : MonoBehaviour
{
    [SerializeField]
    private Unit unit;
    [SerializeField]
    private AudioClip ac;
    [SerializeField]
    private float lifesteal = 0f;
    [SerializeField]
    private bool floatNumber = false;

    public void Heal(int dmg)
    {
        // With no unit or zero lifesteal, nothing happens, not even the sound.
        if(unit == null)
        {
            return;
        }

        if (lifesteal == 0)
        {
            return;
        }

        if(ac != null)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(ac, transform.position);
        }

        // The cast truncates toward zero, so damage 7 with lifesteal 0.3 heals 2.
        unit.Heal((int)(dmg * lifesteal), floatNumber);
    }

    public void SetLifesteal(float f)
    {
        lifesteal = f;
    }
}
