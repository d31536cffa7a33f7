using System;

/// <summary>
/// Escape distance of an AI profile, keyed by ID.
/// </summary>
[Serializable]
public class AIEscapeConfigure
{
	public string ID;
	public string distance;
}
