using System;

/// <summary>
/// Row of the renderer time table; no field is read.
/// </summary>
[Serializable]
public class RendererTimeConfigure
{
}
