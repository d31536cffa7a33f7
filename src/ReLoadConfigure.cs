using System;

/// <summary>
/// Reload time, keyed by ID.
/// </summary>
[Serializable]
public class ReLoadConfigure
{
	public string ID;
	public string time;
}
