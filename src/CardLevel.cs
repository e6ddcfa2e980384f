/// <summary>
/// What TempData.GetBasicUpgrade returns for a card the player has.
/// </summary>
public enum CardLevel
{
    Have = 1
}
