/*
 * An animation event that sets the "on" trigger on every Animator in the array, and does nothing
 * when it is empty.
 */
using UnityEngine;


public class BlinkBrick : MonoBehaviour
{
    public Animator[] animators;
    private void AnimNextOn()
    {
        if (animators.Length == 0)
        {
            return;
        }
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].SetTrigger("on");
        }
    }
}
