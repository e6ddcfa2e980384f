using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stage bosses through the level scene: each stage's boss comes in, decides, takes damage and its death
// wins the level; then the rules the decisions rest on: the phase change below half HP, the time stop
// freezing a boss (whose jumps then land), a boss hurting the idle player, passing through him and its victory pose
// when he falls, Kars's stone rain and the stages' switches.
public class AiTests
{
    public static TheoryData<int> Stages => new TheoryData<int>
    {
        1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 22, 23, 25, 26, 27, 28, 29, 30, 31, 32,
        33, 34, 35, 38, 39, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52,
    };

    // The level of a stage, entered through stage select and character select, and its boss.
    static AI Level (Game game, int stage, int character = 0)
    {
        Random.InitState(stage);
        game.Do("call StageSelectUI.SetStage " + stage, "call StageSelectUI.BtnOK", "call CharacterUI.BtnChar " + character,
            "call CharacterUI.BtnOK", "wait 1.1");
        return Object.FindObjectsOfType<AI>().First(a => a.transform.parent == null);
    }

    // Walking right from the start onto the stage's switch.
    static PlayerControl WalkOntoTheSwitch (Game game)
    {
        game.Do("axis Horizontal 1", "key Horizontal down", "wait 0.5", "axis Horizontal 0", "key Horizontal up");
        return Object.FindObjectOfType<PlayerControl>();
    }

    static void Hit (AI unit, int damage)
    {
        unit.GetDamage(unit.transform.position, damage, 0, 0, false);
    }

