using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The player side of a level through the host's "Level" scene: moving and jumping between the walls, a basic
// attack, skills reaching the boss, a skill's cooldown, Joestar's styles, a pickup with its tip, deck and weapon,
// a bought upgrade, Avdol's skills; then the rule under them: damage resolution in Unit.
public class CombatTests
{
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

    // Character 8 has no class of its own: its jump is the prefab's, and it stays after the snow mode ends.
    [Theory]
    [InlineData(0)]
    [InlineData(8)]
    public void ACharacterWalksAndJumpsOnTheFloorByInput (int id)
    {
        Game game = new Game();
        PlayerControl player = Level(game, id);
        player.SwitchSnowGo();
        player.SwitchSnowGo();
        float x = player.transform.position.x, y = player.transform.position.y;
        game.Do("axis Horizontal 1", "key Horizontal down", "wait 0.5", "axis Horizontal 0", "key Horizontal up");
        Assert.True(player.transform.position.x > x + 3);
        Assert.Equal(y, player.transform.position.y, 1);
        game.Do("key A down", "wait 0.2");
        Assert.True(player.transform.position.y > y + 2);
        game.Do("key A up", "wait 2");
        Assert.Equal(y, player.transform.position.y, 1);
        // A jump pressed in the frame that a run starts is not lost.
        Input.SetAxis("Horizontal", -1);
        Input.SetButton("A", true);
        game.Do("wait 0.2");
        Assert.True(player.transform.position.y > y + 2);
        game.Do("key A up", "axis Horizontal 0", "key Horizontal up", "wait 2");
        // Knocked back at the arena's edge, it stays in; pressed into the wall by an enemy, it keeps its footing.
        player.transform.position = new Vector3(2, y, 0);
        player.BeKnockback(3, 0);
        game.Do("wait 3");
        Assert.InRange(player.transform.position.x, 0, 25);
        Assert.Equal(y, player.transform.position.y, 1);
        Enemy(new Vector3(0.6f, y, 0));
        game.Do("axis Horizontal -1", "key Horizontal down", "wait 1");
        Assert.Equal(y, player.transform.position.y, 1);
    }

    // Jotaro's stand rushes three times a press; Tanjirou's three presses are his combo's three steps, a hit each.
    [Theory]
    [InlineData(0, 1, 3)]
    [InlineData(1, 1, 1)]
    [InlineData(3, 1, 1)]
    [InlineData(7, 1, 1)]
    [InlineData(5, 3, 3)]
    public void ABasicAttackHurtsAnEnemyInReachOnly (int id, int presses, int hits)
    {
        Game game = new Game();
        PlayerControl player = Level(game, id);
        Unit near = Enemy(player.transform.position + new Vector3(2, 0, 0));
        Unit far = Enemy(player.transform.position + new Vector3(-6, 0, 0));
        for (int i = 0; i < presses; i++)
        {
            game.Do("key B down", "key B up", "wait 0.45");
        }
        game.Do("wait 0.55");
        Assert.True(game.Printed("animator trigger Attack") || game.Printed("animator state Attack"));
        Assert.Equal(hits, game.Log.Count(l => l.Contains("plays one shot damageEnemy")));
        Assert.Equal(100, far.CurrentHP);
    }

