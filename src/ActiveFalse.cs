/*
 * Deactivates the animated GameObject whenever its Animator leaves the state this behaviour is
 * attached to.
 */
using UnityEngine;

public class ActiveFalse : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false);
    }
}
