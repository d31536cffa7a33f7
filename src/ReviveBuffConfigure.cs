using System;

/// <summary>
/// Buff given on revive, keyed by num.
/// </summary>
[Serializable]
public class ReviveBuffConfigure
{
	public string num;
	public string holdOnTime;
	public string attackBuff;
	public string critBuff;
}
