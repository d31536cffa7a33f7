using UnityEngine;

using UnityEngine.UI;
/// <summary>
/// 挂载购买广告按钮控制脚本
/// </summary>
public class CloseADCtrl : MonoBehaviour
{
    public Button btn;
    // Start is called before the first frame update
    void Start()
    {
        btn.onClick.AddListener(closeAdListener);
        GameEvent.eventRemoveAd.AddListener(Hide);

        // Covers ads removed in an earlier session; the event listener only catches removals that
        // happen while this button exists.
        if (AdMgr.Instance.isNoInterAd)
        {
            Hide();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnDestroy()
    {

        // Unsubscribes on destroy so the static event never calls Hide on a destroyed button.
        btn.onClick.RemoveListener(closeAdListener);
        GameEvent.eventRemoveAd.RemoveListener(Hide);
    }

    void Hide()
    {
        btn.gameObject.SetActive(false);
    }
    /// <summary>
    /// 购买按钮 监听。
    /// </summary>
    void closeAdListener()
    {
        // The product id is fixed; it must match the store's ad-removal product.
        IAP_Ad.RequestBuy("commodity18");
    }
}
