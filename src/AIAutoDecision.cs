/*
 * On entering this animator state, runs AutoDecision on the AI component on this object or a
 * parent.
 */
using UnityEngine;

public class AIAutoDecision : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<AI>().AutoDecision();
    }
}
