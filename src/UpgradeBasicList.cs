/// <summary>
/// Ids of the basic upgrade cards, as TempData.GetBasicUpgrade takes them: Jotaro 27-30, Joestar 51-54.
/// </summary>
public static class UpgradeBasicList
{
    public const int card27_1 = 27;
    public const int card28_1 = 28;
    public const int card29_1 = 29;
    public const int card30_1 = 30;
    public const int card51_1 = 51;
    public const int card52_1 = 52;
    public const int card53_1 = 53;
    public const int card54_1 = 54;
}
