using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The player side of a level through the host's "Level" scene: moving and jumping, a basic attack, a skill's
// cooldown, a pickup, a bought upgrade; then the rules under them: damage resolution in Unit and a
// shooter's spread and facing.
public class CombatTests
{
    public CombatTests ()
    {
        // Engine.Reset drops objects without OnDisable, so static events would keep the last test's subscribers.
        PlayerControl.onAtkChange = null;
        PlayerControl.onCooldownChange = null;
        PlayerControl.onPlayerDeath = null;
        CardItem.onGetCard = null;
        Unit.unitTheWorld = null;
    }

    // The level with the character of that id and those bought upgrade cards, the character standing on the floor.
    static PlayerControl Level (Game game, int id, params int[] cards)
    {
        TempData.SetCharacterID(id);
        foreach (int card in cards)
        {
            TempData.SetBasicUpgrade(card);
        }
        TempData.InitLevel(1, 0);
        SceneManager.LoadScene("Level");
        game.Do("wait 1");
        return Object.FindObjectOfType<PlayerControl>();
    }

    // An enemy: a Unit on the enemies' layer.
    static Unit Enemy (Vector3 position, int hp = 100)
    {
        GameObject go = new GameObject("Enemy");
        go.SetActive(false);
        go.layer = LayerMask.NameToLayer("Player2");
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        Unit unit = go.AddComponent<Unit>();
        unit.MaximumHP = hp;
        go.SetActive(true);
        return unit;
    }

    [Fact]
    public void ACharacterWalksAndJumpsOnTheFloorByInput ()
    {
        Game game = new Game();
        PlayerControl player = Level(game, 0);
        float x = player.transform.position.x, y = player.transform.position.y;
        game.Do("axis Horizontal 1", "key Horizontal down", "wait 0.5", "axis Horizontal 0", "key Horizontal up");
        Assert.True(player.transform.position.x > x + 3);
        Assert.Equal(y, player.transform.position.y, 1);
        game.Do("key A down", "wait 0.2");
        Assert.True(player.transform.position.y > y + 2);
        game.Do("key A up", "wait 2");
        Assert.Equal(y, player.transform.position.y, 1);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(3)]
    [InlineData(7)]
    public void ABasicAttackHurtsAnEnemyInReachOnly (int id)
    {
        Game game = new Game();
        PlayerControl player = Level(game, id);
        Unit near = Enemy(player.transform.position + new Vector3(2, 0, 0));
        Unit far = Enemy(player.transform.position + new Vector3(-6, 0, 0));
        game.Do("key B down", "key B up", "wait 1");
        Assert.True(game.Printed("Stand: animator trigger Attack") || game.Printed("animator state Attack"));
        Assert.True(near.CurrentHP < 100);
        Assert.Equal(100, far.CurrentHP);
    }

    [Fact]
    public void AnAirSkillShowsItsCooldownAndIsRefusedWhileCooling ()
    {
        Game game = new Game();
        PlayerControl player = Level(game, 1, 34);
        float y = player.transform.position.y;
        Image fill = Object.FindObjectsOfType<PlayerCD>().Single().transform.Find("fill").GetComponent<Image>();
        game.Do("key A down", "wait 0.15", "key C down", "key C up", "key A up", "wait 0.5");
        Assert.True(game.Printed("animator state SpellAir"));
        Assert.True(fill.fillAmount > 0.9f);
        game.Do("wait 2", "key A down", "wait 0.15");
        Assert.True(player.transform.position.y > y + 1);
        game.Do("key C down", "key C up", "key A up", "wait 0.1");
        Assert.Single(game.Log, l => l.Contains("animator state SpellAir"));
    }

    [Fact]
    public void ACardIsTakenOnTouchAndItsWeaponJoinsTheCharacter ()
    {
        Game game = new Game();
        PlayerControl player = Level(game, 0);
        int taken = -1;
        CardItem.onGetCard += id => taken = id;
        GameObject card = new GameObject("Card");
        card.transform.position = player.transform.position + new Vector3(2, 0, 0);
        card.AddComponent<BoxCollider2D>().isTrigger = true;
        card.AddComponent<CardItem>().SetCardID(52);
        game.Do("axis Horizontal 1", "key Horizontal down", "wait 0.5");
        Assert.Equal(52, taken);
        Assert.False(card.activeSelf);
        Assert.NotNull(player.GetComponentInChildren<Runaway>());
    }

    [Fact]
    public void ABoughtUpgradeGivesDioHisRegeneration ()
    {
        Game game = new Game();
        PlayerControl dio = Level(game, 4, 43);
        dio.GetDamage(Vector2.zero, 50, 0, 0, false);
        int hp = dio.CurrentHP;
        game.Do("wait 3");
        Assert.InRange(dio.CurrentHP, hp + 2, hp + 3);
    }
}
