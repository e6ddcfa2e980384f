/*
 * Game start plays the ok sound and triggers exit at once, but loads stage select only after a
 * full second.
 */
using Xunit;

public class TitleTests
{
    [Fact]
    public void GameStartPlaysOkSoundTriggersExitAndLoadsStageSelectAfterOneSecond ()
    {
        Game game = new Game("Title");
        game.Do("call StartScene.BtnGameStart");
        Assert.True(game.Printed("MM6ok"));
        Assert.True(game.Printed("Exit"));
        game.Do("wait 0.9");
        Assert.False(game.Printed("Scene StageSelect"));
        game.Do("wait 0.2");
        Assert.True(game.Printed("Scene StageSelect"));
    }
}
