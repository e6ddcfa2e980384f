/*
 * Drives the Arkanoid scene by mouse. A turn lays a line of five bricks, and a click fires five
 * balls toward the click. A hit brick dies, and when the balls are back every line steps down and
 * a new one is laid. Bricks on the bottom line lose the game, and after that a click no longer
 * fires.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArkanoidTests
{
    static int BricksAt (float y) => Object.FindObjectsOfType<Brick>().Count(b => b.transform.position.y == y);

    static string BallText () => ((Text)Engine.Get(Object.FindObjectOfType<BallGunner>(), "ballText")).text;

    [Fact]
    public void ATurnLaysBricksFiresFiveBallsAlongTheAimHitsABrickAndStartsTheNextTurn ()
    {
        Game game = new Game("Arkanoid");
        game.Do("wait 0.5");
        Assert.Equal(5, BricksAt(6));
        Brick target = Object.FindObjectOfType<Brick>();
        Vector2 aim = target.transform.position;

        game.Do($"mouse {aim.x} {aim.y} down", $"mouse {aim.x} {aim.y} up", "wait 0.3");
        ArkanoidBall[] balls = Object.FindObjectsOfType<ArkanoidBall>();
        Assert.Equal(5, balls.Length);
        // The launch point is taken as (0, -6) and the speed as 20. An aim at (0, 6) gives (0,
        // 12), which normalizes to (0, 1) and scales to (0, 20).
        Vector2 along = (aim - new Vector2(0, -6)).normalized * 20;
        Assert.All(balls, b => Assert.True((b.GetComponent<Rigidbody2D>().velocity - along).magnitude < 0.01f));
        Assert.Equal("", BallText());

        game.Do("wait 3");
        Assert.True(game.Printed(target.name + ": animator state hit"));
        Assert.True(game.Printed(target.name + ": animator state death"));
        Assert.Empty(Object.FindObjectsOfType<ArkanoidBall>());
        // The first line now sits one lower, at 5, with the hit brick gone, and a new line of five
        // fills 6.
        Assert.Equal(5, BricksAt(6));
        Assert.Equal(4, BricksAt(5));
        Assert.Equal("*5", BallText());
        Assert.True((bool)Engine.Get(Object.FindObjectOfType<BallGunner>(), "control"));
    }

    [Fact]
    public void ABrickOnTheBottomLineLosesAndControlNeverComesBack ()
    {
        Game game = new Game("Arkanoid");
        // Fired straight down, the balls are back at once; each turn steps the bricks down one line.
        for (int turn = 0; turn < 12; turn++)
        {
            game.Do("wait 1", "mouse 0 -7 down", "mouse 0 -7 up");
        }
        game.Do("wait 1");
        Assert.Contains("lose", game.Log);
        Assert.NotNull(GameObject.Find("WarningLine"));
        Assert.Equal(5, BricksAt(-6));
        game.Do("mouse 0 -7 down", "mouse 0 -7 up", "wait 1");
        Assert.Equal("*5", BallText());
    }
}
