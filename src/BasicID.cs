/// <summary>
/// Character ids as TempData.GetCharacterID returns them.
/// </summary>
public enum BasicID
{
    ThunderBreathing = 10
}
