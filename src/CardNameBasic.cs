/// <summary>
/// Basic upgrade cards by name, valued as their ids: Tanjirou 15-18, the axe style 19-22,
/// Polnareff 35-38.
/// </summary>
public enum CardNameBasic
{
    THU_Domain = 15,
    THU_Slam = 16,
    THU_MissionOfTheBlade = 17,
    THU_Sword = 18,
    THU_Skinny = 19,
    THU_MoreBreath = 20,
    THU_5Min = 21,
    THU_Slicing = 22,
    POL_DamageBlock = 35,
    POL_DurationPlus = 36,
    POL_Jump = 37,
    POL_ArcaneBlast = 38
}
