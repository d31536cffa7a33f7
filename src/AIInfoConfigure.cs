using System;

/// <summary>
/// Row of the AI profile table, keyed by ID (AI_1 to AI_35); tankPrefab may list tank numbers separated by "、".
/// </summary>
[Serializable]
public class AIInfoConfigure
{
	public string ID;
	public string tankPrefab;
	public string findExp;
	public string useSkill;
	public string addExp;
}
