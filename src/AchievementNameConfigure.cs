/*
 * A serializable row type whose only field is a contentID string.
 */
using System;

[Serializable]
public class AchievementNameConfigure
{
    public string contentID;
}
