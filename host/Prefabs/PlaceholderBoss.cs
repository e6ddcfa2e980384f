// The boss of the arcade stages no class of the game is the boss of (36, 37, 40, in StageBossPrefabs): the
// game's plain AI, which stands and takes damage; its death wins the level, as every stage boss's does.
public class PlaceholderBoss : AI
{
    public override void Deathrattle ()
    {
        LevelManager.onVictory?.Invoke();
    }
}
