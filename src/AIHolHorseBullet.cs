/*
 * Empty marker component that AIHolHorseGunner looks for on trigger contacts.
 */
using UnityEngine;

public class AIHolHorseBullet : MonoBehaviour
{

}
