using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Dir = DungeonGenerator.Direction;

// The prefabs rogue mode loads: the run's managers ("Rogue/Dungeon", which the level brings in for
// stages 20 and 21) and the dungeon's rooms ("RogueRoom/..."). A room is 25 by 14 units from its
// corner: floor, ceiling, the walls its DungeonRoom opens, a trigger over it all, and what it holds.
public static class RoguePrefabs
{
    const int Platforms = 8;

    public static void Register ()
    {
        Engine.Prefabs["Rogue/Dungeon"] = Dungeon;
        Engine.Prefabs["RogueRoom/start"] = () => Start(Room<DungeonRoom>("start", 25, Dir.right));
        Engine.Prefabs["RogueRoom/boss"] = () => Boss("boss", false, 6, 7, 8, 9);
        Engine.Prefabs["RogueRoom/miniBoss"] = () => Boss("miniBoss", true, 0, 1, 2, 3, 4, 5);
        Engine.Prefabs["RogueRoom/theLegendOfKage"] = Kage;
        Engine.Prefabs["RogueRoom/snowGo"] = SnowGo;
        // The enemies' ids are their rows in the enemies data (0 Bat ... 14 RedMonks).
        int[][] enemies = { new[] { 0, 10 }, new[] { 2, 3 }, new[] { 4, 7 }, new[] { 8, 9 }, new[] { 6, 1 },
            new[] { 5, 0 }, new[] { 11, 12 }, new[] { 13, 2 }, new[] { 14, 3 } };
        for (int id = 10; id <= 18; id++)
        {
            int[] ids = enemies[id - 10];
            string name = id.ToString();
            Engine.Prefabs["RogueRoom/" + id] = () => Extras(name, Enemies(name, ids));
        }
        Engine.Prefabs["RogueRoom/10 1"] = () => Enemies("10 1", enemies[0]).gameObject;
    }

    // ---- the run's managers ----

    static GameObject Dungeon ()
    {
        GameObject go = new GameObject("Dungeon");
        Engine.Set(go.AddComponent<RogueManager>(), "dungeonGenerator", go.AddComponent<DungeonGenerator>());
        go.AddComponent<RogueEnemyManager>();

        GoldManager gold = Host.Child<GoldManager>(go, "GoldManager");
        Engine.Set(gold, "poolerFX", Host.Pool(gold.gameObject, "GoldFX pool", Engine.Prefab(() => new GameObject("GoldFX"))));
        Engine.Set(gold, "poolerText", Host.Pool(gold.gameObject, "GoldText pool", Engine.Prefab(GoldText)));
        Engine.Set(gold, "poolerCoin", Host.Pool(gold.gameObject, "Coin pool", Engine.Prefab(Coin)));
        Image[] digits = Enumerable.Range(0, 4).Select(i => Host.Child<Image>(gold.gameObject, "Gold digit " + i)).ToArray();
        Engine.Set(gold, "images", digits);
        Engine.Set(gold, "imgAnim", digits.Select(d => d.gameObject.AddComponent<Animator>()).ToArray());
        Engine.Set(gold, "Style", Enumerable.Range(0, 10).Select(i => Resources.Load<Sprite>("UI/Gold/" + i)).ToArray());
        Engine.Set(gold, "goldSE", Resources.Load<AudioClip>("Audio/gold"));

        ExperienceManager exp = Host.Child<ExperienceManager>(go, "ExperienceManager");
        Engine.Set(exp, "lvUpFxPooler", Host.Pool(exp.gameObject, "LevelUpFX pool", Engine.Prefab(() => new GameObject("LevelUpFX"))));
        Engine.Set(exp, "lvUpSE", Resources.Load<AudioClip>("Audio/levelUp"));

        CoinPooler coins = Host.Child<CoinPooler>(go, "CoinPooler");
        GunnerPosition place = Host.Child<GunnerPosition>(coins.gameObject, "CoinPlacer");
        Engine.Set(place, "objectPooler", Host.Pool(place.gameObject, "Coin pool", Engine.Prefab(Coin)));
        Engine.Set(coins, "gunnerPosition", place);
        GunnerVelocityItems drop = Host.Child<GunnerVelocityItems>(coins.gameObject, "CoinDropper");
        drop.objectPooler = Host.Pool(drop.gameObject, "Coin pool", Engine.Prefab(Coin));
        Engine.Set(coins, "gunnerVelocityItems", drop);

        AbysmManager abysm = Host.Child<AbysmManager>(go, "AbysmManager");
        GameObject vehicle = Host.Child<Animator>(abysm.gameObject, "Iggy").gameObject;
        Engine.Set(abysm, "vehicles", vehicle);
        Engine.Set(abysm, "dieSE", Enumerable.Range(0, 4).Select(i => Resources.Load<AudioClip>("Audio/abysm" + i)).ToArray());
        return go;
    }

