/*
 * Drives each menu scene through Game's command runner, then checks TempData, saved results or
 * named UI objects. Load and Restart both load a scene and run one frame before any lookup.
 * Restart starts a second run on the first run's prefs file, so tests can check what survives a
 * restart. Each test builds its own Game first, because the engine world is static and shared.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The menu screens through the host's scenes: stage select, records, options, character select and
// upgrades, arcade, versus, the rogue lobby and its shop.
public class MenusTests
{
    /// <summary>
    /// A frame is run right after the load, as Game's constructor does, before a test looks up the
    /// scene's objects.
    /// </summary>
    static void Load (string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// GameObject.Find gives null for a missing name, so a missing object fails the test with a
    /// NullReferenceException rather than an assertion.
    /// </summary>
    static T Find<T> (string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    // A second run of the game on the same saved state.
    static void Restart (Game game, string scene)
    {
        // Game's constructor points prefs at a fresh temp file, so the path is kept across Reset
        // and Setup and put back before the load; the second run then reads what the first one
        // saved.
        string prefs = PlayerPrefs.FilePath;
        Engine.Reset();
        Host.Setup();
        PlayerPrefs.FilePath = prefs;
        Load(scene);
    }

    [Fact]
    public void StageSelectOkStartsAnOrdinaryStageInCharacterSelect ()
    {
        Game game = new Game("StageSelect");
        game.Do("call StageSelectUI.SetStage 3", "call StageSelectUI.BtnOK");
        Assert.Equal(3, TempData.GetStageID());
        Assert.Equal(0, TempData.GetLevelType());
        Assert.True(game.Printed("Character: animator state toOn"));
    }

    [Theory]
    [InlineData(19, "Versus")]
    [InlineData(20, "Rogue")]
    public void StageSelectOkOpensVersusAndRogueScenes (int stage, string scene)
    {
        Game game = new Game("StageSelect");
        game.Do("call StageSelectUI.SetStage " + stage, "call StageSelectUI.BtnOK");
        Assert.True(game.Printed("Scene " + scene + " loaded"));
        // No panel animates in here: these stages hand off to their own scenes instead of
        // character select.
        Assert.False(game.Printed("toOn"));
    }

    [Fact]
    public void RecordsPanelShowsTheBestClearTime ()
    {
        Game game = new Game();
        // Of 130, 125 and 140 the panel shows 125 as "2:05" (2×60+5), so the least time is the one
        // kept; stage 3 has no save and shows the unclear text.
        StageResultSL.SaveStageClearTime(2, 130);
        StageResultSL.SaveStageClearTime(2, 125);
        StageResultSL.SaveStageClearTime(2, 140);
        Load("StageSelect");
        game.Do("call StageSelectUI.BtnInfo");
        Assert.Equal("2:05", Find<Text>("clearTime2").text);
        Assert.Equal("未通关", Find<Text>("clearTime3").text);
        Assert.Equal("关卡进度    1/19", Find<Text>("main0").text);
        Assert.Equal(1, TempData.GetStageCompleteness());
    }

    [Fact]
    public void OptionsAreSavedAndReadBackInTheNextRun ()
    {
        Game game = new Game("StageSelect");
        game.Do("call StageSelectUI.BtnOptions");
        // The options screen starts with bgm at 5.
        game.Do("show Slider value");
        Assert.True(game.Printed("bgmSlider at (0, 0) value=5"));
        game.Do("call bgmSlider Slider.set_value 8", "call levelTimerOn Toggle.set_isOn false", "call bossHP Slider.set_value 150",
            "call OptionsUI.ThirdSlider 0", "call OptionsUI.BtnDone");
        Restart(game, "StageSelect");
        game.Do("call StageSelectUI.BtnOptions");
        Assert.Equal(8, Find<Slider>("bgmSlider").value);
        Assert.False(Find<Toggle>("levelTimerOn").isOn);
        Assert.Equal(150, Find<Slider>("bossHP").value);
    }

    [Fact]
    public void CharacterSelectSavesTheChoiceAndLoadsLevelAfterOneSecond ()
    {
        Game game = new Game("StageSelect");
        game.Do("call StageSelectUI.SetStage 3", "call StageSelectUI.BtnOK", "call CharacterUI.BtnChar 1");
        // With timeScale at 0 the scene still loads between 0.9 s and 1.1 s, so the one-second
        // delay does not run on scaled time.
        Time.timeScale = 0;
        game.Do("call CharacterUI.BtnOK", "wait 0.9");
        Assert.True(game.Printed("Loading: animator trigger exit"));
        Assert.False(game.Printed("Scene Level"));
        game.Do("wait 0.2");
        Assert.True(game.Printed("Scene Level"));
        Restart(game, "StageSelect");
        // Character 1, chosen before the restart, still shows in imgT0.
        Assert.Equal("t0-1", Find<Image>("imgT0").sprite.name);
    }

    [Fact]
    public void UpgradeCardIsBoughtWithSkillPointsAndACharmChosen ()
    {
        Game game = new Game();
        // Four stages cleared give enough points for card 0 but not card 1.
        for (int i = 0; i < 4; i++)
        {
            StageResultSL.SaveStageClearTime(i, 60);
        }
        Load("StageSelect");
        game.Do("call CharacterUI.BtnUpgrade");
        Assert.True(Find<Button>("purchase0").interactable);
        Assert.False(Find<Button>("purchase1").interactable);
        // The bought card sets basic upgrade 27 to 1 and removes its purchase button; CardCell-2
        // puts card 65 in charm slot 0.
        game.Do("call UpgradeUI.BtnPurchase 0", "call UpgradeUI.BtnCharms 0", "call CardCell-2 CardCell.BtnCard");
        Assert.Equal(1, TempData.GetBasicUpgrade(27));
        Assert.Null(GameObject.Find("purchase0"));
        Assert.Equal(65, TempData.GetSupportUpgrade(0));
        Assert.Equal("Card 65", Find<Text>("cardName5").text);
    }

    [Fact]
    public void ArcadeLadderAdvancesOnVictoryAndEndsOnDefeat ()
    {
        Game game = new Game("Arcade");
        game.Do("call ArcadeUI.BtnSelectChar 0");
        Assert.Equal("Stage 33", Find<Text>("bossName").text);
        game.Do("call ArcadeUI.BtnOK");
        Assert.Equal(33, TempData.GetStageID());
        Assert.True(game.Printed("Scene Level"));
        // A 3rd value of 1 on return counts as a won stage: the ladder moves to step 2 of 6 with
        // stage 41. A value of 2 counts as a loss: the defeat panel shows and arcing is cleared to
        // 0.
        TempData.Set3rdVL(1);
        Load("Arcade");
        Assert.Equal("Stage 41", Find<Text>("stageCardName1").text);
        game.Do("call ArcadeUI.BtnStageSelect 1");
        Assert.Equal("关卡2/6", Find<Text>("step").text);
        Assert.Equal("Stage 41", Find<Text>("bossName").text);
        TempData.Set3rdVL(2);
        Load("Arcade");
        Assert.NotNull(GameObject.Find("panelDefeat"));
        Assert.Equal(0, PlayerPrefs.GetInt("arcing"));
    }

    [Fact]
    public void VersusPickShowsTheBossAndStartsItsLevel ()
    {
        Game game = new Game();
        // The saved 75 s shows as "1:15" once the time info is entered.
        StageResultSL.SaveStageClearTime(31, 75);
        Load("Versus");
        Assert.Equal(25, Object.FindObjectsOfType<VersusCell>().Length);
        game.Do("call VersusUI.TimeInfoEnter", "call VersusCell.BtnCard", "call VersusUI.BtnOK");
        Assert.Equal("1:15", Find<Text>("time").text);
        Assert.Equal("Stage 31", Find<Text>("bossName").text);
        Assert.Equal(31, TempData.GetStageID());
        // A versus pick sets level type 3, then goes on to character select like an ordinary
        // stage.
        Assert.Equal(3, TempData.GetLevelType());
        Assert.True(game.Printed("Character: animator state toOn"));
    }

    [Fact]
    public void RogueLobbyKeepsTheStageAndStartsARogueLevel ()
    {
        Game game = new Game("Rogue");
        game.Do("call RogueUI.BtnStage 1", "call RogueUI.BtnOK");
        Assert.Equal(20, TempData.GetStageID());
        Assert.Equal(2, TempData.GetLevelType());
        Assert.True(game.Printed("Character: animator state toOn"));
        Restart(game, "Rogue");
        // The lobby card light sits at (300, 0) after the restart, so the chosen stage was saved.
        Assert.Equal(new Vector2(300, 0), Find<RectTransform>("cardLight").anchoredPosition);
    }

    [Fact]
    public void PowerUpShopSpendsGoldAndResetRefundsIt ()
    {
        Game game = new Game();
        // 150 + 100 gives 250 gold. One purchase brings it to 150, so power-up 0 costs 100 at
        // level 0, and reset gives all of it back.
        TempData.OnGetGold(150);
        TempData.OnGetGold(100);
        Load("Rogue");
        game.Do("call RogueUI.BtnPowerUps");
        Assert.Equal("250", Find<Text>("gold").text);
        game.Do("call PowerUpsCell.BtnPurchase");
        Assert.Equal(1, TempData.GetRogueUpgradeLv(0));
        Assert.Equal("150", Find<Text>("gold").text);
        game.Do("call PowerUpsUI.BtnReset");
        Assert.Equal(0, TempData.GetRogueUpgradeLv(0));
        Assert.Equal("250", Find<Text>("gold").text);
    }

    [Fact]
    public void ClearingStageOneUnlocksItsCharacterWithAPopup ()
    {
        Game game = new Game("StageSelect");
        Assert.NotNull(GameObject.Find("lock1"));
        PersistentSingleton<AchievementManager>.Instance.StageCleard(1);
        // The popup's on and off triggers both fire within 5.1 s, on before off.
        game.Do("wait 5.1");
        Assert.Equal("解锁角色：花京院典明", Find<Text>("achievementText").text);
        int on = game.Line("AchievementManager: animator trigger on");
        Assert.True(on >= 0 && game.Line("AchievementManager: animator trigger off") > on);
        Load("StageSelect");
        // Clearing stage 1 lifts only its own lock; lock0 stays.
        Assert.Null(GameObject.Find("lock1"));
        Assert.NotNull(GameObject.Find("lock0"));
    }
}
