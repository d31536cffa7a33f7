using System;

/// <summary>
/// Row of the sign-in award table, one a login day: the award type (an AwardTypeEnum name) and its
/// amount (the tank id for TankSkin).
/// </summary>
[Serializable]
public class SignAwardConfigure
{
    public string AwardType;
    public string AwardNum;
}