    [Theory, MemberData(nameof(Stages))]
    public void StageBossDecidesTakesDamageAndItsDeathWinsTheLevel (int stage)
    {
        Game game = new Game("StageSelect");
        AI boss = Level(game, stage);
        string name = boss.name;
        game.Do("wait 3.5");
        // Its intro has brought it onto the ground (a boss may hover, none fights under the floor).
        Assert.True(boss.transform.position.y >= 3.5f);
        Assert.True(game.Printed(name + ": animator"));
        Assert.True(game.Printed("SliderBoss: animator state toOn"));
        // A boss that waits for the first hit (a puppet, a shield) acts once hit; a shield's gauge takes the hit.
        BossMP shield = boss.GetComponent<BossMP>();
        int mp = shield?.GetCurrentMP() ?? 0;
        Hit(boss, 10);
        Assert.True(boss.CurrentHP < boss.MaximumHP || shield?.GetCurrentMP() < mp);
        Vector3 at = boss.transform.position;
        int n = game.Log.Count;
        game.Do("wait 3");
        Assert.True(boss.transform.position != at || game.Log.Skip(n).Any(l => l.StartsWith(name + ": animator")));
        bool won = false;
        LevelManager.onVictory += () => won = true;
        for (int i = 0; i < 100 && !won; i++)
        {
            // Stage 7's pair wins only once both have fallen. The hits come slowly enough for a boss to reach its
            // later phases, as in a fight (Fugo's death takes his second phase's helper with him).
            foreach (AI unit in Object.FindObjectsOfType<AI>().Where(a => a.transform.parent == null && a.CurrentHP > 0))
            {
                Hit(unit, 100);
            }
            game.Do("wait 0.5");
        }
        Assert.Equal(0, boss.CurrentHP);
        Assert.True(won);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void BelowHalfHpTheBossEntersRageAndItsSpellComesFirst ()
    {
        Game game = new Game("StageSelect");
        AI boss = Level(game, 3);
        float ground = boss.transform.position.y, top = ground;
        game.Do("wait 4");
        Hit(boss, boss.MaximumHP * 4 / 10);
        game.Do("wait 2");
        Assert.Equal(0, Engine.Get(boss, "currentState"));
        Hit(boss, boss.MaximumHP * 2 / 10);
        // The spell comes at the next decision, once the action under way has ended, with a rise to 15 above where
        // the decision is taken, higher than any jump.
        for (int i = 0; i < 40; i++)
        {
            game.Do("wait 0.25");
            top = Mathf.Max(top, boss.transform.position.y);
        }
        Assert.Equal(1, Engine.Get(boss, "currentState"));
        Assert.True(top > ground + 10);
    }

    [Fact]
    public void TheTimeStopFreezesTheBossUntilItEndsThenItsJumpsLand ()
    {
        Game game = new Game("StageSelect");
        // Stage 5's boss waits as a puppet until hit, while Dio's mana fills for his time stop.
        AI boss = Level(game, 5, 4);
        game.Do("wait 35");
        Hit(boss, 10);
        game.Do("wait 0.5", "key C down", "key C up", "wait 0.5");
        Animator animator = boss.GetComponent<Animator>();
        Assert.Equal(0, animator.speed);
        Assert.False(boss.DecAction);
        Vector3 at = boss.transform.position;
        int n = game.Log.Count;
        game.Do("wait 1");
        Assert.Equal(at, boss.transform.position);
        Assert.DoesNotContain(game.Log.Skip(n), l => l.StartsWith(boss.name + ": animator"));
        game.Do("wait 10");
        Assert.Equal(1, animator.speed);
        Assert.True(boss.DecAction);
        // Then it fights, each jump landing before its next decision.
        float top = at.y;
        for (int i = 0; i < 80; i++)
        {
            game.Do("wait 0.25");
            top = Mathf.Max(top, boss.transform.position.y);
        }
        Assert.InRange(top, at.y + 1, at.y + 8);
    }

    [Fact]
    public void TheBossHurtsTheIdlePlayerAndWhenHeFallsStrikesItsVictoryPose ()
    {
        Game game = new Game("StageSelect");
        // Stage 10's boss fires through its pooled guns' clips and its own idle clip.
        AI boss = Level(game, 10);
        game.Do("wait 4");
        PlayerControl player = Object.FindObjectOfType<PlayerControl>();
        Assert.True(player.CurrentHP < player.MaximumHP);
        // Its body is a trigger: its flight passes through the idle player, who stays where he stands.
        Vector3 at = player.transform.position;
        game.Do("wait 5");
        Assert.Equal(at, player.transform.position);
        player.GetDamage(boss.transform.position, 100000, 0, 0, false);
        game.Do("wait 0.1");
        Assert.True(game.Printed(boss.name + ": animator state Victory"));
    }

    [Fact]
    public void KarsStonesRiseFromUnderTheArenaAndFallBackOntoIt ()
    {
        Game game = new Game("StageSelect");
        Level(game, 46);
        game.Do("wait 2.5");
        BulletVelocity stone = Object.FindObjectsOfType<BulletVelocity>().First(b => b.name.StartsWith("stone"));
        Assert.True(stone.transform.position.y > 3.5f && stone.GetComponent<Rigidbody2D>().velocity.y < 0);
        Assert.NotNull(stone.GetComponent<Damager>());
    }

    [Fact]
    public void RisottoNerosSwitchCursesThePlayerAndTheBossHoldsTheCurse ()
    {
        Game game = new Game("StageSelect");
        AI boss = Level(game, 29);
        AIRisottoNeroBuff curse = WalkOntoTheSwitch(game).GetComponentInChildren<AIRisottoNeroBuff>();
        Assert.NotNull(curse);
        Assert.Same(curse.gameObject, Engine.Get(boss, "spell1buff"));
        Assert.Null(GameObject.Find("RisottoNeroSwitch"));
    }

    [Fact]
    public void MariahsSwitchGivesThePlayerAnElectricUnitThatRisesAndFires ()
    {
        Game game = new Game("StageSelect");
        Level(game, 15);
        PlayerControl player = WalkOntoTheSwitch(game);
        game.Do("wait 3");
        AIMariahElecn elecn = player.GetComponentInChildren<AIMariahElecn>();
        Assert.Contains("AudioSourceSE: plays one shot se", game.Log);
        Assert.True(elecn.transform.position.y > player.transform.position.y + 4);
        Assert.True(game.Printed("AudioSourceSE: plays one shot fireSE"));
        Assert.Null(GameObject.Find("MariahSwitch"));
    }
}
