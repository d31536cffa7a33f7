using System;

/// <summary>
/// Hurt value of an AI profile, keyed by ID.
/// </summary>
[Serializable]
public class AIHurtConfigure
{
	public string ID;
	public string value;
}
