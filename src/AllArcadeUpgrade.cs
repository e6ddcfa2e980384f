using System;

/// <summary>
/// Every upgrade card; a card's ID equals its index.
/// </summary>
[Serializable]
public class AllArcadeUpgrade
{
    public ArcadeUpgrade[] arcadeUpgrades;
}

[Serializable]
public class ArcadeUpgrade
{
    public int ID;
    public string Name;
    public string Description;
}
