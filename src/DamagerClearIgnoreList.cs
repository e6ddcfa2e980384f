/*
 * Clears the linked Damager's ignore list through a private, argument-free method.
 */
using UnityEngine;

public class DamagerClearIgnoreList : MonoBehaviour
{
    [SerializeField]
    Damager damager;


    void AnimClearIgnoreList()
    {
        damager.ClearIgnoreList();
    }
}
