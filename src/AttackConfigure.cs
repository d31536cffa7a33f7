using System;

/// <summary>
/// Row of the attack table; no field is read.
/// </summary>
[Serializable]
public class AttackConfigure
{
}
