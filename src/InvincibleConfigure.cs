using System;

/// <summary>
/// Invincible time in seconds after a spawn.
/// </summary>
[Serializable]
public class InvincibleConfigure
{
	public string time;
}
