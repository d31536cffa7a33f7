using System;

/// <summary>
/// A name and flag given to an AI tank.
/// </summary>
[Serializable]
public class NameConfigure
{
	public string RangeName;
	public string Country;
}
