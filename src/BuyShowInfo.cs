/*
 * Bundles a UI Text with a product id string; the constructor stores both as given, unchecked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
/// <summary>
/// 购买后显示的信息 商品价格等。
/// </summary>
public class BuyShowInfo
{

    public Text priceTxt;
    public string goodId;


    public BuyShowInfo(Text _priceTxt, string _goodId)
    {
        priceTxt = _priceTxt;
        goodId = _goodId;
    }
}
