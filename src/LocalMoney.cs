/*
 * Keeps a scene-wide LocalMoney instance that stores, per product id, a display price string and a
 * LocalMoneyInfo with amount and currency. SetLocalMoneyDic fills both dictionaries, Refresh
 * copies the stored prices onto BuyShowInfo price texts one second later, and GetLocalInfo returns
 * the stored info or null.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LocalMoney : MonoBehaviour
{
    public static LocalMoney instance;

    Dictionary<string, LocalMoneyInfo> localMoneyInfoDic;

    Dictionary<string, string> goodOfPriceDic;

    bool _isLocalMoney = true;

    public bool isLocalMoney {

        get
        {
            return _isLocalMoney;
        }
    }

    void Awake()
    {
        // A later copy destroys its whole GameObject, so the first instance stays in instance.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        MyLog.DebugLog("awake",MyLog.LogColor.yellow);
    }

    public void SetIsLocalMoney(bool bl)
    {
        _isLocalMoney = bl;

    }

    public void SetLocalMoneyDic(string good,string price,string amount,string currency)
    {
        // Both dictionaries are created together on the first call, so before any call Refresh
        // writes nothing and GetLocalInfo returns null.
        if (goodOfPriceDic == null)
        {
            goodOfPriceDic = new Dictionary<string, string>();
            localMoneyInfoDic = new Dictionary<string, LocalMoneyInfo>();

        }
        // A repeated product id overwrites both its price and its info.
        if (goodOfPriceDic.ContainsKey(good))
        {
            goodOfPriceDic[good] = price;
            localMoneyInfoDic[good] = new LocalMoneyInfo(amount,currency);

        }
        else {
            goodOfPriceDic.Add(good, price);
            localMoneyInfoDic.Add(good, new LocalMoneyInfo(amount,currency));

        }
    }


    public void Refresh(List<BuyShowInfo> buyShowInfo)
    {
        StartCoroutine(_refresh(buyShowInfo));

    }


    IEnumerator _refresh(List<BuyShowInfo> buyShowInfo)
    {
        yield return new WaitForSeconds(1);


        if (goodOfPriceDic != null)
        {
            foreach (var item in buyShowInfo)
            {
                // Items with no stored price or no price text keep their current text.
                if (goodOfPriceDic.ContainsKey(item.goodId) )
                {

                    if (item.priceTxt != null)
                    {
                        item.priceTxt.text = goodOfPriceDic[item.goodId];
                    
                    }
                    
                }
            }
        }

    }

    public LocalMoneyInfo GetLocalInfo(string good)
    {
        if(localMoneyInfoDic == null)
        {
            return null;

      }
       if(localMoneyInfoDic.ContainsKey(good))
        {
            return localMoneyInfoDic[good];
        }
        return null;               

    }
}


public class LocalMoneyInfo
{
    public string currency;
    public string amount;

    /// <summary>
    /// Arguments come in amount, currency order, the reverse of the field order.
    /// </summary>
    public LocalMoneyInfo(string _amount,string _currency)
    {
        currency = _currency;
        amount = _amount;
    }

}
