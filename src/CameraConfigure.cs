using System;

/// <summary>
/// Camera distance range.
/// </summary>
[Serializable]
public class CameraConfigure
{
	public string minValue;
	public string maxValue;
}
