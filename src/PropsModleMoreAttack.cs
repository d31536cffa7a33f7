/*
 * A serializable row giving duration, AttackSpeed, a MaxCount cap, and refresh timing strings.
 */
using System;

[Serializable]
public class PropsModleMoreAttack
{
    public string num;
    public string HoldOnTime;
    public string AttackSpeed;
    public string MaxCount;
    public string refreshTime;
    public string refreshCount;
}
