using System;

/// <summary>
/// The rogue power-ups. Per level lv: Description[lv] is the effect, Cost[lv] the price of the next
/// level, AllCost[lv] the total paid to reach lv.
/// </summary>
[Serializable]
public class AllRogueUpgrade
{
    public int upgradeNum;
    public RogueUpgrade[] rogueUpgrades;
}

[Serializable]
public class RogueUpgrade
{
    public string Name;
    public string[] Description;
    public int[] Cost;
    public int[] AllCost;
}
