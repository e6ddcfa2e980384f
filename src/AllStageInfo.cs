using System;

/// <summary>
/// Every stage by id. stageNum counts the stages the records panel lists (the story stages and the
/// versus and rogue entries 19 and 20).
/// </summary>
[Serializable]
public class AllStageInfo
{
    public int stageNum;
    public StageInfo[] stageInfos;
}

[Serializable]
public class StageInfo
{
    public string Name;
    public int Part;
    // 1 is the on-screen control layout with button 6 in place of buttons 1 to 4.
    public int ControlType;
    // 0 shows the boss's radar, 1 the other radar, 2 no info.
    public int LoadingType;
    public bool RoguePowerUps;
    public int DestructivePower;
    public int Speed;
    public int Range;
    public int Persistence;
    public int Precision;
    public int DevelopmentalPotential;
}
