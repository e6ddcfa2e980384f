/*
 * Builds the rogue lobby on one Canvas. The rogue part gets its music and two stage buttons, and a
 * power-up shop child gets cells from a factory, which sit under its Cells child. The shared
 * character panel is built last.
 */
using UnityEngine;
using UnityEngine.UI;

// The rogue lobby: the two rogue stages, the power-up shop and the character panel.
public static class RogueScene
{
    public static void Build ()
    {
        GameObject canvas = new GameObject("Canvas");
        RogueUI rogue = canvas.AddComponent<RogueUI>();
        Engine.Set(rogue, "bgm", Resources.Load<AudioClip>("Bgm/Rogue"));
        Engine.Set(rogue, "cardLight", Host.Child<RectTransform>(canvas, "cardLight"));
        RectTransform[] btnStage = MenuParts.Children<RectTransform>(canvas, "btnStage", 2);
        // Only btnStage1 is moved, 300 units right of its anchor; btnStage0 keeps its default
        // position.
        btnStage[1].anchoredPosition = new Vector2(300, 0);
        Engine.Set(rogue, "btnStage", btnStage);

        GameObject shop = MenuParts.Object(canvas, "PowerUps");
        PowerUpsUI powerUps = shop.AddComponent<PowerUpsUI>();
        Engine.Set(powerUps, "textGold", Host.Child<Text>(shop, "gold"));
        Engine.Set(powerUps, "GameObjectToPool", Engine.Prefab(() =>
        {
            GameObject cell = new GameObject("PowerUpsCell");
            PowerUpsCell c = cell.AddComponent<PowerUpsCell>();
            Engine.Set(c, "textName", Host.Child<Text>(cell, "name"));
            Engine.Set(c, "textDescription", Host.Child<Text>(cell, "description"));
            Engine.Set(c, "cost", Host.Child<Text>(cell, "cost"));
            // Three level images pair with three level sprites, lv0 to lv2 on both sides.
            Engine.Set(c, "lvImage", MenuParts.Children<Image>(cell, "lv", 3));
            Engine.Set(c, "lvSprite", MenuParts.Assets<Sprite>("PowerUps/lv", 3));
            Engine.Set(c, "btnPurchase", Host.Child<Button>(cell, "purchase"));
            return cell;
        }));
        Engine.Set(powerUps, "_waitingPool", MenuParts.Object(shop, "Cells").transform);
        Engine.Set(powerUps, "anim", shop.AddComponent<Animator>());

        MenuParts.CharacterPanel();
    }
}
