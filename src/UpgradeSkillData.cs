using System;

/// <summary>
/// Skills an AI may gain at a level: skills lists SkillType names separated by '|'.
/// </summary>
[Serializable]
public class UpgradeSkillData
{
	public string level;
	public string skills;
}
