/*
 * A serializable row with a Pay string and four day-numbered ID strings.
 */
using System;

[Serializable]
public class GiftPackageAnotherDayConfigure
{
    public string Pay;
    public string ID_Day2;
    public string ID_Day3;
    public string ID_Day4;
    public string ID_Day5;
}
