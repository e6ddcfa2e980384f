/*
 * Empty marker: AIEbonyDevil spawns a spell object at each instance.
 */
using UnityEngine;

public class AIEbonyDevilOil : MonoBehaviour
{

}
