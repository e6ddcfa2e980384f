/*
 * Keeps the options menu settings in PlayerPrefs under keys prefixed with OptionsSL, with booleans
 * stored as 1 or 0, and reads them back one key at a time. GetOptions writes a default set the
 * first time it runs, so the eight options exist before any is read.
 */
using UnityEngine;

public static class OptionsSL
{
    private static void SaveOptions(int bgmVolume, int sfxVolume, bool floatImg, bool freeJump, bool levelTimerOn, bool dialogueBox, int controlSlider0, int controlSlider1)
    {
        PlayerPrefs.SetInt("OptionsSLBgmVolume", bgmVolume);
        PlayerPrefs.SetInt("OptionsSLSfxVolume", sfxVolume);
        PlayerPrefs.SetInt("OptionsSLFloatImg", floatImg ? 1 : 0);
        PlayerPrefs.SetInt("OptionsSLFreeJump", freeJump ? 1 : 0);
        PlayerPrefs.SetInt("OptionsSLLevelTimerOn", levelTimerOn ? 1 : 0);
        PlayerPrefs.SetInt("OptionsSLDialogueBox", dialogueBox ? 1 : 0);
        PlayerPrefs.SetInt("OptionsSLControlSlider0", controlSlider0);
        PlayerPrefs.SetInt("OptionsSLControlSlider1", controlSlider1);
    }

    public static void SaveNewOptions()
    {
        // The defaults are both volumes at 5, all four toggles on and both control sliders at 0.
        SaveOptions(5, 5, true, true, true, true, 0, 0);
    }

    public static void SaveCurrentOptions(int bgmVolume, int sfxVolume, bool floatImg, bool freeJump, bool levelTimerOn, bool dialogueBox,
        int controlSlider0, int controlSlider1)
    {
        SaveOptions(bgmVolume, sfxVolume, floatImg, freeJump, levelTimerOn, dialogueBox, controlSlider0, controlSlider1);
    }

    public static int GetOptions(string key)
    {
        // GetInt returns 0 for a missing key, so a fresh install takes this branch once. The flag
        // then stops later calls from overwriting saved choices.
        if (PlayerPrefs.GetInt("OptionsSLnew") == 0)
        {
            SaveNewOptions();
            PlayerPrefs.SetInt("OptionsSLnew", 1);
        }

        // The key is only the suffix; for example, "BgmVolume" reads OptionsSLBgmVolume.
        return PlayerPrefs.GetInt("OptionsSL" + key);
    }
}
