/*
 * A serializable tip row with sprite, content and style, but no num field.
 */
using System;

[Serializable]
public class TipsByRandom
{
    public string sprite;
    public string content;
    public string style;
}
