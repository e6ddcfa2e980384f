/*
 * Lets a boss MP component be given its slider later and report its current MP.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BossMP : UnitMP
{
    public void SetMpSlider(UISlider slider)
    {
        mpSlider = slider;
    }

    public int GetCurrentMP()
    {
        return CurrentMP;
    }
}
