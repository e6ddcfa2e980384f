/*
 * Runs the character select screen. Start reads the saved character index, hands it to AvatarUI,
 * and shows lock images according to achievements. A character button plays that character's voice
 * clip and redraws the avatar. The upgrade button raises UpgradeUI.onUiSwitch with the current
 * index. OK saves the index, raises the loading and time-scale events, and loads the level. The
 * static onUiSwitch event is subscribed only while the object is enabled and plays the panel's on
 * or off animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterUI : MonoBehaviour
{
    [SerializeField] AudioClip[] charAnswer;
    [SerializeField] AudioClip loading;

    int characterID;//目前选择的角色

    //人物头衔
    [SerializeField] AvatarUI avatarUI;

    [SerializeField] Image[] lockChar;//没解过是锁，解了才变色

    int tapTitleTimes;

    [SerializeField] Animator anim;
    public static System.Action<bool> onUiSwitch;

    private void Start()
    {
        characterID = TempData.GetCharacterID();
        SetCharacterInfo();
        SetLock();
        tapTitleTimes = 0;
    }

    public void SetCharacterInfo()
    {
        avatarUI.RefreshUI(characterID);
    }

    public void BtnChar(int id)
    {
        // Picking the current character again returns before its voice line plays, so the same
        // line cannot repeat from repeated clicks.
        if (id == characterID)
            return;
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(charAnswer[id]);
        characterID = id;
        SetCharacterInfo();
    }

    public void BtnUpgrade()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        UpgradeUI.onUiSwitch?.Invoke(true, characterID);
    }

    public void BtnBack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemBack();
        onUiSwitch?.Invoke(false);
    }

    public void BtnOK()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(loading, transform.position);
        TempData.SetCharacterID(characterID);
        LoadingUI.onLoading?.Invoke();
        TimeScale.onTimeScale1?.Invoke();
        StartCoroutine(LoadCoroutine());
    }

    IEnumerator LoadCoroutine()
    {
        AsyncOperation loadingOperation = LoadScene.Level();

        // The scene cannot activate until at least one second has passed, even if loading finishes
        // sooner.
        loadingOperation.allowSceneActivation = false;
        yield return new WaitForSeconds(1);
        loadingOperation.allowSceneActivation = true;
    }

    //检测角色是否解锁
    void SetLock()
    {
        for (int i = 0; i < lockChar.Length; i++)
        {
            // Lock image i is hidden only when achievement i equals 1, so lockChar order must
            // match achievement numbering.
            lockChar[i].gameObject.SetActive(AchievementSL.GetAchievement(i) == 1 ? false : true);
        }
    }

    public void BtnTitle()
    {
        tapTitleTimes++;
        // Only the first tap plays the sound and hides every lock image. Later taps just raise the
        // counter.
        if(tapTitleTimes == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySystemSE(0);
            for (int i = 0; i < lockChar.Length; i++)
            {
                lockChar[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        onUiSwitch += UiSwitch;
    }

    private void OnDisable()
    {
        onUiSwitch -= UiSwitch;
    }

    void UiSwitch(bool on)
    {
        if(on) anim.Play("toOn");
        else anim.Play("toOff");
    }
}
