using System;

/// <summary>
/// Lock cooldown, keyed by ID.
/// </summary>
[Serializable]
public class LockCDConfigure
{
	public string ID;
	public string lockCD;
}
