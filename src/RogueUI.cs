/*
 * Rogue mode lobby. It plays its music and keeps the chosen stage in TempData, with a highlight
 * over that stage's button. From here it hands off to the character panel, the power-up panel or
 * the StageSelect scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class RogueUI : MonoBehaviour
{
    [SerializeField] private AudioClip bgm;
    private int stageID;
    [SerializeField] private RectTransform cardLight;
    [SerializeField] private RectTransform[] btnStage;

    void Start()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBgm(bgm);
        stageID = TempData.GetRogueStage();
        // The saved stage index also indexes btnStage, so it must be within that array.
        cardLight.anchoredPosition = btnStage[stageID].anchoredPosition;
    }

    public void BtnStage(int id)
    {
        // Re-picking the current stage does nothing, not even the click sound.
        if (id == stageID)
        {
            return;
        }
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        stageID = id;
        TempData.SetRogueStage(stageID);
        cardLight.anchoredPosition = btnStage[stageID].anchoredPosition;
    }

    public void BtnOK()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
        // Stage 0 starts at level 21 and every other stage at level 20, as level type 2 (rogue).
        TempData.InitLevel(2, (stageID == 0) ? 21 : 20);
        CharacterUI.onUiSwitch?.Invoke(true);
    }

    public void BtnBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemBack();
        LoadScene.Named("StageSelect");
    }

    public void BtnPowerUps()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        PowerUpsUI.onUiSwitch?.Invoke(true);
    }
}
