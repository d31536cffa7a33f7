/*
 * A serializable row whose only field is a time string.
 */
using System;

[Serializable]
public class TipsTime
{
    public string time;
}
