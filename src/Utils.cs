/// <summary>
/// Shared helpers imported with "using static Utils" (AIKars, AIKarsULF); nothing in it is used yet.
/// </summary>
public static class Utils
{
}

namespace Constants
{
    // Imported by PlayerIdle, PlayerSpell, PlayerSpellAir, AutoDestroy and PlaySE; nothing in it is used.
}
