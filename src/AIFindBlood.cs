using System;

/// <summary>
/// Health under which an AI profile looks for blood, keyed by ID.
/// </summary>
[Serializable]
public class AIFindBlood
{
	public string ID;
	public string health;
}
