/*
 * Marks the air spell as active on the parent PlayerControl for as long as this animator state
 * runs, passing true on entry and false on exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Constants;
using TMPro;

public class PlayerSpellAir : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<PlayerControl>().PlayerSpellAir(true);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<PlayerControl>().PlayerSpellAir(false);
    }
}
