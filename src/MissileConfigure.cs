using System;

/// <summary>
/// Row of the missile table, keyed by ID.
/// </summary>
[Serializable]
public class MissileConfigure
{
	public string ID;
	public string A;
	public string B;
	public string lR;
	public string sR;
}
