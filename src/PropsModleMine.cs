/*
 * A serializable mine row: duration, counts, refresh timing, r and hurt, all as strings.
 */
using System;

[Serializable]
public class PropsModleMine
{
    public string num;
    public string HoldOnTime;
    public string Count;
    public string MaxCount;
    public string refreshTime;
    public string refreshCount;
    public string r;
    public string hurt;
}
