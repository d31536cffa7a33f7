using System;

/// <summary>
/// Charged-fire skill values per skill level.
/// </summary>
[Serializable]
public class XuliFireConfigure
{
	public string level;
	public string cd;
	public string time;
	public string slowSpeed;
}
