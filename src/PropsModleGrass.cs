/*
 * A serializable row for grass: duration, a MaxCount cap, and refresh timing strings.
 */
using System;

[Serializable]
public class PropsModleGrass
{
    public string num;
    public string HoldOnTime;
    public string MaxCount;
    public string refreshTime;
    public string refreshCount;
}