    // The boss 2 units ahead, still in its intro: Jotaro's skill and Jolyne's in the air find it and stun it
    // (their stands' rush hits it; with charm 62 hers ends her combo's time stop), Dio's road roller in his
    // time stop hits it, Tanjirou's axe skill, taken right after his first hit, stuns it; then the boss acts again.
    [Theory]
    [InlineData(0, 0, true, "key C down", "key C up")]
    [InlineData(6, 0, true, "key A down", "key C down", "key C up", "key A up")]
    [InlineData(6, 62, true, "key A down", "key C down", "key C up", "key A up", "wait 0.5")]
    [InlineData(4, 0, false, "key C down", "key C up", "wait 1.1", "key C down", "key C up")]
    [InlineData(10, 0, true, "key B down", "key B up", "wait 0.5", "key C down", "key C up")]
    public void ASkillReachesTheBossAhead (int id, int charm, bool stuns, params string[] keys)
    {
        Game game = new Game();
        TempData.SetSupportUpgrade(id, charm);
        PlayerControl player = Level(game, id);
        AI boss = Object.FindObjectOfType<AI>();
        player.transform.position = boss.transform.position + new Vector3(-2, 0.5f, 0);
        player.GetComponent<PlayerMP>().SetCurMpMax();
        int hp = boss.CurrentHP;
        game.Do(keys);
        game.Do("wait 0.5");
        Assert.True(boss.CurrentHP < hp);
        Assert.Equal(stuns, (float)Engine.Get(boss, "controlFalseTimer") > 0);
        game.Do("wait 6");
        Assert.True(boss.DecAction);
    }

    [Fact]
    public void JoestarsAirJumpThrowsAGrenadeInHisSecondStyleOnly ()
    {
        Game game = new Game();
        Level(game, 7).GetComponent<PlayerMP>().SetCurMpMax();
        string[] airJump = { "key A down", "wait 0.2", "key A up", "key A down", "wait 0.3", "key A up" };
        game.Do(airJump);
        Assert.Null(GameObject.Find("gunnerGrenadeThing-0"));
        game.Do("wait 1", "key C down", "key C up");
        game.Do(airJump);
        Assert.NotNull(GameObject.Find("gunnerGrenadeThing-0"));
    }

    [Fact]
    public void AnAirSkillHurtsShowsItsCooldownAndIsRefusedWhileCooling ()
    {
        Game game = new Game();
        PlayerControl player = Level(game, 1, 34);
        float y = player.transform.position.y;
        Unit enemy = Enemy(player.transform.position + new Vector3(1, 0, 0));
        Image fill = Object.FindObjectsOfType<PlayerCD>().Single().transform.Find("fill").GetComponent<Image>();
        game.Do("key A down", "wait 0.15", "key C down", "key C up", "key A up", "wait 0.5");
        Assert.True(game.Printed("animator state SpellAir"));
        Assert.True(fill.fillAmount > 0.9f);
        game.Do("wait 2");
        // Its emeralds fire at the enemy beside him.
        Assert.True(enemy.CurrentHP < 100);
        game.Do("key A down", "wait 0.15");
        Assert.True(player.transform.position.y > y + 1);
        game.Do("key C down", "key C up", "key A up", "wait 0.1");
        Assert.Single(game.Log, l => l.Contains("animator state SpellAir"));
    }

    // The card behind the character, the boss out of the way, an enemy in its weapon's reach: Death13's gunner (its
    // attack clip's events) and the lightning bolt (a pooled thing, out again) hurt it again and again, the bolt
    // also after Jolyne's ground skill (her web, card 47), whose combo speaks its lines.
    [Theory]
    [InlineData(59, 0)]
    [InlineData(60, 0)]
    [InlineData(60, 6, "key C down", "key C up")]
    public void ACardIsTakenOnTouchShownAndListedAndItsWeaponFiresAtAnEnemyAgain (int id, int character, params string[] keys)
    {
        Game game = new Game();
        PlayerControl player = Level(game, character, 47);
        Object.FindObjectOfType<AI>().gameObject.SetActive(false);
        Unit enemy = Enemy(player.transform.position + new Vector3(3, 0, 0));
        GameObject card = new GameObject("Card");
        card.transform.position = player.transform.position + new Vector3(-2, 0, 0);
        card.AddComponent<BoxCollider2D>().isTrigger = true;
        card.AddComponent<CardItem>().SetCardID(id);
        game.Do("axis Horizontal -1", "key Horizontal down", "wait 0.5", "axis Horizontal 0", "key Horizontal up");
        Assert.False(card.activeSelf);
        Assert.Equal("Card " + id, GameObject.Find("CardTips").transform.Find("name").GetComponent<Text>().text);
        Assert.NotNull(player.GetComponentInChildren<Weapon>());
        game.Do("wait 1");
        int hp = enemy.CurrentHP;
        Assert.True(hp < 100);
        game.Do(keys);
        game.Do("wait 6");
        Assert.True(enemy.CurrentHP < hp);
        Assert.Equal(keys.Length > 0, ((TMP_Text)Engine.Get(Object.FindObjectOfType<DialogueBox>(), "text")).text == "Line 354");
        game.Do("call DecksUI.BtnDecks");
        Assert.Equal("Card " + id, Object.FindObjectOfType<DecksCard>().transform.Find("name").GetComponent<Text>().text);
    }

