/*
 * Drives the options panel. Init loads saved settings from OptionsSL and boss tuning from TempData
 * into the controls, UI callbacks apply volume and layout changes live, and BtnDone writes
 * everything back and plays the panel's exit animation. Start must run before Init, because the
 * control button offsets are measured from positions cached there. The on flag gates preview
 * sounds, and a single coroutine shows the boss tuning info briefly after each slider move.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class OptionsUI : MonoBehaviour
{
    [SerializeField] private Animator canvasAnim;
    [SerializeField] private Slider bgmSlider;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private AudioClip josSE;
    [SerializeField] private Toggle floatImg;
    [SerializeField] private Toggle freeJump;
    [SerializeField] private GameObject freeJumpInfo;
    [SerializeField] private Toggle levelTimerOn;
    [SerializeField] private Toggle DialogueBox;

    [Header("Options1")]
    [SerializeField] private Animator animOptions1;

    [SerializeField] private GameObject control;
    [SerializeField] private RectTransform[] controlBtn;
    [SerializeField] private Slider[] controlSliders;

    /// <summary>
    /// True between Init and BtnDone. PlaySE and the sfx preview play sound only while it is set.
    /// </summary>
    private bool on;
    /// <summary>
    /// Resting local positions of the four control buttons, captured once in Start and used as the
    /// base for every slider offset.
    /// </summary>
    private Vector2 controlBtn0V2;
    private Vector2 controlBtn2V2;
    private Vector2 controlBtn1V2;
    private Vector2 controlBtn3V2;

    [Header("3rd")]
    [SerializeField] private Slider[] thirdSliders;
    [SerializeField] private GameObject thirdInfo;
    [SerializeField] private Text thirdText;
    private Coroutine coroutine;
    /// <summary>
    /// Reused by every IEThirdInfo run instead of allocating a new wait for each call.
    /// </summary>
    private readonly WaitForSeconds wfs = new WaitForSeconds(1f);

    private void Start()
    {
        controlBtn0V2 = new Vector2(controlBtn[0].localPosition.x, controlBtn[0].localPosition.y);
        controlBtn2V2 = new Vector2(controlBtn[2].localPosition.x, controlBtn[2].localPosition.y);
        controlBtn1V2 = new Vector2(controlBtn[1].localPosition.x, controlBtn[1].localPosition.y);
        controlBtn3V2 = new Vector2(controlBtn[3].localPosition.x, controlBtn[3].localPosition.y);
    }

    public void Init()
    {
        bgmSlider.value = OptionsSL.GetOptions("BgmVolume");
        sfxSlider.value = OptionsSL.GetOptions("SfxVolume");
        floatImg.isOn = (OptionsSL.GetOptions("FloatImg") == 1);
        freeJump.isOn = (OptionsSL.GetOptions("FreeJump") == 1);
        levelTimerOn.isOn = (OptionsSL.GetOptions("LevelTimerOn") == 1);
        DialogueBox.isOn = (OptionsSL.GetOptions("DialogueBox") == 1);

        thirdSliders[0].value = TempData.GetBossHP();
        thirdSliders[1].value = TempData.GetBossAtk();

        controlSliders[0].value = OptionsSL.GetOptions("ControlSlider0");
        controlSliders[1].value = OptionsSL.GetOptions("ControlSlider1");
        ControlBtnSlider(0);
        ControlBtnSlider(1);

        // Set last, so the PlaySE calls made by ControlBtnSlider above stay silent when the panel
        // opens from the off state.
        on = true;
    }

    public void BtnDone()
    {
        // Slider values are truncated to int before saving.
        OptionsSL.SaveCurrentOptions((int)bgmSlider.value, (int)sfxSlider.value, floatImg.isOn, freeJump.isOn,
            levelTimerOn.isOn, DialogueBox.isOn, (int)controlSliders[0].value, (int)controlSliders[1].value);
        on = false;
        PersistentSingleton<SoundManager>.Instance.PlaySystemBack();
        canvasAnim.SetTrigger("exitOptions");
    }

    public void BgmVolumeChanged()
    {
        // Each slider step maps to a tenth, so 5 becomes 0.5.
        PersistentSingleton<SoundManager>.Instance.SetBgmVolume(bgmSlider.value * 0.1f);
    }

    public void SfxVolumeChanged()
    {
        PersistentSingleton<SoundManager>.Instance.SetSfxVolume(sfxSlider.value * 0.1f);
        if (on)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySystemSE(josSE);
        }
    }

    public void PlaySE()
    {
        if (on)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        }
    }

    public void FreeJumpEnter()
    {
        freeJumpInfo.SetActive(true);
    }

    public void FreeJumpExit()
    {
        freeJumpInfo.SetActive(false);
    }

    public void BtnToG1()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        animOptions1.SetTrigger("g1");
        control.SetActive(true);
    }

    public void BtnToG0()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        animOptions1.SetTrigger("g0");
        control.SetActive(false);
    }

    public void ControlBtnSlider(int i)
    {
        PlaySE();
        switch (i)
        {
            case 0:
                // Each slider step moves button 0 right and button 2 left by 4 units from their
                // cached spots. A value of 3 gives +12 and -12.
                controlBtn[0].localPosition = new Vector2(controlBtn0V2.x + controlSliders[0].value * 4, controlBtn0V2.y);
                controlBtn[2].localPosition = new Vector2(controlBtn2V2.x - controlSliders[0].value * 4f, controlBtn2V2.y);
                break;
            case 1:
                controlBtn[1].localPosition = new Vector2(controlBtn1V2.x + controlSliders[1].value * 4f, controlBtn1V2.y);
                controlBtn[3].localPosition = new Vector2(controlBtn3V2.x - controlSliders[1].value * 4f, controlBtn3V2.y);
                break;
        }
    }

    public void ThirdSlider(int i)
    {
        PlaySE();
        switch (i)
        {
            case 0:
                TempData.SetBossHP((int)thirdSliders[0].value);
                break;
            case 1:
                TempData.SetBossAtk((int)thirdSliders[1].value);
                break;
        }
        // Stopping the running coroutine restarts the one-second display, so the info stays up
        // until one second after the last move.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(IEThirdInfo());
    }

    private IEnumerator IEThirdInfo()
    {
        ThirdEnter();
        yield return wfs;
        ThirdExit();
    }

    public void ThirdEnter()
    {
        // Multipliers are shown as percentages; a return of 1.5 prints 150.
        thirdText.text = (TempData.GetBossHPMultiply() * 100).ToString() + "%敌人生命值\n" +
            (TempData.GetBossAtkMultiply() * 100).ToString() + "%敌人攻击力";
        thirdInfo.SetActive(true);
    }

    public void ThirdExit()
    {
        thirdInfo.SetActive(false);
    }
}
