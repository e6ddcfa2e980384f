/*
 * Plays a sound effect at the animated object's position whenever the animator enters this state;
 * with no clip set, nothing plays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Constants;
using TMPro;

public class PlaySE : StateMachineBehaviour
{
    [SerializeField]
    private AudioClip Sfx = null;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Sfx != null)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(Sfx, animator.gameObject.transform.position);
        }
    }
}
