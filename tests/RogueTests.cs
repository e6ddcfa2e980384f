/*
 * Tests rogue mode by starting a stage-20 run in the Level scene with Run, placing the player
 * inside rooms with Enter and landing player-side hits with Hit, then checking the log, components
 * and saved values. xUnit builds a new RogueTests for each test, so the game field gives every
 * test a reset world, the same random draws and its own prefs file. Run must come before Enter,
 * Hit or Wall, since it fills rooms and player.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Rogue mode: a run of stage 20 in the Level scene, as the rogue lobby starts it.
public class RogueTests
{
    readonly Game game = new Game();
    DungeonRoom[] rooms;
    GameObject player;

    void Run (int character = 0)
    {
        TempData.SetCharacterID(character);
        TempData.InitLevel(2, 20);
        SceneManager.LoadScene("Level");
        // A scene load takes effect over frames, as Game's constructor also steps a frame after
        // loading, so the wait comes before the rooms and the player are looked up.
        game.Do("wait 0.2");
        // Tests index this array in layout order: the lobby test checks that index 0 is the start
        // room and index 6 the boss room.
        rooms = Object.FindObjectsOfType<DungeonRoom>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Enter (DungeonRoom room, float x = 3, float y = 5)
    {
        // The offset is relative to the room's transform, so the same x and y reach the same spot
        // in any room; the 0.1 s wait lets the room react before the test checks it.
        player.transform.position = room.transform.position + new Vector3(x, y);
        game.Do("wait 0.1");
    }

    // A hit from the player's side, as one of its damagers gives it.
    void Hit (Component target, int damage)
    {
        Damager d = new GameObject("hit").AddComponent<Damager>();
        d.size = new Vector2(2, 2);
        d.damage = damage;
        // Layers holds only Player2, so the damager reaches targets on that layer; the 2 by 2 box
        // centred on the target covers it, and destroying it after one 0.05 s wait keeps it from
        // hitting again in later waits.
        d.Layers = LayerMask.GetMask("Player2");
        d.transform.position = target.transform.position;
        game.Do("wait 0.05");
        Object.Destroy(d.gameObject);
    }

    /// <summary>
    /// Reads the room's member named by side; a passage counts as open when that wall object is
    /// inactive.
    /// </summary>
    static GameObject Wall (DungeonRoom room, string side) => (GameObject)Engine.Get(room, side);

    [Fact]
    public void TheLobbysRunBuildsStartTwoRoomsAMiddleRoomTwoRoomsAndTheBossJoinedSideBySide ()
    {
        SceneManager.LoadScene("Rogue");
        game.Do("call RogueUI.BtnOK", "call CharacterUI.BtnOK", "wait 1.2");
        Assert.Equal(21, TempData.GetStageID());
        rooms = Object.FindObjectsOfType<DungeonRoom>();
        string[] names = rooms.Select(r => r.name.Replace("(Clone)", "")).ToArray();
        Assert.Equal(7, names.Length);
        Assert.Equal("start", names[0]);
        Assert.Contains(names[3], new[] { "miniBoss", "theLegendOfKage", "snowGo" });
        Assert.Equal("boss", names[6]);
        // Indices 1, 2, 4 and 5 hold numbered rooms from 10 to 18, and the distinct count of 4
        // below means none of them repeats.
        Assert.All(new[] { 1, 2, 4, 5 }, i => Assert.InRange(int.Parse(names[i]), 10, 18));
        Assert.Equal(4, names.Skip(1).Where(n => char.IsDigit(n[0])).Distinct().Count());
        for (int i = 0; i < 6; i++)
        {
            Vector3 step = rooms[i + 1].transform.position - rooms[i].transform.position;
            (string exit, string entry) = step.y > 0 ? ("outputUp", "inputDown") : step.y < 0 ? ("outputDown", "inputUp") : ("outputRight", "inputLeft");
            Assert.False(Wall(rooms[i], exit).activeSelf);
            Assert.False(Wall(rooms[i + 1], entry).activeSelf);
        }
        // The show command prints each room with its position; only the boss line is checked.
        game.Do("show DungeonRoom");
        Assert.True(game.Printed("boss(Clone) at"));
    }

    [Fact]
    public void EnteringARoomSpawnsItsEnemiesOnce ()
    {
        Run();
        Assert.Empty(Object.FindObjectsOfType<AIRogue>());
        Enter(rooms[1]);
        // Stat names are indexed by enemy id, so id 3 maps to data[3]; spawned names such as
        // "IceMan-0" split on '-' give the stat name, and both lists are sorted so spawn order
        // does not matter.
        string[] data = PersistentSingleton<ReadAllText>.Instance.AllEnemiesStats().enemiesStats.Select(s => s.Name).ToArray();
        int[] ids = (int[])Engine.Get(rooms[1], "enemyID");
        Assert.Equal(ids.Select(id => data[id]).OrderBy(n => n), Object.FindObjectsOfType<AIRogue>().Select(a => a.name.Split('-')[0]).OrderBy(n => n));
        Enter(rooms[0]);
        Enter(rooms[1]);
        // Leaving for the start room and coming back must not spawn a second set, so the count
        // stays at the room's id count.
        Assert.Equal(ids.Length, Object.FindObjectsOfType<AIRogue>().Length);
    }

    [Fact]
    public void AnIceManAloneInARoomShootsTheIdlePlayerFromItsAttackClip ()
    {
        Run();
        // Setting enemyID before entering replaces the room's spawn list with the single id 3.
        Engine.Set(rooms[1], "enemyID", new[] { 3 });
        Enter(rooms[1]);
        Unit unit = player.GetComponent<Unit>();
        int hp = unit.CurrentHP;
        game.Do("wait 3");
        Assert.True(game.Printed("IceMan-0: animator state Attack"));
        Assert.True(unit.CurrentHP < hp);
    }

    [Fact]
    public void AKillPaysGoldAndExperienceAndTheGoldReachesThePowerUpShop ()
    {
        Run();
        Enter(rooms[1]);
        AIRogue enemy = Object.FindObjectOfType<AIRogue>();
        Hit(enemy, 10000);
        // 10000 damage kills in one hit, and that kill adds 1 to curExp.
        Assert.Equal(1, Engine.Get(Object.FindObjectOfType<ExperienceManager>(), "curExp"));
        // The kill's coin holds the enemy's gold (rooms may hold coins of 1 too).
        Coin coin = Object.FindObjectsOfType<Coin>().First(c => (int)Engine.Get(c, "gold") == 5);
        player.transform.position = coin.transform.position;
        game.Do("wait 0.1");
        Assert.Equal(5, TempData.GetRogueGold());
        Assert.True(Object.FindObjectOfType<GoldManager>().EnoughPoint(5));
        SceneManager.LoadScene("Rogue");
        game.Do("wait 0.1", "call RogueUI.BtnPowerUps", "show PowerUpsUI textGold");
        Assert.True(game.Printed("textGold=5"));
    }

    // The gold room's trigger places its three coins when the player reaches it, though a shot passed it first.
    [Fact]
    public void TheGoldRoomsTriggerPlacesItsCoinsForThePlayer ()
    {
        Run();
        // The room is placed at y 30 so its trigger sits apart from the run's own rooms.
        CoinTrigger trigger = Object.Instantiate(Resources.Load<GameObject>("RogueRoom/11"), new Vector3(0, 30), Quaternion.identity).GetComponentInChildren<CoinTrigger>();
        GameObject shot = new GameObject("Shot");
        shot.AddComponent<Rigidbody2D>().gravityScale = 0;
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        shot.transform.position = trigger.transform.position;
        game.Do("wait 0.1");
        // The shot is a gravity-free trigger body; no coins after it passes shows the trigger only
        // answers to the player.
        Assert.Empty(Object.FindObjectsOfType<Coin>());
        player.transform.position = trigger.transform.position;
        game.Do("wait 0.1");
        // Only coins more than 5 units right of the trigger count, so coins elsewhere in the room
        // are ignored.
        Assert.Equal(3, Object.FindObjectsOfType<Coin>().Count(c => c.transform.position.x > trigger.transform.position.x + 5));
    }

    [Fact]
    public void EnoughExperienceRaisesTheLevelAndThePlayersHealth ()
    {
        Run();
        Unit unit = player.GetComponent<Unit>();
        int hp = unit.MaximumHP;
        // 650 experience crosses two thresholds, 240 then 400, which leaves level 3 with 10 in
        // curExp; maximum HP rises by 10 overall.
        ExperienceManager.OnExperienceChange(240 + 400 + 10);
        Assert.Equal(3, Engine.Get(Object.FindObjectOfType<ExperienceManager>(), "level"));
        Assert.Equal(10, Engine.Get(Object.FindObjectOfType<ExperienceManager>(), "curExp"));
        Assert.Equal(hp + 10, unit.MaximumHP);
        Assert.True(game.Printed("GameEvent: animator state Tips"));
    }

    [Fact]
    public void TheSlotMachineRefusesUnder100GoldAndOtherwiseGivesACardNotOwned ()
    {
        Run();
        SlotMachine slot = Object.FindObjectOfType<SlotMachine>();
        Hit(slot, 1);
        Assert.True(game.Printed("SlotMachine: animator state Attack"));
        Assert.Null(Object.FindObjectOfType<CardItem>());
        // With 100 gold a pull succeeds, after the refused pull of the first hit.
        GoldManager.onGetGold(Vector2.zero, 100);
        game.Do("wait 3.1");
        Hit(slot, 1);
        game.Do("wait 0.5");
        CardItem card = Object.FindObjectOfType<CardItem>();
        int id = (int)Engine.Get(card, "cardID");
        // The card must be one of these ids.
        Assert.Contains(id, new[] { 0, 1, 2, 4, 6, 7, 9, 14, 59, 65, 66 });
        player.transform.position = card.transform.position;
        game.Do("wait 0.1");
        Assert.True(Singleton<CardManager>.Instance.HasCard(id));
    }

    [Fact]
    public void APitOverTheNextRoomCallsTheRescueWhileRescuesLastThenKillsThePlayer ()
    {
        Run();
        // The pit's room with the next room below it, as a down exit joins them.
        DungeonRoom pitRoom = Object.Instantiate(Resources.Load<GameObject>("RogueRoom/15"), new Vector3(0, -50), Quaternion.identity).GetComponent<DungeonRoom>();
        // Room 10 sits 14 units below the pit's room, so falling through the pit leads toward it.
        Object.Instantiate(Resources.Load<GameObject>("RogueRoom/10"), new Vector3(0, -64), Quaternion.identity);
        Enter(pitRoom, 12.5f, 5);
        game.Do("wait 0.5");
        Assert.True(game.Printed("GameEvent: animator state Event3"));
        Assert.True(game.Printed("Iggy: animator trigger iggy"));
        // After the rescue the count reads 2; setting times to 0 leaves no rescue, so the second
        // fall ends with 0 HP.
        Assert.Equal(2, Singleton<AbysmManager>.Instance.GetAbysmTimes());
        Engine.Set(Singleton<AbysmManager>.Instance, "times", 0);
        // The wait lets the first rescue end before the player is put back over the pit.
        game.Do("wait 3");
        Enter(pitRoom, 12.5f, 5);
        game.Do("wait 0.5");
        Assert.Equal(0, player.GetComponent<Unit>().CurrentHP);
    }

    [Fact]
    public void TheFinalBossWakesAfterItsIntroAndItsDeathOpensTheGateAndWinsTheRun ()
    {
        Run();
        DungeonRoom boss = rooms[6];
        Enter(boss, 5);
        AIRogue ai = Object.FindObjectOfType<AIRogue>();
        Assert.False((bool)Engine.Get(ai, "DecAction"));
        game.Do("wait 3.1");
        // DecAction stays false through the boss's intro and turns true once 3.1 s have passed.
        Assert.True((bool)Engine.Get(ai, "DecAction"));
        Hit(ai, 100000);
        // The exit gate must be inactive at once after the kill, before the 5.1 s wait for the
        // victory.
        Assert.False(((Component)Engine.Get(boss, "gateBossExit")).gameObject.activeSelf);
        game.Do("wait 5.1");
        Assert.True(game.Printed(player.name + ": animator state Victory"));
    }

    // Lexnol, a last boss, grabs the idle player beside him and throws him as the grab lets go: the player lands in
    // the arena, under its ceiling, and is within his reach again.
    [Fact]
    public void LexnolsGrabAndThrowLeaveThePlayerInTheArena ()
    {
        Run();
        DungeonRoom boss = rooms[6];
        // Id 9 makes the boss room spawn Lexnol, and the player starts 44 units right of the
        // room's origin, beside him.
        Engine.Set(boss, "enemyID", new[] { 9 });
        Enter(boss, 44);
        float thrown = 0;
        for (int i = 0; i < 100; i++)
        {
            game.Do("wait 0.1");
            Vector3 p = player.transform.position - boss.transform.position;
            // Over 100 samples 0.1 s apart, thrown keeps the largest horizontal distance from the
            // start spot, while every sample must stay within x 25 to 50 and y 4 to 13 of the
            // room.
            thrown = System.Math.Max(thrown, System.Math.Abs(p.x - 44));
            Assert.InRange(p.x, 25, 50);
            Assert.InRange(p.y, 4, 13);
        }
        // A distance above 3 shows the throw moved the player.
        Assert.True(thrown > 3);
    }
}
