/*
 * Builds the arcade screen: it creates a canvas, adds an ArcadeUI component and fills that
 * component's fields by name through Engine.Set. The fields get panels, the card and boss display
 * parts, and clips and sprites loaded from resources. Each panel made through Panel starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

// The arcade run: character pick, the ladder's boss choice, the upgrade cards and the run's end.
// LevelManager loads it again after an arcade level; nothing else does, so it first opens with the host's
// scene argument.
public static class ArcadeScene
{
    public static void Build ()
    {
        GameObject canvas = new GameObject("Canvas");
        ArcadeUI arcade = canvas.AddComponent<ArcadeUI>();
        Engine.Set(arcade, "anim", canvas.AddComponent<Animator>());
        Engine.Set(arcade, "bgm", Resources.Load<AudioClip>("Bgm/Arcade"));
        Engine.Set(arcade, "selectCharUI", Panel(canvas, "selectCharUI"));
        GameObject stage = Panel(canvas, "selectStageUI");
        Engine.Set(arcade, "selectStageUI", stage);
        // The stage panel gets two card slots, each an icon and a name; the upgrade panel below
        // gets three, each with a description too.
        Engine.Set(arcade, "stageCardIcon", MenuParts.Children<Image>(stage, "stageCardIcon", 2));
        Engine.Set(arcade, "stageCardName", MenuParts.Children<Text>(stage, "stageCardName", 2));
        Engine.Set(arcade, "stepText", Host.Child<Text>(canvas, "step"));
        Engine.Set(arcade, "bossImage", Host.Child<Image>(canvas, "bossImage"));
        Engine.Set(arcade, "bossName", Host.Child<Text>(canvas, "bossName"));
        // Clips and sprites are loaded as arrays of the given count, taken from the named resource
        // path.
        Engine.Set(arcade, "bossAnswer", MenuParts.Assets<AudioClip>("Voice/stage", 14));
        GameObject charInfo = Panel(canvas, "panelCharInfo");
        Engine.Set(arcade, "panelCharInfo", charInfo);
        Engine.Set(arcade, "portrait", Host.Child<Image>(charInfo, "portrait"));
        Engine.Set(arcade, "portraits", MenuParts.Assets<Sprite>("Avatar/char", 11));
        GameObject up = Panel(canvas, "selectUpgradeUI");
        Engine.Set(arcade, "selectUpgradeUI", up);
        Engine.Set(arcade, "cardIcon", MenuParts.Children<Image>(up, "cardIcon", 3));
        Engine.Set(arcade, "cardName", MenuParts.Children<Text>(up, "cardName", 3));
        Engine.Set(arcade, "cardDes", MenuParts.Children<Text>(up, "cardDes", 3));
        // card2 is set on its own and, unlike the panels, is not hidden here.
        Engine.Set(arcade, "selectUpgradeCard2", MenuParts.Object(up, "card2"));
        Engine.Set(arcade, "panelVictory", Panel(canvas, "panelVictory"));
        Engine.Set(arcade, "panelDefeat", Panel(canvas, "panelDefeat"));
    }

    static GameObject Panel (GameObject parent, string name)
    {
        GameObject go = MenuParts.Object(parent, name);
        // Hiding here keeps every panel off until ArcadeUI turns it on.
        go.SetActive(false);
        return go;
    }
}
