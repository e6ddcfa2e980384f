using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A level through the host's "Level" scene: the stage's boss with its intro and bar, the end of the level
// (the boss or the player down, in a story and an arcade level), then the rules under them.
public class LevelTests
{
    // The level of stage 0 with Jotaro, as the menus leave TempData, past the boss's 3 s intro.
    static void Level (Game game)
    {
        TempData.InitLevel(0, 0);
        TempData.SetCharacterID(0);
        SceneManager.LoadScene("Level");
        game.Do("wait 4");
    }

    [Fact]
    public void BossDownRecordsTheClearTimeUnlocksTheStageCharacterAndGoesBackToStageSelect ()
    {
        Game game = new Game("StageSelect");
        game.Do("call StageSelectUI.SetStage 0", "call StageSelectUI.BtnOK", "call CharacterUI.BtnChar 0", "call CharacterUI.BtnOK", "wait 1");
        game.Do("wait 10.5");
        Assert.True(game.Line("Avdol: animator state Intro") < game.Line("SliderBoss: animator state toOn"));
        Assert.Equal("Stage 0", GameObject.Find("name").GetComponent<TMP_Text>().text);
        Assert.Equal("Line 16", GameObject.Find("text").GetComponent<TMP_Text>().text);
        game.Do("call AI.Death");
        Assert.True(game.Printed("Jotaro(Clone): animator state Victory"));
        Assert.Equal(10, StageResultSL.GetStageClearTime(0));
        Assert.Equal(1, AchievementSL.GetAchievement(0));
        game.Do("wait 4.9");
        Assert.Single(game.Log.FindAll(l => l.StartsWith("Scene StageSelect loaded")));
        game.Do("wait 0.2");
        Assert.Equal(2, game.Log.FindAll(l => l.StartsWith("Scene StageSelect loaded")).Count);
    }

    [Fact]
    public void PlayerDownSavesNoTimeWhileTheBossCelebratesAndGoesBackToStageSelect ()
    {
        Game game = new Game();
        Level(game);
        game.Do("call PlayerControl.Death", "wait 5.1");
        Assert.True(game.Printed("Avdol: animator state Victory"));
        Assert.Equal(StageResultSL.GetUnclear(), StageResultSL.GetStageClearTime(0));
        Assert.True(game.Printed("Scene StageSelect loaded"));
    }

    [Fact]
    public void ArcadeWinTakesTheLadderToItsNextStep ()
    {
        Game game = new Game("Arcade");
        game.Do("call ArcadeUI.BtnSelectChar 0", "call ArcadeUI.BtnOK", "wait 4", "call AI.Death", "wait 5.1");
        Assert.True(game.Printed("Scene Arcade loaded"));
        Assert.Equal(2, PlayerPrefs.GetInt("arcStep"));
        Assert.Equal(0, TempData.Get3rdVL());
        // The last step's stage 40 (a placeholder boss) won ends the run in victory.
        PlayerPrefs.SetInt("arcStep", 7);
        SceneManager.LoadScene("Arcade");
        game.Do("wait 0.1", "call ArcadeUI.BtnStageSelect 1", "call ArcadeUI.BtnOK", "wait 4", "call AI.Death", "wait 5.1");
        Assert.Equal(40, TempData.GetStageID());
        Assert.NotNull(GameObject.Find("panelVictory"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TimerDialogueAndFloatingNumbersShowOnlyWithTheirOptions (bool on)
    {
        Game game = new Game();
        // The first read writes the defaults, as the options screen does before it saves.
        OptionsSL.GetOptions("FloatImg");
        OptionsSL.SaveCurrentOptions(5, 5, on, true, on, on, 0, 0);
        Level(game);
        GameObject.Find("Avdol").GetComponent<Unit>().GetDamage(Vector2.zero, 10, 0, 0, false);
        Assert.Equal(on, GameObject.Find("timer") != null);
        Assert.Equal(on, game.Printed("DialogueBox: animator state toOn"));
        Assert.Equal(on, GameObject.Find("FloatNumber(Clone)") != null);
    }
}
