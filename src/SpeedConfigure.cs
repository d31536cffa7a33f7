using System;

/// <summary>
/// Speed factors of the level-up formula.
/// </summary>
[Serializable]
public class SpeedConfigure
{
	public string a;
	public string b;
}
