using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// The level: its manager (which brings in the character and the stage's boss as prefabs), the floor,
// the stage's props apart from its boss (StageBossPrefabs.props), the camera, the on-screen controls and the
// HUD (player and boss bars, dialogue box, floating numbers, event banner).
public static class LevelScene
{
    public static void Build ()
    {
        GameObject manager = new GameObject("LevelManager");
        Engine.Set(manager.AddComponent<LevelManager>(), "timerText", Host.Child<TMP_Text>(manager, "timer"));
        manager.AddComponent<CardManager>();

        // The arena: 25 units wide, its ground at y 3.5.
        GameObject floor = new GameObject("Floor");
        floor.layer = LayerMask.NameToLayer("Platforms");
        floor.transform.position = new Vector3(12.5f, 3f, 0);
        floor.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        floor.AddComponent<BoxCollider2D>().size = new Vector2(25, 1);

        if (StageBossPrefabs.props.TryGetValue(TempData.GetStageID(), out Func<GameObject> prop))
        {
            prop();
        }

        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(12.5f, 7.5f, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>();

        GameObject control = new GameObject("Control");
        control.AddComponent<InputManager>();
        ControlManager controlManager = control.AddComponent<ControlManager>();
        Engine.Set(controlManager, "controlBtn", MenuParts.Children<RectTransform>(control, "controlBtn", 7));
        Engine.Set(controlManager, "rt", control.AddComponent<RectTransform>());

        GameObject hud = new GameObject("HUD");
        hud.AddComponent<Canvas>();

        GameObject player = MenuParts.Object(hud, "SliderPlayer");
        SliderPlayer sliderPlayer = player.AddComponent<SliderPlayer>();
        Engine.Set(sliderPlayer, "anim", player.AddComponent<Animator>());
        Engine.Set(sliderPlayer, "hpSlider", Bar(player, "hp"));
        Engine.Set(sliderPlayer, "mpSlider", Bar(player, "mp"));
        Engine.Set(sliderPlayer, "expSlider", Bar(player, "exp"));
        Engine.Set(sliderPlayer, "flag", Host.Child<Animator>(player, "flag"));
        PlayerCD[] cds = MenuParts.Children<PlayerCD>(player, "playerCd", 6);
        foreach (PlayerCD cd in cds)
        {
            Engine.Set(cd, "icon", Host.Child<Image>(cd.gameObject, "icon"));
            Engine.Set(cd, "fill", Host.Child<Image>(cd.gameObject, "fill"));
            cd.gameObject.SetActive(false);
        }
        Engine.Set(sliderPlayer, "playerCd", cds);
        Sprite[] icons = new Sprite[20];
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i] = Resources.Load<Sprite>("PlayerCD/icon" + i);
        }
        Engine.Set(sliderPlayer, "playerCdIcon", icons);

        GameObject boss = MenuParts.Object(hud, "SliderBoss");
        SliderBoss sliderBoss = boss.AddComponent<SliderBoss>();
        Engine.Set(sliderBoss, "anim", boss.AddComponent<Animator>());
        Engine.Set(sliderBoss, "hpSlider", Bar(boss, "hp"));
        UISlider bossMp = Bar(boss, "mp");
        bossMp.gameObject.SetActive(false);
        Engine.Set(sliderBoss, "mpSlider", bossMp);
        Engine.Set(sliderBoss, "bossName", Host.Child<TMP_Text>(boss, "name"));

        GameObject dialogue = MenuParts.Object(hud, "DialogueBox");
        DialogueBox dialogueBox = dialogue.AddComponent<DialogueBox>();
        Engine.Set(dialogueBox, "animator", dialogue.AddComponent<Animator>());
        Engine.Set(dialogueBox, "text", Host.Child<TMP_Text>(dialogue, "text"));

        GameObject floats = MenuParts.Object(hud, "FloatImg");
        Engine.Set(floats.AddComponent<FloatImg>(), "floatNumber", Engine.Prefab(() =>
        {
            GameObject number = new GameObject("FloatNumber");
            number.AddComponent<Animator>();
            Host.Child<TMP_Text>(number, "num");
            return number;
        }));

        GameObject banner = MenuParts.Object(hud, "GameEvent");
        GameEvent gameEvent = banner.AddComponent<GameEvent>();
        Engine.Set(gameEvent, "animator", banner.AddComponent<Animator>());
        Engine.Set(gameEvent, "numText", Host.Child<TMP_Text>(banner, "num"));
    }

    // A bar: its fills, numbers and blink animator, and the hidden god's-strength gauge.
    static UISlider Bar (GameObject parent, string name)
    {
        UISlider bar = Host.Child<UISlider>(parent, name);
        GameObject go = bar.gameObject;
        Engine.Set(bar, "fillImage", Host.Child<Image>(go, "fill"));
        Engine.Set(bar, "fill1Image", Host.Child<Image>(go, "fill1"));
        bar.animator = go.AddComponent<Animator>();
        Engine.Set(bar, "hpNum", Host.Child<TMP_Text>(go, "num"));
        Engine.Set(bar, "hpNum1", Host.Child<TMP_Text>(go, "num1"));
        foreach (string gauge in new[] { "godsStrengthBg", "godsStrengthFill" })
        {
            Image image = Host.Child<Image>(go, gauge);
            image.gameObject.SetActive(false);
            Engine.Set(bar, gauge, image);
        }
        return bar;
    }
}
