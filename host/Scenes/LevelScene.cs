using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// The level: its manager (which brings in the character and the stage's boss as prefabs), the floor and
// walls, the stage's props apart from its boss (StageBossPrefabs.props), the camera, the on-screen controls
// and the HUD (player and boss bars, dialogue box, floating numbers, event banner, card tip and deck viewer).
public static class LevelScene
{
    public static void Build ()
    {
        GameObject manager = new GameObject("LevelManager");
        Engine.Set(manager.AddComponent<LevelManager>(), "timerText", Host.Child<TMP_Text>(manager, "timer"));
        manager.AddComponent<CardManager>();

        // The arena: 25 units wide, its ground at y 3.5. Thick walls close it at both sides, the floor running on
        // under them, so that a player whom a boss presses into a wall keeps its footing and is pushed back in;
        // not in the rogue runs (stages 20 and 21), whose rooms have their own walls.
        bool rogue = TempData.GetStageID() == 20 || TempData.GetStageID() == 21;
        Block("Floor", 12.5f, 3f, rogue ? 25 : 65, 1);
        if (!rogue)
        {
            Block("Wall", -10, 18.5f, 20, 30);
            Block("Wall", 35, 18.5f, 20, 30);
        }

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

        GameObject tips = MenuParts.Object(hud, "CardTips");
        CardTips cardTips = tips.AddComponent<CardTips>();
        Engine.Set(cardTips, "anim", tips.AddComponent<Animator>());
        Engine.Set(cardTips, "cardName", Host.Child<Text>(tips, "name"));
        Engine.Set(cardTips, "cardIcon", Host.Child<Image>(tips, "icon"));

        // The deck viewer: a row for each card of the run, and the card shown when a row is picked.
        GameObject decks = MenuParts.Object(hud, "Decks");
        DecksUI decksUI = decks.AddComponent<DecksUI>();
        Engine.Set(decksUI, "anim", decks.AddComponent<Animator>());
        RectTransform content = Host.Child<RectTransform>(decks, "content");
        Engine.Set(decksUI, "content", content);
        Engine.Set(decksUI, "_waitingPool", content.transform);
        decksUI.GameObjectToPool = Engine.Prefab(() =>
        {
            GameObject row = new GameObject("DecksCard");
            DecksCard c = row.AddComponent<DecksCard>();
            Engine.Set(c, "cardName", Host.Child<Text>(row, "name"));
            Engine.Set(c, "cardIcon", Host.Child<Image>(row, "icon"));
            return row;
        });
        GameObject card = MenuParts.Object(decks, "card");
        card.SetActive(false);
        Engine.Set(decksUI, "cardGo", card);
        Engine.Set(decksUI, "cardIcon", Host.Child<Image>(card, "icon"));
        Engine.Set(decksUI, "cardName", Host.Child<Text>(card, "name"));
        Engine.Set(decksUI, "cardDes", Host.Child<Text>(card, "des"));
    }

    // A solid block on the platforms' layer.
    static void Block (string name, float x, float y, float w, float h)
    {
        GameObject go = new GameObject(name);
        go.layer = LayerMask.NameToLayer("Platforms");
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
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
