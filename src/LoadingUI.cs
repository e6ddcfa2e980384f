/*
 * While enabled, listens on the static onLoading event and fires its Animator's exit trigger each
 * time it is raised.
 */
using UnityEngine;
using System;

public class LoadingUI : MonoBehaviour
{
    public static Action onLoading;

    private void OnEnable()
    {
        onLoading += Loading;
    }

    private void OnDisable()
    {
        onLoading -= Loading;
    }

    public void Loading()
    {
        GetComponent<Animator>().SetTrigger("exit");
    }
}
