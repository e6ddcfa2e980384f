/*
 * Tells the PlayerControl on the animated object or a parent that the idle state has just been
 * entered.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Constants;
using TMPro;

public class PlayerIdle : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<PlayerControl>().StateIdle();
    }
}
