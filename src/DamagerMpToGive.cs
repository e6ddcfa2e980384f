/*
 * Gives a player's MP the fixed amount set by SetValue each time Damager calls it.
 */
using UnityEngine;

public class DamagerMpToGive : MonoBehaviour
{
    [SerializeField]
    private PlayerMP playerMP;

    private int mpToGive;

    public void UpdataMP()
    {
        playerMP.UpdataMP(mpToGive);
    }

    public void SetValue(int i)
    {
        mpToGive = i;
    }
}