    [Fact]
    public void AvdolsSkillSpendsManaOnTheAnkhHisAirJumpFiresACandleAndHisBurningCardBurnsTheBoss ()
    {
        Game game = new Game();
        AchievementSL.SaveAchievement(0);
        TempData.SetBasicUpgrade(41);
        SceneManager.LoadScene("Title");
        game.Do("call StartScene.BtnGameStart", "wait 2", "call StageSelectUI.SetStage 0", "call StageSelectUI.BtnOK",
            "call CharacterUI.BtnChar 3", "call CharacterUI.BtnOK", "wait 4");
        PlayerControl avdol = Object.FindObjectOfType<Avdol>();
        AI boss = Object.FindObjectOfType<AIAvdol>();
        int Mp () => (int)Engine.Get(avdol.GetComponent<PlayerMP>(), "CurrentMP");
        int mp = Mp();
        game.Do("key C down", "key C up", "wait 1");
        Assert.True(Mp() > mp);
        Assert.False(game.Printed("Avdol(Clone): animator state Spell"));
        avdol.ManaRestored(100);
        game.Do("key C down", "key C up", "wait 0.1");
        Assert.True(Mp() <= 3);
        game.Do("wait 1.4");
        // The ankh hits for StandMRed.SetDmg's 5 times the attack of 10.
        Assert.Equal(750, boss.CurrentHP);
        Assert.NotNull(boss.GetComponent<BuffBurning>());
        game.Do("key A down", "key A up", "wait 0.2", "key A down", "key A up", "wait 0.3");
        Assert.Single(Object.FindObjectsOfType<FireCandle>());
    }

    // Card 42's Bedlam: its two bullets beside Avdol hit an enemy there, burning with card 41; a second cast waits
    // for its cooldown.
    [Fact]
    public void AvdolCastsBedlamInTheAir ()
    {
        Game game = new Game();
        PlayerControl avdol = Level(game, 3, 41, 42);
        Unit enemy = Enemy(avdol.transform.position + new Vector3(1.5f, 0, 0));
        string[] cast = { "key A down", "wait 0.15", "key C down", "key C up", "key A up", "wait 5.5" };
        game.Do(cast);
        Assert.Equal(80, enemy.CurrentHP);
        Assert.NotNull(enemy.GetComponent<BuffBurning>());
        game.Do(cast);
        Assert.Equal(80, enemy.CurrentHP);
    }

    // Dio's regeneration; Giorno's heal under half his HP, on his skill with a tenth of its MP: 4% of his 140.
    [Theory]
    [InlineData(4, 43, 50, 2, 3, "wait 3")]
    [InlineData(9, 55, 100, 6, 6, "wait 3", "key C down", "key C up", "wait 1")]
    public void ABoughtUpgradeHealsTheCharacter (int id, int card, int damage, int min, int max, params string[] keys)
    {
        Game game = new Game();
        PlayerControl player = Level(game, id, card);
        player.GetDamage(Vector2.zero, damage, 0, 0, false);
        int hp = player.CurrentHP;
        game.Do(keys);
        Assert.InRange(player.CurrentHP, hp + min, hp + max);
    }

