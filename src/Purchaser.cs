using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;
using SimpleJSON;

/// <summary>
/// 要使用IAP ，先到编辑器 ： Window --> Services --> Codeless IAP，然后按照引导来配置即可，非常简单，
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// This is static and shared by every Purchaser. It is set only in OnInitialized, together with
    /// the extension provider.
    /// </summary>
    public static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// value is the amount granted and type groups products ("coin", "dimon", "gift"...). price
    /// defaults to 0 when omitted.
    /// </summary>
    public class ProductItem
    {
        public string id;
        public string type;
        public int value;
        public float price;
        public ProductItem(string id, string type, int value, float price = 0)
        {
            this.id = id;
            this.type = type;
            this.value = value;
            this.price = price;
        }
    }
    public List<ProductItem> productItems = new List<ProductItem>();
    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifiers for the consumable, non-consumable, and subscription products.
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store.
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    public static Purchaser Instance;
    void Start()
    {
        // Init is looked up by name one second after Start. Renaming it breaks setup without a
        // compile error. Purchases attempted before OnInitialized only log "Not initialized".
        Invoke("Init", 1f);
    }

    void Init()
    {
        // Only the first instance becomes Instance, but every instance is kept across scenes and
        // fills its own product list.
        if (Instance == null)
        {
            Instance = this;
        }

        DontDestroyOnLoad(gameObject);

        // Order matters here. OnInitialized reads productItems[9], which is commodity6 with this
        // order: five coin entries, then five dimon. ProcessPurchase also grants on the first
        // entry whose id matches.
        productItems.Add(new ProductItem("commodity17", "coin", 2000));
        productItems.Add(new ProductItem("commodity16", "coin", 7000));
        productItems.Add(new ProductItem("commodity15", "coin", 15500));
        productItems.Add(new ProductItem("commodity14", "coin", 29500));
        productItems.Add(new ProductItem("commodity12", "coin", 60000));
        productItems.Add(new ProductItem("commodity30", "dimon", 100));
        productItems.Add(new ProductItem("commodity3", "dimon", 350));
        productItems.Add(new ProductItem("commodity4", "dimon", 800));
        productItems.Add(new ProductItem("commodity5", "dimon", 1450));
        productItems.Add(new ProductItem("commodity6", "dimon", 3000));
        // This adds commodity19 through commodity47 (19 + 0 to 19 + 28), each with value 1.
        for (int i = 0; i < 29; i++)
        {
            productItems.Add(new ProductItem("commodity" + (19 + i), "gift", 1));
        }
        // No price is passed anywhere in this list. Every price is therefore 0, and
        // AnalysticPurchase receives "0" for every purchase.
        productItems.Add(new ProductItem("commodity18", "noads", 0));
        productItems.Add(new ProductItem("commodity1001", "expBuffer", 0));
        productItems.Add(new ProductItem("commodity1002", "coinBuffer", 0));
        productItems.Add(new ProductItem("commodity1003", "gemBuffer", 0));
        productItems.Add(new ProductItem("commodity20001", "subscrib2", 0));

        // The controller is static, so a later Purchaser skips store setup once one has
        // initialized.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    private void InitializePurchasing()
    {

        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        foreach (ProductItem p in productItems)
        {
            // Every product is registered as Consumable under the same id for both the Apple and
            // Google stores.
            builder.AddProduct(p.id, ProductType.Consumable, new IDs()
            {
                { p.id, AppleAppStore.Name },
                { p.id, GooglePlay.Name },
            });

        }



        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are assigned together in OnInitialized. Either one being null means setup
    /// has not finished or it failed.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }


    void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }


    void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }


    // 使用产品的轻松标识符
    public void BuyProductID(string productId)
    {
        MyLog.DebugLog(productId, MyLog.LogColor.blue);
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The outcome arrives later in ProcessPurchase or OnPurchaseFailed. Neither
                // failure branch here calls IAP_Ad.BuyFailed, so callers get no failure notice
                // from them.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }

        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //
    // --- IStoreListener
    //
    //初始化
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        MyLog.DebugLog("OnInitialized: PASS", MyLog.LogColor.blue);

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // With the current list order, index 9 is commodity6. This lookup feeds only the log line
        // below.
        var product = m_StoreController.products.WithID(productItems[9].id);
        String sssss = "purch  localizedPriceString:  " + product.metadata.localizedPriceString + "  localizedDescription:   " +
                product.metadata.localizedDescription + "  localizedTitle: " + product.metadata.localizedTitle + product.metadata.isoCurrencyCode +
                "   localizedPrice:" + product.metadata.localizedPrice + "  localizedTitle: " + product.metadata.localizedTitle;
        MyLog.DebugLog(sssss, MyLog.LogColor.red);
        Debug.Log("开始货币本地化");
        // Prices are localized only when isLocalMoney is set. eventLocalMoneySuccess still fires
        // either way.
        if (LocalMoney.instance.isLocalMoney)
        {
            int integer = 0;
            for (int i = 0; i < BuyTokenUICtrl.buyShowInfoList.Count; i++)
            {
                Product product_ = m_StoreController.products.WithID(BuyTokenUICtrl.buyShowInfoList[i].goodId);
                // Entries lacking a product, metadata or price string are skipped, so their price
                // text stays as it was.
                if (product_ == null)
                {
                    Debug.Log("货币本地化 product null:" + BuyTokenUICtrl.buyShowInfoList[i].goodId);
                    continue;
                }
                if (product_.metadata == null)
                {
                    Debug.Log("货币本地化 metadata null:" + BuyTokenUICtrl.buyShowInfoList[i].goodId);
                    continue;
                }
                if (product_.metadata.localizedPriceString == null)
                {
                    Debug.Log("货币本地化 localizedPriceString null:" + BuyTokenUICtrl.buyShowInfoList[i].goodId);
                    continue;
                }
                // decimal.ToString uses the current culture, so 4.99 can print as "4,99".
                string stringPrice = product_.metadata.localizedPrice.ToString();
                string ss = product_.metadata.localizedPriceString;
                string s1 = string.Empty;
                // s1 collects the characters before the first digit. For example, "$4.99" gives
                // "$" and shows "$ 4.99", while "4,99 €" gives an empty prefix and shows " 4.99".
                for (int j = 0; j < ss.Length; j++)
                {
                    // integer is only the out target of TryParse. The parsed digit is discarded.
                    if (int.TryParse(ss[j].ToString(), out integer))
                    {
                        break;
                    }
                    else
                    {
                        s1 += ss[j];
                    }
                }
                // priceTxt may be unassigned. The local money dictionary is updated regardless.
                if (BuyTokenUICtrl.buyShowInfoList[i].priceTxt)
                    BuyTokenUICtrl.buyShowInfoList[i].priceTxt.text = s1 + " " + stringPrice;
                LocalMoney.instance.SetLocalMoneyDic(BuyTokenUICtrl.buyShowInfoList[i].goodId, s1 + " " + stringPrice, stringPrice, s1);
            }
        }
        GameEvent.eventLocalMoneySuccess.Invoke();
    }

    //初始化失败
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        MyLog.DebugLog("OnInitializeFailed InitializationFailureReason:" + error, MyLog.LogColor.blue);
    }

    //
    //ProcessPurchase 购买成功调用这个方法回调
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        //获取订单ID
        Debug.LogError("wrapper" + args.purchasedProduct.receipt);
        // TransactionID from the receipt JSON is forwarded as the order id for purchase analytics.
        var receiptPayload = JSONNode.Parse(args.purchasedProduct.receipt);
        var orderID = receiptPayload["TransactionID"];

        // Matching is ordinal and case-sensitive, and the first matching entry wins. Unknown ids
        // fall through yet still return Complete, so the store treats them as finished.
        foreach (ProductItem p in productItems)
        {
            // 测试是否是正确的product
            if (String.Equals(args.purchasedProduct.definition.id, p.id, StringComparison.Ordinal))
            {
                Debug.LogError("p.id" + p.id);
                // The goods are granted before analytics and before Complete is returned to the
                // store.
                IAP_Ad.BuySuccess(p.id);

                //统计
                AdMgr.Instance.AnalysticPurchase(orderID.ToString(), p.price.ToString());
                // Return a flag indicating whether this product has completely been received, or if the application needs 
                // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
                // saving purchased products to the cloud, and when that save is delayed.
                return PurchaseProcessingResult.Complete;
            }
        }

        // Or ... an unknown product has been purchased by this user. Fill in additional products here....
        Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// This posts the product id and purchase token as form fields. It grants the product only when
    /// the response JSON has code 200.
    /// </summary>
    IEnumerator PostRepict(string www, string payID, string gpJson)
    {
        WWWForm form = new WWWForm();
        form.AddField("productId", payID);
        form.AddField("purchaseToken", gpJson);
        WWW wwwapi = new WWW(www, form);
        yield return wwwapi;
        // A request error is only logged and the response text is still parsed. A parse failure is
        // caught, logged and grants nothing.
        if (wwwapi.error != null)
        {
            Debug.Log(wwwapi.text);
        }
        string AfAfpayResult = wwwapi.text;
        Debug.LogError("Googlepayfanhuishuju" + AfAfpayResult);
        try
        {
            JSONNode AfpayJsonData = JSONNode.Parse(AfAfpayResult);
            Debug.LogError("Googlepaycode" + AfpayJsonData["code"].AsInt);
            if (AfpayJsonData["code"].AsInt == 200)
            {
                IAP_Ad.BuySuccess(payID);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Server Error:" + ex.Message);
        }
    }



    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (product.definition.id == "tankr5.commodity2001")
        {
            Singleton<GameAnalysticCtrl>.Instance.GA_Subscrb(false);
        }
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        IAP_Ad.BuyFailed(product.definition.id);
        // The log shows storeSpecificId while BuyFailed gets definition.id. The two are equal here
        // because each product maps to its own id on both stores.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
