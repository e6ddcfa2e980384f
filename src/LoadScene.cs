/*
 * Loads scenes: StageSelect and Level load asynchronously and return the AsyncOperation to track;
 * Named returns nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class LoadScene
{
    public static AsyncOperation StageSelect()
    {
        return SceneManager.LoadSceneAsync("StageSelect");
    }

    public static AsyncOperation Level()
    {
        return SceneManager.LoadSceneAsync("Level");
    }

    public static void Named (string scene)
    {
        SceneManager.LoadScene(scene);
    }
}
