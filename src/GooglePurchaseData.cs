using System;
using LitJson;

/// <summary>
/// A Google Play receipt as Unity IAP gives it: the store's purchase data is the "json" string
/// inside the receipt's "Payload".
/// </summary>
[Serializable]
public class GooglePurchaseData
{
    [Serializable]
    public class PurchaseJson
    {
        public string autoRenewing;
    }

    public PurchaseJson json;

    public GooglePurchaseData(string receipt)
    {
        json = new PurchaseJson();
        JsonData receiptData = JsonMapper.ToObject(receipt);
        JsonData payload = JsonMapper.ToObject(receiptData["Payload"].ToString());
        JsonData purchase = JsonMapper.ToObject(payload["json"].ToString());
        // A purchase that is not a subscription has no autoRenewing key.
        json.autoRenewing = purchase.Keys.Contains("autoRenewing") ? purchase["autoRenewing"].ToString() : "false";
    }
}