    // A coin: picked up by touch, launched by its BulletItems, shown by its animator.
    static GameObject Coin ()
    {
        GameObject go = new GameObject("Coin");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        go.AddComponent<BulletItems>();
        go.AddComponent<Coin>();
        return go;
    }

    static GameObject GoldText ()
    {
        GameObject go = new GameObject("GoldText");
        go.AddComponent<Rigidbody2D>().gravityScale = 1;
        Engine.Set(go.AddComponent<GoldText>(), "hpNum", Host.Child<TMP_Text>(go, "Text"));
        return go;
    }

    // ---- rooms ----

    // A room of the given width: walls on every side, each side's opening shut by the wall its
    // DungeonRoom opens (an up/down entry opens the same gap as the room below/above leaves by).
    static T Room<T> (string name, float width, params Dir[] outDir) where T : DungeonRoom
    {
        GameObject go = new GameObject(name);
        T room = go.AddComponent<T>();
        BoxCollider2D entry = go.AddComponent<BoxCollider2D>();
        entry.isTrigger = true;
        entry.size = new Vector2(width - 2, 12);
        entry.offset = new Vector2(width / 2, 7);
        Engine.Set(room, "outDir", outDir);
        Engine.Set(room, "outType", outDir.Length == 0 ? 0 : 2);
        Engine.Set(room, "outputRightV2", new Vector2(width, 0));
        // Floor (its top at 3.5, as the level's) and ceiling, with a gap at x 2-7 (down entry, up exit)
        // and x 18-23 (up entry, down exit).
        foreach ((float y, float h) in new[] { (1.75f, 3.5f), (13.5f, 1f) })
        {
            Block(go, "wall", 1, y, 2, h);
            Block(go, "wall", 12.5f, y, 11, h);
            Block(go, "wall", (23 + width) / 2, y, width - 23, h);
        }
        Engine.Set(room, "inputLeft", Block(go, "inputLeft", 0.5f, 7, 1, 12));
        Engine.Set(room, "outputRight", Block(go, "outputRight", width - 0.5f, 7, 1, 12));
        Engine.Set(room, "inputDown", Block(go, "inputDown", 4.5f, 1.75f, 5, 3.5f));
        Engine.Set(room, "outputUp", Block(go, "outputUp", 4.5f, 13.5f, 5, 1));
        Engine.Set(room, "inputUp", Block(go, "inputUp", 20.5f, 13.5f, 5, 1));
        Engine.Set(room, "outputDown", Block(go, "outputDown", 20.5f, 1.75f, 5, 3.5f));
        // The open variants: ledges up to the gap above.
        Engine.Set(room, "outputUpTrue", Ledge(go, "outputUpTrue", 4.5f));
        Engine.Set(room, "inputUpTrue", Ledge(go, "inputUpTrue", 20.5f));
        Engine.Set(room, "inputDownTrue", Ledge(go, "inputDownTrue", 4.5f));
        Engine.Set(room, "outputDownTrue", Ledge(go, "outputDownTrue", 20.5f));
        return room;
    }

    static GameObject Block (GameObject room, string name, float x, float y, float w, float h)
    {
        BoxCollider2D box = Host.Child<BoxCollider2D>(room, name, x, y);
        box.size = new Vector2(w, h);
        box.gameObject.layer = Platforms;
        return box.gameObject;
    }

    static GameObject Ledge (GameObject room, string name, float x)
    {
        GameObject go = Block(room, name, x, 10, 3, 0.5f);
        go.SetActive(false);
        return go;
    }

    static DungeonRoomEnemy Enemies (string name, int[] ids)
    {
        DungeonRoomEnemy room = Room<DungeonRoomEnemy>(name, 25, Dir.up, Dir.right, Dir.down);
        Engine.Set(room, "outType", 1);
        Engine.Set(room, "enemyID", ids);
        Engine.Set(room, "enemyV2", ids.Select((id, i) => new Vector2(8 + 9 * i, 4.5f)).ToArray());
        return room;
    }

    // The start room holds the slot machine (a card for 100 gold).
    static GameObject Start (DungeonRoom room)
    {
        SlotMachine slot = Host.Child<SlotMachine>(room.gameObject, "SlotMachine", 18, 4.5f);
        slot.gameObject.layer = LayerMask.NameToLayer("Player2");
        slot.gameObject.AddComponent<SpriteRenderer>();
        slot.MaximumHP = 100;
        // The card comes out at the payout clip's event.
        slot.gameObject.AddComponent<Animator>().AddEvent("MoveAttack", 0.3f, "AnimFire");
        slot.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        Engine.Set(slot, "fireAc", Resources.Load<AudioClip>("Audio/slot"));
        Engine.Set(slot, "objectPooler", Host.Pool(slot.gameObject, "CardItem pool", Engine.Prefab(() =>
        {
            GameObject card = new GameObject("CardItem");
            card.AddComponent<BoxCollider2D>().isTrigger = true;
            card.AddComponent<CardItem>();
            return card;
        })));
        return room.gameObject;
    }

