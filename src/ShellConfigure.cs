using System;

/// <summary>
/// Row of the cannon shell table, keyed by ID.
/// </summary>
[Serializable]
public class ShellConfigure
{
	public string ID;
	public string A;
	public string R;
}
