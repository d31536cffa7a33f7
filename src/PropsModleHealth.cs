using System;

/// <summary>
/// Health prop of the prop mode, keyed by num.
/// </summary>
[Serializable]
public class PropsModleHealth
{
	public string num;
	public string AddHealth;
	public string MaxCount;
	public string refreshTime;
	public string refreshCount;
}
