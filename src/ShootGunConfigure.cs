using System;

/// <summary>
/// Row of the shotgun table, keyed by ID.
/// </summary>
[Serializable]
public class ShootGunConfigure
{
	public string ID;
	public string A;
	public string R;
	public string count;
}
