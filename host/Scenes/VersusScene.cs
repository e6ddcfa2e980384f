/*
 * Builds the versus canvas. The versus part gets its music, its boss voices, a cell factory with a
 * Cells pool parent, the boss picture, name and info animator, and a radar on the first of two
 * radar objects. The shared character panel comes last.
 */
using UnityEngine;
using UnityEngine.UI;

// The versus gallery: one cell per boss, the boss's info with its radar, and the character panel.
public static class VersusScene
{
    public static void Build ()
    {
        GameObject canvas = new GameObject("Canvas");
        VersusUI versus = canvas.AddComponent<VersusUI>();
        Engine.Set(versus, "bgm", Resources.Load<AudioClip>("Bgm/Versus"));
        // Loads 53 clips, Voice/stage0 to Voice/stage52, from the same path that stage select
        // reads 21 clips from.
        Engine.Set(versus, "bossAnswer", MenuParts.Assets<AudioClip>("Voice/stage", 53));
        Engine.Set(versus, "GameObjectToPool", Engine.Prefab(() =>
        {
            GameObject cell = new GameObject("VersusCell");
            VersusCell c = cell.AddComponent<VersusCell>();
            Engine.Set(c, "cardIcon", Host.Child<Image>(cell, "icon"));
            Text time = Host.Child<Text>(cell, "time");
            // The time text starts hidden; timeGO and timeText point at the same object.
            time.gameObject.SetActive(false);
            Engine.Set(c, "timeGO", time.gameObject);
            Engine.Set(c, "timeText", time);
            return cell;
        }));
        Engine.Set(versus, "_waitingPool", MenuParts.Object(canvas, "Cells").transform);
        Engine.Set(versus, "bossImage", Host.Child<Image>(canvas, "bossImage"));
        Engine.Set(versus, "bossName", Host.Child<Text>(canvas, "bossName"));
        GameObject info = MenuParts.Object(canvas, "info");
        Engine.Set(versus, "info", info);
        Engine.Set(versus, "bossInfo", info.AddComponent<Animator>());
        GameObject[] rbGo = MenuParts.Objects(info, "radar", 2);
        Engine.Set(versus, "rbGo", rbGo);
        // Only radar0 gets a Radar, with corners corner0 to corner5; radar1 is passed in rbGo with
        // no component added.
        Radar radar = rbGo[0].AddComponent<Radar>();
        Engine.Set(radar, "corners", MenuParts.Children<RectTransform>(rbGo[0], "corner", 6));
        Engine.Set(versus, "radar", radar);

        MenuParts.CharacterPanel();
    }
}