    // Rooms 11 to 15 hold the gold and rune extras and the pit.
    static GameObject Extras (string name, DungeonRoomEnemy room)
    {
        GameObject go = room.gameObject;
        switch (name)
        {
            case "11":
                CoinTrigger coins = Host.Child<CoinTrigger>(go, "CoinTrigger", 3, 7);
                coins.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
                Engine.Set(coins, "points", Enumerable.Range(0, 3).Select(i => Host.Child<Transform>(go, "coin" + i, 10 + 2 * i, 6)).ToArray());
                break;
            case "12":
                CoinTriggerArrow arrow = Host.Child<CoinTriggerArrow>(go, "CoinTriggerArrow", 12, 5);
                arrow.gameObject.AddComponent<SpriteRenderer>();
                arrow.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
                Engine.Set(arrow, "type", 1);
                break;
            case "13":
                RunesSpawning runes = Host.Child<RunesSpawning>(go, "Runes", 12.5f, 4.5f);
                HasteRunes haste = Rune<HasteRunes>(runes.gameObject);
                Engine.Set(haste, "buff", Host.Child<BuffHaste>(haste.gameObject, "Buff"));
                Engine.Set(runes, "runes", new[] { Rune<BountyRunes>(runes.gameObject).gameObject, haste.gameObject, Rune<WaterRunes>(runes.gameObject).gameObject });
                break;
            case "15":
                // A pit in the floor at x 10-15, back to x 4 when the rescue comes.
                BoxCollider2D floor = go.GetComponentsInChildren<BoxCollider2D>(true).First(b => b.transform.localPosition == new Vector3(12.5f, 1.75f));
                floor.size = new Vector2(3, 3.5f);
                floor.transform.localPosition = new Vector3(8.5f, 1.75f);
                Block(go, "wall", 16.5f, 1.75f, 3, 3.5f);
                Abysm pit = Host.Child<Abysm>(go, "Abysm", 12.5f, 0);
                BoxCollider2D center = pit.gameObject.AddComponent<BoxCollider2D>();
                center.isTrigger = true;
                center.size = new Vector2(5, 2);
                Engine.Set(pit, "center", center);
                Engine.Set(pit, "startPoint", Host.Child<Transform>(go, "startPoint", 4, 4.5f));
                Engine.Set(pit, "left", Host.Child<Transform>(pit.gameObject, "left").transform);
                Engine.Set(pit, "right", Host.Child<Transform>(pit.gameObject, "right").transform);
                Engine.Set(pit, "bottom", Host.Child<BoxCollider2D>(pit.gameObject, "bottom", 0, -3));
                break;
        }
        return go;
    }

    static T Rune<T> (GameObject parent) where T : PickableItem
    {
        T rune = Host.Child<T>(parent, typeof(T).Name);
        rune.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        return rune;
    }

    // Boss rooms are two rooms wide: the trigger's room, then the arena where the boss fights
    // behind a gate; the boss's music and intro come with it.
    static GameObject Boss (string name, bool miniBoss, params int[] ids)
    {
        DungeonRoomBoss room = miniBoss ? Room<DungeonRoomBoss>(name, 50, Dir.right) : Room<DungeonRoomBoss>(name, 50);
        Engine.Set(room, "enemyID", ids);
        Engine.Set(room, "miniBoss", miniBoss);
        Engine.Set(room, "cutscene", Host.Child<TTCutscene>(room.gameObject, "Cutscene"));
        BossParts(room, room.gameObject);
        return room.gameObject;
    }

    static void BossParts (DungeonRoom room, GameObject go)
    {
        RogueRoomBgm bgm = Host.Child<RogueRoomBgm>(go, "RoomBgm");
        Engine.Set(bgm, "bossBgm", Resources.Load<AudioClip>("Bgm/RogueBoss"));
        Engine.Set(bgm, "stageBgm", Resources.Load<AudioClip>("Bgm/RogueStage"));
        Engine.Set(room, "thenPlayStageBgm", bgm);
        GameObject gate = Block(go, "GateBossExit", 48.5f, 7, 1, 12);
        Engine.Set(room, "gateBossExit", gate.AddComponent<GateBossExit>());
    }

    // Ninja waves in the arena.
    static GameObject Kage ()
    {
        DungeonRoomEnemyClearing room = Room<DungeonRoomEnemyClearing>("theLegendOfKage", 50, Dir.right);
        BossParts(room, room.gameObject);
        return room.gameObject;
    }

    // The snow run: the snowman form once over the floor, wherever the room is entered (left, below
    // or above), and off on the way out.
    static GameObject SnowGo ()
    {
        DungeonRoom room = Room<DungeonRoom>("snowGo", 50, Dir.right);
        foreach ((float x, float w) in new[] { (15.5f, 17f), (46f, 1f) })
        {
            BoxCollider2D trigger = Host.Child<SnowGoBuff>(room.gameObject, "SnowGoBuff", x, 7).gameObject.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.size = new Vector2(w, 12);
        }
        return room.gameObject;
    }
}
