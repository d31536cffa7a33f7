/*
 * A serializable row whose only field is the ID_Day1 string.
 */
using System;

[Serializable]
public class GiftPackageFirstDayConfigure
{
    public string ID_Day1;
}
