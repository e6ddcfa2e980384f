/*
 * Holds one catch flag that other code sets and reads through SetCatch and GetCatch.
 */
using UnityEngine;

//Damager捕获
public class DamagerCatch : MonoBehaviour
{
    public bool damagerCatch; //捕获

    public void SetCatch(bool b)
    {
        damagerCatch = b;
    }

    public bool GetCatch()
    {
        return damagerCatch;
    }
}
