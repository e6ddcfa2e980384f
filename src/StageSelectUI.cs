/*
 * This is the stage select screen. It starts its music on Start. SetStage stores the chosen id and
 * plays that boss's clip. The Info and Options buttons fire canvas animator triggers. BtnOK
 * records the selection and then either loads the Versus or Rogue scene for ids 19 and 20, or
 * starts level mode 0 and raises onUiSwitch.
 */
using UnityEngine;

public class StageSelectUI : MonoBehaviour
{
    [SerializeField]
    private int stageID;
    [SerializeField]
    private Animator canvasAnim;
    [SerializeField]
    private OptionsUI optionsUI;
    [SerializeField]
    private AudioClip[] bossAnswer;
    [SerializeField]
    private StageInfoUI stageInfoUI;
    [SerializeField]
    private AudioClip bgm;

    private void Start ()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBgm(bgm);
    }

    public void SetStage (int id)
    {
        stageID = id;
        // bossAnswer must have an entry at every id passed in. A null entry only skips the clip.
        if (bossAnswer[id] != null)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAnswer[id]);
        }
    }

    public void BtnInfo ()
    {
        stageInfoUI.InitInfo();
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("toInfo");
    }

    public void BtnOptions ()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        canvasAnim.SetTrigger("toOptions");
        optionsUI.Init();
    }

    public void BtnOK ()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        // The selection is recorded before either branch, so the scene-loading ids store it as
        // well.
        TempData.SetSelectCell(stageID);
        if (stageID == 19)
        {
            LoadScene.Named("Versus");
            return;
        }
        if (stageID == 20)
        {
            LoadScene.Named("Rogue");
            return;
        }
        TempData.InitLevel(0, stageID);
        CharacterUI.onUiSwitch?.Invoke(true);
    }
}
