/*
 * A serializable row of three strings: time, holdOnTime and hurt.
 */
using System;

[Serializable]
public class SpikeConfigure
{
    public string time;
    public string holdOnTime;
    public string hurt;
}
