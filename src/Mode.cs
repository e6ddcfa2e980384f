/// <summary>
/// How a gunner takes its shoot angle: Angle fires at shootAngle (mirrored when facing left),
/// Target aims at the target. The Rotate90 modes aim at the player too but keep the shot within
/// 90 degrees of the facing: ProtoPlayer at where the player stood at the previous Fire,
/// NowPlayer at where the player stands now.
/// </summary>
public enum Mode
{
    Angle = 0,
    Target = 1,
    Rotate90ProtoPlayer = 2,
    Rotate90NowPlayer = 3
}
