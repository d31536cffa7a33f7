using System;

/// <summary>
/// Area radius of an AI profile, keyed by ID.
/// </summary>
[Serializable]
public class AIAreaConfigure
{
	public string ID;
	public string Radius;
}
