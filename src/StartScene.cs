/*
 * This is the title screen. It fixes the frame rate at 60 and plays its music. The start button
 * plays a sound, fires the "Exit" animation and starts loading stage select in the background.
 * Activation is held back for one second so the exit animation can play first.
 */
using System.Collections;
using UnityEngine;

public class StartScene : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private AudioClip bgm;

    private void Start ()
    {
        Application.targetFrameRate = 60;
        PersistentSingleton<SoundManager>.Instance.PlayBgm(bgm);
    }

    public void BtnGameStart ()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        animator.SetTrigger("Exit");
        StartCoroutine(LoadCoroutine());
    }

    private IEnumerator LoadCoroutine ()
    {
        AsyncOperation loadingOperation = LoadScene.StageSelect();
        // With activation blocked, the load can finish without switching scenes until this flag is
        // set again.
        loadingOperation.allowSceneActivation = false;
        yield return new WaitForSeconds(1f);
        loadingOperation.allowSceneActivation = true;
    }
}
