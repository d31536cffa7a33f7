/*
 * A serializable row for brambles: duration, X and Z values, a cap, and refresh strings.
 */
using System;

[Serializable]
public class PropsModleBrambles
{
    public string num;
    public string HoldOnTime;
    public string X;
    public string Z;
    public string MaxCount;
    public string refreshTime;
    public string refreshCount;
}
