using System;

/// <summary>
/// Row of the sign-in award table; no field is read.
/// </summary>
[Serializable]
public class SignAwardConfigure
{
}
