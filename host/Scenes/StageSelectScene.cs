/*
 * Builds the stage select canvas, whose single Animator is handed to the info part, the options
 * part and the stage select part alike. Info and Options are built first so that the StageSelectUI
 * added last can be given both; the character panel follows. Slider sets a slider's bounds and
 * limits it to whole steps.
 */
using UnityEngine;
using UnityEngine.UI;

// The stage select hub: the stage cells, the records and options panels, and the character panel.
public static class StageSelectScene
{
    public static void Build ()
    {
        GameObject canvas = new GameObject("Canvas");
        Animator canvasAnim = canvas.AddComponent<Animator>();

        GameObject info = MenuParts.Object(canvas, "Info");
        StageInfoUI stageInfo = info.AddComponent<StageInfoUI>();
        Engine.Set(stageInfo, "canvasAnim", canvasAnim);
        Engine.Set(stageInfo, "main", MenuParts.Children<Text>(info, "main", 2));
        Engine.Set(stageInfo, "btnPhoto", Host.Child<Button>(info, "btnPhoto").gameObject);
        // The 21 name and time texts, stageName0 to stageName20, line up with the 21 boss voice
        // clips the stage select part loads.
        Engine.Set(stageInfo, "stageName", MenuParts.Children<Text>(info, "stageName", 21));
        Engine.Set(stageInfo, "clearTime", MenuParts.Children<Text>(info, "clearTime", 21));

        GameObject opt = MenuParts.Object(canvas, "Options");
        OptionsUI options = opt.AddComponent<OptionsUI>();
        Engine.Set(options, "canvasAnim", canvasAnim);
        Engine.Set(options, "bgmSlider", Slider(opt, "bgmSlider", 0, 10));
        Engine.Set(options, "sfxSlider", Slider(opt, "sfxSlider", 0, 10));
        Engine.Set(options, "josSE", Resources.Load<AudioClip>("Audio/jos"));
        Engine.Set(options, "floatImg", Host.Child<Toggle>(opt, "floatImg"));
        Engine.Set(options, "freeJump", Host.Child<Toggle>(opt, "freeJump"));
        Engine.Set(options, "freeJumpInfo", Host.Child<Text>(opt, "freeJumpInfo").gameObject);
        Engine.Set(options, "levelTimerOn", Host.Child<Toggle>(opt, "levelTimerOn"));
        Engine.Set(options, "DialogueBox", Host.Child<Toggle>(opt, "DialogueBox"));
        Engine.Set(options, "animOptions1", Host.Child<Animator>(opt, "Options1"));
        GameObject control = MenuParts.Object(opt, "control");
        Engine.Set(options, "control", control);
        Engine.Set(options, "controlBtn", MenuParts.Children<RectTransform>(control, "controlBtn", 4));
        // The control sliders are looked up under the Options object itself, not under control,
        // unlike the control buttons.
        Engine.Set(options, "controlSliders", new[] { Slider(opt, "controlSlider0", 0, 10), Slider(opt, "controlSlider1", 0, 10) });
        // Boss HP and attack run from 50 to 200 in whole steps, against 0 to 10 for the volume and
        // control sliders.
        Engine.Set(options, "thirdSliders", new[] { Slider(opt, "bossHP", 50, 200), Slider(opt, "bossAtk", 50, 200) });
        Engine.Set(options, "thirdInfo", MenuParts.Object(opt, "thirdInfo"));
        Engine.Set(options, "thirdText", Host.Child<Text>(opt, "thirdText"));

        StageSelectUI stageSelect = canvas.AddComponent<StageSelectUI>();
        Engine.Set(stageSelect, "canvasAnim", canvasAnim);
        Engine.Set(stageSelect, "optionsUI", options);
        Engine.Set(stageSelect, "bossAnswer", MenuParts.Assets<AudioClip>("Voice/stage", 21));
        Engine.Set(stageSelect, "stageInfoUI", stageInfo);
        Engine.Set(stageSelect, "bgm", Resources.Load<AudioClip>("Bgm/StageSelect"));

        MenuParts.CharacterPanel();
    }

    /// <summary>
    /// With wholeNumbers on, the Slider rounds any value set between steps, so bgmSlider holds only
    /// the 11 values 0 to 10.
    /// </summary>
    static Slider Slider (GameObject parent, string name, float min, float max)
    {
        Slider s = Host.Child<Slider>(parent, name);
        s.minValue = min;
        s.maxValue = max;
        s.wholeNumbers = true;
        return s;
    }
}
