/*
 * Destroys the animated GameObject when the animator leaves this state, so the object lasts only
 * until that state ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Constants;
using TMPro;

public class AutoDestroy : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject); // 自動銷毀物件
    }
}
