using System;

/// <summary>
/// Row of the AI table: how many AI tanks of each AI_n profile a battle spawns; ID is what AIInitConfigure.aiConfig names.
/// </summary>
[Serializable]
public class AIConfigure
{
	public string ID;
	public string AI_1;
	public string AI_2;
	public string AI_3;
	public string AI_4;
	public string AI_5;
	public string AI_6;
	public string AI_7;
	public string AI_8;
	public string AI_9;
	public string AI_10;
	public string AI_11;
	public string AI_12;
	public string AI_13;
	public string AI_14;
	public string AI_15;
	public string AI_16;
	public string AI_17;
	public string AI_18;
	public string AI_19;
	public string AI_20;
	public string AI_21;
	public string AI_22;
	public string AI_23;
	public string AI_24;
	public string AI_25;
	public string AI_26;
	public string AI_27;
	public string AI_28;
	public string AI_29;
	public string AI_30;
	public string AI_31;
	public string AI_32;
	public string AI_33;
	public string AI_34;
	public string AI_35;
}
