/*
 * A serializable tip row with num, sprite, content and style strings.
 */
using System;

[Serializable]
public class TipsByOrder
{
    public string num;
    public string sprite;
    public string content;
    public string style;
}
