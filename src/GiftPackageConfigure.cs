/*
 * A serializable row holding a package ID plus its coin, gem, tank and price strings.
 */
using System;

[Serializable]
public class GiftPackageConfigure
{
    public string ID;
    public string Coin;
    public string Gem;
    public string Tank;
    public string PriceType;
    public string Value;
}