    // A pool of shots flying at speed 10 and a muzzle firing them.
    static GunnerVelocity Muzzle (Vector3 position)
    {
        GameObject go = new GameObject("Muzzle");
        go.SetActive(false);
        go.transform.position = position;
        SimpleObjectPooler pool = go.AddComponent<SimpleObjectPooler>();
        pool.GameObjectToPool = Engine.Prefab(() =>
        {
            GameObject shot = new GameObject("Shot");
            shot.AddComponent<Rigidbody2D>().gravityScale = 0;
            shot.AddComponent<BulletVelocity>().Speed = 10;
            return shot;
        });
        GunnerVelocity gunner = go.AddComponent<GunnerVelocity>();
        gunner.objectPooler = pool;
        go.SetActive(true);
        return gunner;
    }

    static int[] Angles () => Object.FindObjectsOfType<BulletVelocity>().Where(b => b.GetComponent<Rigidbody2D>().velocity != Vector2.zero)
        .Select(b => Mathf.RoundToInt(Mathf.Atan2(b.GetComponent<Rigidbody2D>().velocity.y, b.GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg)).OrderBy(a => a).ToArray();

    [Fact]
    public void UnitDamageResolution ()
    {
        Game game = new Game();
        PlayerControl player = Level(game, 0);
        // An enemy hit box on the player hurts nothing while a spell makes the player invulnerable.
        GameObject box = new GameObject("EnemyHit");
        box.transform.position = player.transform.position;
        Damager hit = box.AddComponent<Damager>();
        hit.size = new Vector2(2, 2);
        hit.Layers = LayerMask.GetMask("Player1");
        hit.damage = 30;
        player.PlayerSpell(true);
        game.Do("wait 0.1");
        Assert.Equal(150, player.CurrentHP);
        player.PlayerSpell(false);
        hit.ClearIgnoreList();
        game.Do("wait 0.1");
        Assert.Equal(120, player.CurrentHP);
        Object.Destroy(box);

        // A hit box hurts each target once, one that comes in after a target already hit too.
        Unit first = Enemy(player.transform.position + new Vector3(8, 0, 0));
        Unit second = Enemy(player.transform.position + new Vector3(12, 0, 0));
        Damager sword = new GameObject("PlayerHit").AddComponent<Damager>();
        sword.transform.position = first.transform.position;
        sword.size = new Vector2(2, 2);
        sword.Layers = LayerMask.GetMask("Player2");
        sword.damage = 30;
        game.Do("wait 0.1");
        second.transform.position = first.transform.position;
        game.Do("wait 0.1");
        Assert.Equal(70, first.CurrentHP);
        Assert.Equal(70, second.CurrentHP);
        Object.Destroy(sword.gameObject);

        // Bulwark blocks to a fifth what comes from the front only; DamageBlock blocks at its chance, at least 1.
        Unit enemy = Enemy(player.transform.position + new Vector3(5, 0, 0));
        Engine.Set(enemy, "Bulwark", true);
        enemy.GetDamage(enemy.transform.position + Vector3.right, 50, 0, 0, false);
        Assert.Equal(90, enemy.CurrentHP);
        enemy.GetDamage(enemy.transform.position + Vector3.left, 50, 0, 0, false);
        Assert.Equal(40, enemy.CurrentHP);
        Engine.Set(enemy, "DamageBlock", true);
        Engine.Set(enemy, "DamageBlockProcChance", 1f);
        enemy.GetDamage(enemy.transform.position + Vector3.left, 3, 0, 0, false);
        Assert.Equal(39, enemy.CurrentHP);

        // Its death drops its kill rewards.
        GunnerVelocity drop = Muzzle(enemy.transform.position);
        Engine.Set(enemy.gameObject.AddComponent<KillRewardsItems>(), "gunnerDrop", new[] { drop });
        game.Do("wait 0.1");
        enemy.GetDamage(Vector2.zero, 200, 0, 0, false);
        Assert.Equal(0, enemy.CurrentHP);
        Assert.Single(Angles());
    }
}
