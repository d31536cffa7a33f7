using System;

/// <summary>
/// Volume factor of the level-up formula.
/// </summary>
[Serializable]
public class VolumeConfigure
{
	public string a;
}
